using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddDamageDownRatioProperty : AddProperty
	{
		public AddDamageDownRatioProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on damage down ratio fields; others are returned as they are.
			if (inputField is DamageDownRatioDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
