/*
 * Folder prefixes for loading assets by path. Each ends in a slash so a name can be appended
 * directly, as UIUtility.LoadSprite does with UI_SPRITES_PATH. Nested folders repeat the parent
 * prefix in full instead of being built from another field, so renaming a parent means editing
 * every field under it.
 */
using UnityEngine; 

namespace GalriVo.Inverse
{
	public class PathConfig
	{
		public static readonly string AUDIOS_PATH = "Audio/"; 
		public static readonly string SPRITES_PATH = "Sprites/"; 
		public static readonly string EFFECT_PREFABS_PATH = "Prefabs/Effects/"; 
		public static readonly string ATMOSPHERE_PREFABS_PATH = "Prefabs/Effects/Atmosphere/"; 
		public static readonly string GAMEDATA_PATH = "GameData/"; 

		public static readonly string GAMEPLAY_PREFABS_PATH = "Prefabs/GamePlay/"; 
		public static readonly string GAMEPLAY_SPRITES_PATH = "Sprites/GamePlay/"; 
		public static readonly string HERO_SKILLS_PATH = "Prefabs/GamePlay/HeroSkills/"; 
		public static readonly string MONSTER_SKILLS_PATH = "Prefabs/GamePlay/MonsterSkills/"; 

		public static readonly string UI_PREFABS_PATH = "Prefabs/UI/"; 
		public static readonly string UI_PAGES_PATH = "Prefabs/UI/UIPages/"; 
		public static readonly string UI_SPRITES_PATH = "Sprites/UI/"; 
		public static readonly string UI_TUTORIAL_PATH = "Prefabs/UI/UITutorial/";
	}
}
