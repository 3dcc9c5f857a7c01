using System.Collections.Generic;

namespace GalriVo.Inverse
{
    /// <summary>
    /// One wave of the current level, read from the stage content. ID is the wave's index.
    /// </summary>
    public class WaveInfo
    {
        /// <summary>
        /// One monster of the wave. The drops are filled in later by LevelInfo.
        /// </summary>
        public class Monster
        {
            public int ID;
            public float PositionXRatio;
            public float PositionYRatio;
            public int UIPositionType;
            public bool ShouldClearWaveWhenDead;
            public bool IsInFrontOfWheel;
            public string DeadEffectName;
            public bool CanCastDefaultPatternSkill;
            public bool IsShowShadow;
            public bool IsShowHP;
            public bool IsShowATB;
            public int DropChestCount;
            public bool IsDropGold;

            public Monster(StageContent.Wave.Enemy enemy)
            {
                ID = enemy.enemyID;
                PositionXRatio = enemy.x;
                PositionYRatio = enemy.y;
                UIPositionType = enemy.hpFlag;
                ShouldClearWaveWhenDead = enemy.whenDieFinishWave;
                // Layer 1, the default, stands behind the wheel; higher layers stand in front.
                IsInFrontOfWheel = enemy.layer > 1;
                CanCastDefaultPatternSkill = enemy.playerPhaseAttack;
                IsShowShadow = enemy.shadow;
                IsShowHP = enemy.showHP;
                IsShowATB = enemy.showATB;

                // The die effect id names a prefab in the config's die effect list; 0 means none.
                if (enemy.dieEffect != 0 && ContentManager.Instance.ConfigContent != null)
                {
                    var dieEffect = ContentManager.Instance.ConfigContent.dieEffectList.Find(e => e.id == enemy.dieEffect);
                    DeadEffectName = dieEffect != null ? dieEffect.prefab : null;
                }
            }
        }

        private List<Monster> m_MonsterList = new List<Monster>();

        public int ID { get; private set; }
        public bool IsBossWave { get; private set; }

        /// <summary>
        /// firstPhase 1, the default, starts the wave with the heroes' phase.
        /// </summary>
        public bool IsPlayerPhaseFirst { get; private set; }

        public int WaveMonsterCount
        {
            get { return m_MonsterList.Count; }
        }

        public WaveInfo(StageContent.Wave wave, int index)
        {
            ID = index;
            if (wave != null)
            {
                IsBossWave = wave.isBossWave;
                IsPlayerPhaseFirst = wave.firstPhase == 1;
                foreach (var enemy in wave.waveEnemyList)
                {
                    m_MonsterList.Add(new Monster(enemy));
                }
            }
        }

        public Monster GetMonster(int index)
        {
            return (index >= 0 && index < m_MonsterList.Count) ? m_MonsterList[index] : null;
        }
    }
}
