using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddExperienceRateProperty : AddProperty
	{
		public AddExperienceRateProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on experience rate fields; others are returned as they are.
			if (inputField is ExperienceRateDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
