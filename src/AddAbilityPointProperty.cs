using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddAbilityPointProperty : AddProperty
	{
		public AddAbilityPointProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on ability point fields; others are returned as they are.
			if (inputField is AbilityPointDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
