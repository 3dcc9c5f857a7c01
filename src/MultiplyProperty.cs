using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Same as AddProperty, but the operator code tells the data field to multiply.
	/// </summary>
	public class MultiplyProperty : PropertyInfo
	{
		public MultiplyProperty()
		{
			m_OperatorType = (int)OperatorType.MultiplyType;
		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			BaseDataField field = inputField;
			
			if (field != null)
			{
				// Changes the field in place; a null input is returned unchanged.
				field.ApplyValue(m_OperatorType, m_Amount);
				
				return field;
			}
			
			return inputField;
		}
	}
}
