using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddDefenseProperty : AddProperty
	{
		public AddDefenseProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on defense fields; others are returned as they are.
			if (inputField is DefenseDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
