using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddCoinDropRateProperty : AddProperty
	{
		public AddCoinDropRateProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on coin drop rate fields; others are returned as they are.
			if (inputField is CoinDropRateDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
