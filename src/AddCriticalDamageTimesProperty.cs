using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddCriticalDamageTimesProperty : AddProperty
	{
		public AddCriticalDamageTimesProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on critical damage times fields; others are returned as they are.
			if (inputField is CriticalDamageTimesDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
