/*
 * Moves its GameObject along a Bezier curve from a start point to a target point over Duration
 * seconds, then reports completion. Init records the endpoints and start time and builds the
 * control points for the chosen control path. It also sends OnBezierPathSet to the object's other
 * components. Update samples the curve each frame from elapsed time. Once the time has passed,
 * DeInit runs the callback once and waits StayEndPositionTime before handing the object to
 * WayToDie or destroying it.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Collections.Generic;

using GalriVo.Utility.Math;

namespace GalriVo.Inverse
{
	[AddComponentMenu("Inverse/BezierPathComponent")]
	public class BezierPathComponent : MonoBehaviour
	{
		protected Vector3 m_StartPosition;
		protected Vector3 m_TargetPosition;
		
		public float Duration;
		/// <summary>
		/// Seconds the object stays at the end point after completion before WayToDie or Destroy
		/// runs.
		/// </summary>
		public float StayEndPositionTime;
		
		/// <summary>
		/// Selects the control-point layout in SetupControlPositions: 1, 2 and 3 have their own
		/// branches, and any other value uses the default branch.
		/// </summary>
		protected int m_ControlPath;
		
		protected Action OnComplete;
		/// <summary>
		/// Disposal handler used instead of Destroy; it is cleared after one use, so each reuse
		/// must set it again.
		/// </summary>
		public Action<GameObject> WayToDie;
				
		protected float m_StartTime;
		
		protected BezierPath m_Path;

		/// <summary>
		/// Set by DeInit so the callback and disposal run only once per Init.
		/// </summary>
		protected bool m_IsDisposing;

		protected bool m_IsUpdate = true;

		private Transform m_CachedTransfrom;
		private Transform CachedTransfrom
		{
			get {
				if(null == m_CachedTransfrom)
				{
					m_CachedTransfrom = gameObject.transform;
				}
				return m_CachedTransfrom;
			}
		}
		//------------------------------------------------
		public bool IsUpdate
		{
			get { return m_IsUpdate; }
			set { m_IsUpdate = value; }
		}
		//------------------------------------------------
		public void Init(float duration, Vector3 startPosition, Vector3 targetPosition, Color color, 
						 int controlPath, Action callback)
		{
			// Init resets every piece of flight state, so a pooled object can be launched again.
			Duration = duration;
			
			m_StartTime = Time.time;
			
			m_StartPosition = startPosition;
			m_TargetPosition = targetPosition;
			m_ControlPath = controlPath;
			OnSetColor(color);
			
			OnComplete = callback;
			
			m_Path = new BezierPath ();
			
			SetupControlPositions ();

			m_IsUpdate = true;
			m_IsDisposing = false;

			CachedTransfrom.position = startPosition;

			// Components such as EmitTrailControllerComponent receive this message after the path
			// is built; a missing receiver is allowed.
			gameObject.SendMessage ("OnBezierPathSet", null, SendMessageOptions.DontRequireReceiver);
		}
		//------------------------------------------------
		//trigger callback and destroy effect when is recycled
		public void DeInit()
		{
			// While the scene is exiting or the app is quitting, DeInit does nothing: the callback
			// is skipped and the object is not disposed.
			if(m_IsDisposing || GamePlaySettings.IsExitingGamePlayScene || ManagerList.IsQuitting)
			{
				return;
			}
			m_IsDisposing = true;
			m_IsUpdate = false;
			
			if (OnComplete != null)
			{
				OnComplete();
			}
			StartCoroutine(OnRecycle());
		}
		//------------------------------------------------
		IEnumerator OnRecycle()
		{
			yield return new WaitForSeconds(StayEndPositionTime);
			if(WayToDie != null)
			{
				WayToDie(gameObject);
				WayToDie = null;
			}
			else
			{
				Destroy(gameObject);
			}
		}
		//------------------------------------------------
		void Update()
		{
			if (!m_IsUpdate)
				return;
			
			float runTime = Time.time - m_StartTime;
			// Normalised progress; for example, with a Duration of 0.4 and 0.2 s elapsed the
			// progress is 0.5.
			float delta = runTime/Duration;
			
			// DeInit runs once progress exceeds 1, so the last frame before completion may stop
			// short of the exact target.
			if (delta > 1)
			{
				DeInit();
			}
			else
			{
				//update position
				if (m_Path != null)
				{
					CachedTransfrom.position = m_Path.SampleBezierPoint(delta);
					// The local z is flattened to 0 after the world position is set.
					CachedTransfrom.localPosition = new Vector3(CachedTransfrom.localPosition.x, CachedTransfrom.localPosition.y, 0);
				}
			}
		}
		//------------------------------------------------
		protected virtual void OnSetColor(Color color)
		{
			
		}
		//------------------------------------------------
		private void SetupControlPositions()
		{
			if (m_Path != null)
			{
				m_Path.Flush();
				// Range(int, int) excludes its upper bound, so the curve type is picked at random
				// from values 0, 1 and 2.
				m_Path.AnimateCurve = (AnimateCurveType)UnityEngine.Random.Range(0, 3);
				m_Path.AddControlPoint(m_StartPosition);
				
				if (m_ControlPath == 1)
				{
					// Example for path 1 from (0,0) to (3,2): the control points are (0.6,-1.2)
					// and (1.8,1.0), a dip below the start before rising halfway to the target.
					float randomOffsetX = m_TargetPosition.x - m_StartPosition.x > 0 ? m_StartPosition.x + 0.6f : m_StartPosition.x - 0.6f;
					float randomOffsetY = m_StartPosition.y - 1.2f;
					m_Path.AddControlPoint(new Vector3(randomOffsetX, randomOffsetY, 0));
					
					randomOffsetX = m_TargetPosition.x - m_StartPosition.x > 0 ? m_StartPosition.x + 1.8f : m_StartPosition.x - 1.8f;
					randomOffsetY = (m_TargetPosition.y - m_StartPosition.y) * 0.5f + m_StartPosition.y;
					m_Path.AddControlPoint(new Vector3(randomOffsetX, randomOffsetY, 0));
				}
				else if (m_ControlPath == 2)
				{
				}
				else if (m_ControlPath == 3)
				{
					// When start and target are equal, two fixed offsets, (+1.2,+0.6) and
					// (+0.6,+1.2), make a small loop instead of a zero-length curve.
					if (m_TargetPosition == m_StartPosition)
					{
						float controlX = 1.2f, controlY = 0.6f;
						float pointX = m_StartPosition.x + controlX;
						float pointY = m_StartPosition.y + controlY;
						m_Path.AddControlPoint(new Vector3(pointX, pointY, 0));
						
						pointX = m_StartPosition.x + controlY;
						pointY = m_StartPosition.y + controlX;
						m_Path.AddControlPoint(new Vector3(pointX, pointY, 0));
					}
					else
					{
						// Example from (0,0) to (10,5): the delta is (3,1.5), whose parts have the
						// same sign, so the control points are (3,-1.5) and (13,3.5).
						Vector3 deltaPosition = (m_TargetPosition - m_StartPosition) * 0.3f;
						if ((deltaPosition.x >= 0 && deltaPosition.y >= 0)
							|| (deltaPosition.x <= 0 && deltaPosition.y <= 0))
						{
							m_Path.AddControlPoint(new Vector3(m_StartPosition.x + deltaPosition.x, m_StartPosition.y - deltaPosition.y, 0));
							m_Path.AddControlPoint(new Vector3(m_TargetPosition.x + deltaPosition.x, m_TargetPosition.y - deltaPosition.y, 0));
						}
						else
						{
							m_Path.AddControlPoint(new Vector3(m_StartPosition.x - deltaPosition.x, m_StartPosition.y + deltaPosition.y, 0));
							m_Path.AddControlPoint(new Vector3(m_TargetPosition.x - deltaPosition.x, m_TargetPosition.y + deltaPosition.y, 0));
						}
					}
				}
				else
				{
					// Example for the default path from (0,0) to (3,2): a single control point at
					// (1.5,3.8), arcing down onto the target from above.
					float randomOffsetX = m_TargetPosition.x - m_StartPosition.x > 0 ? m_TargetPosition.x - 1.5f : m_TargetPosition.x + 1.5f;
					float randomOffsetY = m_TargetPosition.y + 1.8f;
					m_Path.AddControlPoint(new Vector3(randomOffsetX, randomOffsetY, 0));
				}
				m_Path.AddControlPoint(m_TargetPosition);
			}
		}
	}
}
