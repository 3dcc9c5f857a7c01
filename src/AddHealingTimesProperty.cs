using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddHealingTimesProperty : AddProperty
	{
		public AddHealingTimesProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on healing times fields; others are returned as they are.
			if (inputField is HealingTimesDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
