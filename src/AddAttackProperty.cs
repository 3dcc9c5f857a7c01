using UnityEngine;

namespace GalriVo.Inverse
{
	public class AddAttackProperty : AddProperty
	{
		public AddAttackProperty()
		{

		}
	
		/// <summary>
		/// Apply the property change to the field and return the new one.
		/// </summary>
		public override BaseDataField Apply(BaseDataField inputField)
		{
			// Acts only on attack fields; others are returned as they are.
			if (inputField is AttackDataField)
			{
				return base.Apply(inputField);
			}
			
			return inputField;
		}
	}
}
