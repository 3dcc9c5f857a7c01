/*
 * Plays a child effect animation a set number of times and, after each playthrough, applies the
 * skill to every character inside its trigger. Start finds the child Animator and runs the Cast
 * coroutine. Each wave activates the effect, waits frame by frame until layer 0 is in the Idle
 * state, calls EndWave and pauses for m_WaveInterval seconds. The trigger callbacks keep m_Targets
 * as a duplicate-free set of live characters inside the area, and DeInit follows the last wave.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalriVo.Inverse
{
    [RequireComponent(typeof(Collider2D))]
    public class CSMultipleWaveComponent : SkillBaseComponent
    {
        private Animator m_Effect;
        private List<CharacterComponent> m_Targets;

        private int m_WaveCount;
        private float m_WaveInterval;

        private int m_ComboCounter;
        
        public void Init(CustomSkillComponent customSkill, int waveCount, float interval)
        {
            base.Init(customSkill);
            m_WaveCount = waveCount;
            m_WaveInterval = interval;
            m_Targets = new List<CharacterComponent>();
        }

        private void Start()
        {
            // Without an Animator under this object, the waves never start.
            m_Effect = GetComponentInChildren<Animator>();
            if (m_Effect == null)
            {
                Debug.LogError("Effect object doesn't exist");
                return;
            }
            StartCoroutine(Cast());
        }

        private IEnumerator Cast()
        {
            for (int i = 0; i < m_WaveCount; i++)
            {
                StartWave();

                // Reaching Idle marks the end of a wave's animation; yield return 1 only waits one
                // frame.
                while(!m_Effect.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                {
                    yield return 1;
                }

                EndWave();

                // WaitForSeconds uses scaled game time, not the skill delta time the other skill
                // components count with.
                yield return new WaitForSeconds(m_WaveInterval);
            }

            DeInit();
        }

        private void StartWave()
        {
            m_Effect.gameObject.SetActive(true);
        }

        public void EndWave()
        {
            // An empty area resets m_ComboCounter and each wave with targets adds one, so waves
            // that hit, miss, then hit give 1, 0, 1.
            if (m_Targets.Count > 0)
            {
                m_ComboCounter++;

                for(int i = 0; i < m_Targets.Count; i++)
                {
                    if (m_Targets[i] != null)
                    {
                        if (m_CustomSkillComponent.IsBuffDebuff())
                        {
                            m_CustomSkillComponent.ApplyBuffDebuffOnCharacter(m_Targets[i], false);
                        }
                        else
                        {
                            m_CustomSkillComponent.ApplyBasicSkills(m_Targets[i]);
                        }
                    }
                }
            }
            else
            {
                m_ComboCounter = 0;
            }

            // Hidden again so the next StartWave reactivates the effect.
            m_Effect.gameObject.SetActive(false);
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                // Contains keeps each character once, and exit removes it, so only characters
                // inside when a wave ends are hit.
                if (target != null && !target.IsDead && !m_Targets.Contains(target))
                {
                    m_Targets.Add(target);
                }
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (m_CustomSkillComponent != null)
            {
                CharacterComponent target = m_CustomSkillComponent.GetTarget(collider.gameObject);
                if (target != null && m_Targets.Contains(target))
                {
                    m_Targets.Remove(target);
                }
            }
        }
    }
}
