/*
 * Four FloatDataField subclasses whose constructors and ApplyValue overrides pass everything
 * straight to the base class, so each behaves exactly like FloatDataField and differs from it only
 * as a separate type.
 */
using UnityEngine;
using Newtonsoft.Json;

namespace GalriVo.Inverse {
	public class CriticalRateDataField : FloatDataField {
		public CriticalRateDataField(float value)
			: base(value) {
		}

		/// <summary>
		/// This override adds nothing: operatorType and value reach the base unchanged, and the
		/// same holds for the three classes below.
		/// </summary>
		public override void ApplyValue(int operatorType, float value) {
			base.ApplyValue(operatorType, value);
		}
	}

	public class CriticalDamageTimesDataField : FloatDataField {
		public CriticalDamageTimesDataField(float value)
			: base(value) {
		}

		public override void ApplyValue(int operatorType, float value) {
			base.ApplyValue(operatorType, value);
		}
	}

	public class CoinDropRateDataField : FloatDataField {
		public CoinDropRateDataField(float value)
			: base(value) {
		}

		public override void ApplyValue(int operatorType, float value) {
			base.ApplyValue(operatorType, value);
		}
	}

	public class ExperienceRateDataField : FloatDataField {
		public ExperienceRateDataField(float value)
			: base(value) {
		}

		public override void ApplyValue(int operatorType, float value) {
			base.ApplyValue(operatorType, value);
		}
	}
}
