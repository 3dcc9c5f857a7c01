using System.Collections.Generic;
using System.Globalization;

namespace GalriVo.Inverse {
	public abstract class PropertyInfo {
		private static readonly string m_LocalizationIDPrefix = "EQUIPMENT_ABILITY_";

		protected float m_Amount;
		protected int m_OperatorType;

		public string LocalizationID;
		public bool IsPercentage;

		protected PropertyInfo() {}

		public float Amount { get { return m_Amount; } }

		#region Parse Functions
		// Parse the parameter(s) as necessary
		public virtual void ParseParameters(List<string> parameterList) {
			// Only the second entry is read; the first is ignored, so a list with fewer than two
			// entries leaves m_Amount unchanged.
			if (parameterList != null && parameterList.Count > 1) {
				ParseParameter(parameterList[1]);
			}
		}

		// Parse a parameter
		public void ParseParameter(string parameter) {
			if (!string.IsNullOrEmpty(parameter)) {
				// On a parse failure TryParse writes 0 into m_Amount, replacing any earlier value.
				// Parsing uses the invariant culture's number format.
				float.TryParse(parameter, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out m_Amount);
			}
		}
		#endregion

		// Set the value of the information
		public void SetValue(float value) {
			m_Amount = value;
		}

		// Apply the parameters to the value
		public virtual BaseDataField Apply(BaseDataField inputField) { return null; }

		
		// Set the localization ID of this Information
		public virtual void SetLocalizationID(int id) {
			// E.g. id 3 gives "EQUIPMENT_ABILITY_3".
			LocalizationID = string.Format("{0}{1}", m_LocalizationIDPrefix, id);
		}
	} // class PropertyInfo
} // namespace GalriVo.Inverse
