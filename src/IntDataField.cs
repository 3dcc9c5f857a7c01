/*
 * Keeps an integer that ApplyValue multiplies when operatorType is 1 and otherwise adds to,
 * converting each float result through MathUtility.FloorToInt.
 */
using UnityEngine;

namespace GalriVo.Inverse {
	public class IntDataField : BaseDataField {
		public int Value;

		public IntDataField(int value) {
			Value = value;
		}

		public override void ApplyValue(int operatorType, float value) {
			switch (operatorType) {
			case 1:
                // Multiplying as a float keeps fractional factors, so 5 times 0.5 gives 2.5 before
                // conversion.
                float _tempV = Value;
                _tempV *= value;
                Value = MathUtility.FloorToInt(_tempV);
				break;
			default:
				Value += MathUtility.FloorToInt(value);
				break;
			}
		}
	}
}
