using UnityEngine;

namespace GalriVo.Inverse
{
	/// <summary>
	/// Sets the operator code in the constructor so the data field's ApplyValue knows to add
	/// m_Amount.
	/// </summary>
	public class AddProperty : PropertyInfo
	{
		public AddProperty()
		{
			m_OperatorType = (int)OperatorType.AddType;
		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			BaseDataField field = inputField;
			
			if (field != null)
			{
				// Changes the passed field in place and returns that same instance.
				field.ApplyValue(m_OperatorType, m_Amount);
				
				return field;
			}
			
			return inputField;
		}
	}
	
}
