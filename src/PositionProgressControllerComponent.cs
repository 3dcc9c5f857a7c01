/*
 * Moves its GameObject along a polyline at a fixed speed in skill time and reports the fraction of
 * total length covered. Init sums the segment lengths and places the object at the first point.
 * Update advances by speed times skill delta, crossing as many corners as the step covers.
 * AdjustDirection turns the object down its current segment unless rotation is preserved.
 * GetProgress turns distance travelled into a fraction, cached until Init or Update marks it
 * dirty.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Inverse
{
    public class PositionProgressControllerComponent : ProgressControllerComponent
    {
        private List<Vector3> m_Path;
        private float m_Speed;
        /// <summary>
        /// Total polyline length; the path (0,0),(3,0),(3,4) gives 7.
        /// </summary>
        private float m_Length;
        private Vector3 m_CurrentPosition;
        /// <summary>
        /// Index of the current segment's start point; the object lies between
        /// m_Path[m_CurrentIndex] and the next point.
        /// </summary>
        private int m_CurrentIndex;
        /// <summary>
        /// Sum of fully completed segments, added to the partial distance in GetProgress.
        /// </summary>
        private float m_FinishedPathLength;
        private bool m_IsPreservingRotation;
        public Vector3 CurrentPosition { get { return m_CurrentPosition; } }

        public void Init(List<Vector3> path, float speed, bool preserveRotation)
        {
            m_Path = path;
            // Speeds below 0.001, including zero and negative ones, become 1, so the object always
            // moves.
            m_Speed = speed < 0.001f ? 1.0f : speed;

            m_Length = 0f;
            if (m_Path != null && m_Path.Count > 0)
            {
                for (int i = 0; i < m_Path.Count-1; i++)
                {
                    m_Length += (m_Path[i+1]-m_Path[i]).magnitude;
                }

                m_CurrentPosition = m_Path[0];
            }

            m_IsPreservingRotation = preserveRotation;
            m_CurrentIndex = 0;
            m_FinishedPathLength = 0f;
            gameObject.transform.position = m_CurrentPosition;
            m_IsProgressDirty = true;

            if (preserveRotation)
            {
                transform.localRotation = Quaternion.identity;
            }
            else
            {
                AdjustDirection();
            }
        }

        private void Update()
        {
            if (m_Path == null || m_CurrentIndex >= m_Path.Count - 1)
            {
                return;
            }

            float distance;
            Vector3 dist = m_Path[m_CurrentIndex + 1] - m_CurrentPosition;
            distance = dist.magnitude;

            float triggerTime = GamePlaySettings.Instance.GetSkillDeltaTime() * m_Speed;
            // Whole segments are consumed while the step exceeds what remains of the current one.
            // On the path above with a step of 4, 3 units reach (3,0) and the remaining 1 moves to
            // (3,1), giving progress 4/7. When the step exactly equals the remainder, MoveTowards
            // lands on the corner and the index advances on the next frame.
            while (triggerTime > distance)
            {
                m_CurrentPosition = m_Path[m_CurrentIndex + 1];
                m_FinishedPathLength += (m_Path[m_CurrentIndex + 1] - m_Path[m_CurrentIndex]).magnitude;
                
                triggerTime -= distance;
                m_CurrentIndex++;

                // Reaching the last point ends movement; later Updates return early and progress
                // reports 1.
                if (m_CurrentIndex >= m_Path.Count - 1)
                {
                    gameObject.transform.position = m_CurrentPosition;
                    m_IsProgressDirty = true;
                    AdjustDirection();

                    return;
                }
                else
                {
                    distance = (m_Path[m_CurrentIndex + 1] - m_CurrentPosition).magnitude;
                }
            }
              
            m_CurrentPosition = Vector3.MoveTowards(m_CurrentPosition, m_Path[m_CurrentIndex + 1], triggerTime);
            gameObject.transform.position = m_CurrentPosition;
            
            AdjustDirection();
            m_IsProgressDirty = true;
        }

        private void AdjustDirection()
        {
            if (m_Path == null || m_CurrentIndex >= m_Path.Count - 1 || m_IsPreservingRotation)
            {
                return;
            }

            Vector3 targetDirection = m_Path[m_CurrentIndex + 1] - m_Path[m_CurrentIndex];

            // Clearing the local rotation first makes InverseTransformDirection express the world
            // direction in the parent's space, so FromToRotation points the local down axis along
            // the segment in world terms.
            transform.localRotation = Quaternion.identity;
            Vector3 relativeDirection = transform.InverseTransformDirection(targetDirection);
            transform.localRotation = Quaternion.FromToRotation(Vector3.down, relativeDirection);
        }

        public override float GetProgress()
        {
            if (m_IsProgressDirty)
            {
                if (m_CurrentIndex >= m_Path.Count - 1)
                {
                    m_CachedProgress = 1f;
                }
                else
                {
                    float distance = (m_CurrentPosition - m_Path[m_CurrentIndex]).magnitude + m_FinishedPathLength;
                    // Paths shorter than 0.001 count as finished.
                    m_CachedProgress = m_Length < 0.001f ? 1f : distance / m_Length;
                }

                m_IsProgressDirty = false;
            }

            return m_CachedProgress;
        }
    }
}
