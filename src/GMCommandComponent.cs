/*
 * Debug commands for battle testing. Each command is a public method tagged with a GmMethod name;
 * it takes the command's string arguments and returns a bool. The commands act directly on shared
 * battle objects: the current hero and monster teams through their Current properties, scene
 * objects found by name ("Wheel", "Main Camera", "DamageEffect"), and the BattleEffectManager
 * instance.
 */
using System;
using UnityEngine;
using GalriVo.Inverse.Utility;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/GamePlay/GMCommandComponent")]
	public class GMCommandComponent : MonoBehaviour
	{
		[Utility.Attribute.GmMethod("HealTeam")]
		public bool HealTeam(string[] parameters)
		{
			if (parameters.Length > 0)
			{
				// int.Parse throws on text that is not an integer. A negative number lowers the
				// team HP.
				HeroTeamComponent.Current.CurrentHP += int.Parse(parameters[0]);
			}
			else
			{
				HeroTeamComponent.Current.CurrentHP += 1000;
			}

			return true;
		}

		[Utility.Attribute.GmMethod("AttackAllEnemy")]
		public bool AttackAllEnemy(string[] parameters)
		{
			if (parameters.Length < 1)
			{
				Debug.LogWarning("Error on AttackAllEnemy : no damage amount passed in");
				return false;
			}
			
			// Works in two passes. First, every non-null monster loses damageAmount. Then
			// RemoveAll drops from MonsterList each monster at 0 HP or below and destroys its
			// GameObject at once.
			int damageAmount = int.Parse(parameters[0]);
			
			MonsterTeamComponent.Current.ForEach(
				delegate(MonsterComponent monster_component)
				{
					if (null != monster_component)
					{
						monster_component.CurrentHP -= damageAmount;
					}
				}
			);

			MonsterTeamComponent.Current.MonsterList.RemoveAll(
				delegate(MonsterComponent monster)
				{
					MonsterComponent monsterComponent = monster.GetComponent<MonsterComponent>();
					if (null != monsterComponent)
					{
						if (monsterComponent.CurrentHP <= 0)
						{
							MonoBehaviour.DestroyImmediate(monster.gameObject);

							return true;
						}
					}

					return false;
				}
			);

			return true;
		}

		[Utility.Attribute.GmMethod("SpeedUpHeroATB")]
		public bool SpeedUpHeroATB(string[] parameters)
		{
			return true;
		}

		[Utility.Attribute.GmMethod("Stun")]
		public bool GMStun(string[] parameters)
		{
			return true;
		}

		[Utility.Attribute.GmMethod("ShakeWheel")]
		public bool GMShakeWheel(string[] parameters)
		{
			GameObject wheel = GameObject.Find("Wheel");
			if (null != wheel)
			{
				WheelComponent WheelComponent = wheel.GetComponent<WheelComponent>();
				if (null != WheelComponent)
				{
					WheelComponent.ShakeWheelBackground();
				}

				// Finding the Wheel object counts as success even if it has no WheelComponent.
				return true;
			}

			return false;
		}

		[Utility.Attribute.GmMethod("PlayMonsterAttackEffect")]
		public bool PlayMonsterAttackEffect(string[] parameters)
		{
			GameObject mainCamera = GameObject.Find("Main Camera");
			if (null != mainCamera)
			{
				PlayMakerFSM component = mainCamera.GetComponent<PlayMakerFSM>();
				if (null != component)
				{
					component.SendEvent("TriggerShake");
				}
			}

			GameObject battleDamageEffect = GameObject.Find("DamageEffect");
			if (null != battleDamageEffect)
			{
				PlayMakerFSM component = battleDamageEffect.GetComponent<PlayMakerFSM>();
				if (null != component)
				{
					component.SendEvent("Start");
				}

				// The result shows only whether DamageEffect was found. The camera shake above is
				// sent either way.
				return true;
			}

			return false;
		}

		[Utility.Attribute.GmMethod("PlayEffect")]
		public bool PlayEffect(string[] parameters)
		{
			if (parameters.Length > 1)
			{
				// parameters[0] names the effect and parameters[1] is the monster index. With
				// fewer than two arguments, or an index that is not a number, nothing is spawned.
				int monsterIndex = 0;
				if (int.TryParse(parameters[1], out monsterIndex))
				{
					GameObject effectObject = BattleEffectManager.Instance.SpawnAutoRecycledEffect(parameters[0], Vector3.zero, true);
					if (null != effectObject)
					{
						MonsterComponent monster = MonsterTeamComponent.Current.GetMonsterByIndex(monsterIndex);
						if (null != monster)
						{
							Vector3 position = monster.transform.position;
							// The monster's world position, flattened to z = 0, becomes the
							// effect's local position.
							position.z = 0;
							effectObject.transform.localPosition = position;
						}
					}
				}
			}

			return false;
		}
	}
}
