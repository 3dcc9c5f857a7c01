/*
 * Holds numeric stat values that modifiers change in place through one ApplyValue entry point,
 * which takes an operator code and an amount. FloatDataField multiplies for operator 1 and adds
 * for any other code. The stat-specific subclasses shown here only pass the call to their base, so
 * the float-backed ones behave exactly like FloatDataField.
 */
using UnityEngine;

namespace GalriVo.Inverse
{
	public abstract class BaseDataField
	{
		public abstract void ApplyValue(int operatorType, float value);
	}

	public class FloatDataField : BaseDataField
	{
		public float Value;

		public FloatDataField(float value)
		{
			Value = value;
		}

		/// <summary>
		/// Operator 1 scales the stored value and any other code, including 0 or a negative number,
		/// adds to it. With Value 10, the call (1, 1.5) gives 15 while (0, 1.5) gives 11.5.
		/// </summary>
		public override void ApplyValue(int operatorType, float value)
		{
			if (operatorType == 1)
			{
				Value *= value;
			}
			else
			{
				Value += value;
			}
		}
	}

	public class MaxHPDataField : IntDataField
	{
		public MaxHPDataField(int value)
			: base(value)
		{
		}

		public override void ApplyValue(int operatorType, float value)
		{
			base.ApplyValue(operatorType, value);
		}
	}

	public class AttackDataField : IntDataField
	{
		public AttackDataField(int value)
			: base(value)
		{
		}
	}

	public class AbilityPointDataField : IntDataField
	{
		public AbilityPointDataField(int value)
			: base(value)
		{
		}

		public override void ApplyValue(int operatorType, float value)
		{
			base.ApplyValue(operatorType, value);
		}
	}

	public class DefenseDataField : IntDataField
	{
		public DefenseDataField(int value)
			: base(value)
		{
		}

		public override void ApplyValue(int operatorType, float value)
		{
			base.ApplyValue(operatorType, value);
		}
	}

	public class MaxSkillPointDataField : IntDataField
	{
		public MaxSkillPointDataField(int value)
			: base(value)
		{
		}

		public override void ApplyValue(int operatorType, float value)
		{
			base.ApplyValue(operatorType, value);
		}
	}

	public class HealingTimesDataField : FloatDataField
	{
		public HealingTimesDataField(float value)
			: base(value)
		{
		}

		public override void ApplyValue(int operatorType, float value)
		{
			base.ApplyValue(operatorType, value);
		}
	}

	public class DamageDownRatioDataField : FloatDataField
	{
		public DamageDownRatioDataField(float value)
			:base(value)
		{
		}

		public override void ApplyValue(int operatorType, float value)
		{
			base.ApplyValue(operatorType, value);
		}
	}
}
