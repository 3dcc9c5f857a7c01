using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddMaxSkillPointProperty : AddProperty
	{
		public AddMaxSkillPointProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on max skill point fields; others are returned as they are.
			if (inputField is MaxSkillPointDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
