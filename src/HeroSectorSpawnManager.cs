using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    /// <summary>
    /// Respawns the blue (hero attack) sectors on the wheel after a delay. The delay runs on the
    /// skill clock and can be shortened by skills.
    /// </summary>
    public class HeroSectorSpawnManager : MonoBehaviour
    {
        private static HeroSectorSpawnManager m_Instance;

        public static HeroSectorSpawnManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = FindObjectOfType<HeroSectorSpawnManager>();
                    if (m_Instance == null)
                    {
                        m_Instance = new GameObject("HeroSectorSpawnManager").AddComponent<HeroSectorSpawnManager>();
                    }
                }
                return m_Instance;
            }
        }

        // One boxed delay per waiting spawn, so ReduceSpawnTime can shorten it while it runs.
        private readonly List<float[]> m_PendingDelays = new List<float[]>();

        /// <summary>
        /// After delayTime (at least the configured minimum), count sectors spawn with the given
        /// chance in percent, on free sectors outside excludedSectors. Nothing spawns while blue sectors are created by hand.
        /// </summary>
        public void RandomSpawnHeroSectorWithDelayTime(int count, List<int> excludedSectors, int probability, float delayTime)
        {
            if (GamePlaySettings.Instance.IsManuallyCreateBlueSector)
            {
                return;
            }
            StartCoroutine(SpawnRoutine(count, excludedSectors, probability, Mathf.Max(delayTime, GameConfig.Instance.Config.MinSectorSpawnTime)));
        }

        /// <summary>
        /// Shortens every waiting spawn by time seconds.
        /// </summary>
        public void ReduceSpawnTime(float time)
        {
            foreach (float[] delay in m_PendingDelays)
            {
                delay[0] -= time;
            }
        }

        /// <summary>
        /// Drops every waiting spawn.
        /// </summary>
        public void Interrupt()
        {
            StopAllCoroutines();
            m_PendingDelays.Clear();
        }

        IEnumerator SpawnRoutine(int count, List<int> excludedSectors, int probability, float delayTime)
        {
            float[] delay = { delayTime };
            m_PendingDelays.Add(delay);
            while (delay[0] > 0f)
            {
                yield return null;
                delay[0] -= GamePlaySettings.Instance.GetSkillDeltaTime();
            }
            m_PendingDelays.Remove(delay);

            WheelSectorsManager sectors = WheelSectorsManager.Instance;
            if (sectors == null || Random.Range(0, 100) >= probability)
            {
                yield break;
            }
            sectors.BeginSearchSector();
            sectors.ExcludedSectors(excludedSectors);
            sectors.GetAvailableSectors(count, WheelSectorsManager.SectorRules.NotAny);
            foreach (GameObject sector in sectors.EndSearchSector())
            {
                SectorAttackSkillComponent attack = sector != null ? sector.GetComponent<SectorAttackSkillComponent>() : null;
                if (attack != null)
                {
                    attack.enabled = true;
                    attack.Show();
                }
            }
        }
    }
}
