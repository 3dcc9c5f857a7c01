namespace GalriVo.Inverse 
{
    using UnityEngine;

    // this class is used to init the difference features.
    [AddComponentMenu("Inverse/GamePlay/GamePlayComponent")]
    public class GamePlayComponent : MonoBehaviour
    {
        // Properties

        // all the monsters has been dead.
        public bool Win
        {
            get
            {
                // Uses <= 0 rather than == 0, so a negative count also counts as a win.
                return (MonsterTeamComponent.Current.GetAlivedMonsterCount() <= 0);
            }
        }

        // no heroes or time is up.
        public bool Lose
        {
            get
            {
                // Either condition is enough to lose, even if monsters are still alive.
                return (!HeroTeamComponent.Current.IsAnyOneStillAlived || LevelControlComponent.Instance.IsTimeUp);
            }
        }
    }
}
