/*
 * Returns a particle effect to the pool once none of its ParticleSystems is alive. A coroutine
 * started by OnInitialize checks this once per frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    [AddComponentMenu("Inverse/GamePlay/RecyclableParticleComponent")]
    public class RecyclableParticleComponent : RecyclableObjectComponent
    {
        List<ParticleSystem> m_ParticleSystemList;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_ParticleSystemList = new List<ParticleSystem>(4);
            // Collects systems on this object and its active children, since false excludes
            // inactive ones. A system on the root itself is also added by the lines below, which
            // only costs an extra IsAlive check.
            GetComponentsInChildren<ParticleSystem>(false, m_ParticleSystemList);

            ParticleSystem particle = GetComponent<ParticleSystem>();
            if (null != particle)
            {
                m_ParticleSystemList.Add(particle);
            }

            StartCoroutine(WaitForTerminate());
        }

        public bool IsFinished()
        {
            if( null != m_ParticleSystemList )
            {
                foreach(ParticleSystem particleSystem in m_ParticleSystemList)
                {
                    // IsAlive with no argument also takes the system's child systems into account.
                    if (particleSystem.IsAlive())
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        IEnumerator WaitForTerminate()
        {
            while (!IsFinished())
            {
                yield return null;
            }

            Recycle();
        }
    }
}
