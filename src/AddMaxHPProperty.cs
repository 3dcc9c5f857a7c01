using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddMaxHPProperty : AddProperty
	{
		public AddMaxHPProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on max HP fields; every other field passes through unchanged.
			if (inputField is MaxHPDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
