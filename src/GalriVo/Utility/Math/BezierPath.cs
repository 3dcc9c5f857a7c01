/*
 * Evaluates a Bezier curve of any degree from an ordered list of control points, after reshaping
 * the input progress with an easing curve. SampleBezierPoint sums each control point weighted by
 * its Bernstein polynomial at the eased progress. Control points persist across samples until
 * Flush clears them.
 */
using UnityEngine;
using System.Collections.Generic;

namespace GalriVo.Utility.Math
{
    public class BezierPath
    {
        //To store our control points to calculate the bezier curve
        private List<Vector3> m_ControlPoints;

        /// <summary>
        /// Selects the easing applied to progress before sampling. Any value CalculateProgress does
        /// not handle behaves as linear.
        /// </summary>
        public AnimateCurveType AnimateCurve;
        public BezierPath()
        {
            m_ControlPoints = new List<Vector3>();
        }
        
        // Add a vertex into controlp points to calculate the bezier curve
        public void AddControlPoint(Vector3 point)
        {
            m_ControlPoints.Add(point);        
        }

        // Calculate our bezier curve
        public Vector3 SampleBezierPoint(float progress)
        {
            float fval = CalculateProgress(progress);
            Vector3 resultPt = new Vector3(0f , 0f , 0f);
            for (int i = 0; i < m_ControlPoints.Count; i++)
            {
                // With no control points, the loop adds nothing and the origin is returned.
                resultPt = resultPt + CalculateBezierPoint(i, fval, m_ControlPoints[i]);
            }
            return (resultPt);
        }

        // Calculate our bezier curve
        private Vector3 CalculateBezierPoint(int index, float progress, Vector3 point)
        {
            int n = m_ControlPoints.Count -1;

            // Computes the Bernstein weight C(n,i)·t^i·(1−t)^(n−i). For three points (n = 2) at t
            // = 0.5, the weights are 0.25, 0.5 and 0.25.
            float apm = (float)(Factorial(n) * Mathf.Pow(progress , index) * Mathf.Pow(1 - progress , n - index) / 
                    Factorial(index) / Factorial(n - index));

            // z is zeroed on the copied parameter, so the curve always lies in the z = 0 plane
            // while the stored points keep their z.
            point.z = 0;
            
            return apm * point;            
        }
        /// <summary>
        /// Recursive, and called only with arguments from 0 to n.
        /// </summary>
        private int Factorial(int number)
        {
            if (number == 0)
                return 1;
            
            return (number * Factorial(number - 1));
        }
        
        public void Flush()
        {
            m_ControlPoints.Clear();
        }
        
        private float CalculateProgress(float progress)
        {
            float resultProgress = progress;
            switch(AnimateCurve)
            {
                case AnimateCurveType.ANIMATION_CURVE_LINEAR :
                    break;
                case AnimateCurveType.ANIMATION_CURVE_EASEINOUT :
                    // Doubling t splits the range into an ease-in half and an ease-out half. t =
                    // 0.25 gives 0.5·0.5² = 0.125. t = 0.75 becomes 0.5 after the decrement and
                    // gives −0.5·(0.5·(−1.5) − 1) = 0.875.
                    progress *= 2; 
                    if (progress < 1) 
                    {
                        resultProgress = 0.5f * progress * progress; 
                    } 
                    else 
                    {
                        progress--;
                        resultProgress = -0.5f * (progress*(progress-2) - 1);
                    }
                    break;
                case AnimateCurveType.ANIMATION_CURVE_EASEIN :
                    resultProgress = progress * progress;
                    break;
                case AnimateCurveType.ANIMATION_CURVE_EASEOUT :
                    // At t = 0.5, ease-in gives 0.25 and ease-out gives 0.75.
                    resultProgress = -progress*(progress-2);
                break;
            }
            // Only the upper end is clamped, so a progress below 0 passes through.
            if (resultProgress > 1)
            {
                resultProgress = 1;
            }
            return resultProgress;
        }
    }
}
