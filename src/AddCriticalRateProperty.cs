using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddCriticalRateProperty : AddProperty
	{
		public AddCriticalRateProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on critical rate fields; others are returned as they are.
			if (inputField is CriticalRateDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
