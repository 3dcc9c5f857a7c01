namespace GalriVo.Inverse
{
	using UnityEngine;
	
	/// <summary>
	/// Persistent singleton that holds the game-system managers. The Instance getter creates it on
	/// first use and keeps it across scene loads.
	/// </summary>
	public class ManagerList : MonoBehaviour
	{
		#region Members
		private static bool m_IsQuitting = false;
		private static ManagerList m_Instance = null;
		protected static bool m_HasInitialized = false;
		#endregion
		
		#region Constructor
		private ManagerList()
		{
		}
		#endregion
		
		#region Properties
		public static bool IsQuitting
		{
			get { return m_IsQuitting; }
		}
		
		public static ManagerList Instance
		{
			// The first instance time goes here
			get
			{
				if (m_Instance == null)
				{
					// First, investigate the scene
					m_Instance = FindObjectOfType(typeof(ManagerList)) as ManagerList;
					
					if (m_Instance == null)
					{
						// Initialize the Singleton
						var ManagerList_ = new GameObject("ManagerList");
						// Only a newly created holder gets the BackKeyHandlerComponent. An
						// instance found in the scene keeps the components it already has.
						m_Instance = ManagerList_.AddComponent<ManagerList>();
						
						// This can only be called at the starting time
						ManagerList_.AddComponent<BackKeyHandlerComponent>();
					}
					
					// When doing Instance, make sure it will persist for the entire game.
					if (m_Instance != null)
					{
						DontDestroyOnLoad(m_Instance.gameObject);
					}
				}
				
				return m_Instance;
			}
		}
		#endregion
		
		#region Event
		public void Awake()
		{
			Input.multiTouchEnabled = false;
			System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		}
		#endregion
		
		#region Mono

		/// <summary>
		/// Systems load once per process because the flag is static, but their gameplay state is
		/// reset on every call.
		/// </summary>
		public void Initialize()
		{
			if (!m_HasInitialized)
			{
				LoadSystems();
				m_HasInitialized = true;
			}
			
			ResetSystems();
		}
		
		private void OnApplicationQuit()
		{
			m_IsQuitting = true;
		}
		#endregion
		
		#region Manager System
		private void LoadSystems()
		{
			// Load data.
			TeamSystem.Instance.Initialize();
			BagSystem.Instance.Initialize();
			MailSystem.Instance.Initialize();
			LevelSystem.Instance.Initialize();
			GachaSystem.Instance.Initialize();
			AchievementSystem.Instance.Initialize();
			StoreSystem.Instance.Initialize();
			BonusSystem.Instance.Initialize();
			CollectionSystem.Instance.Initialize();
		}
		
		/// <summary>
		/// Only the bag, team and achievement systems are reset. The other loaded systems keep
		/// their state between calls.
		/// </summary>
		private void ResetSystems()
		{
			// Reset the game play info. Since the game is reload after the game page.
			BagSystem.Instance.Reset();
			TeamSystem.Instance.Reset();
			AchievementSystem.Instance.Reset();
		}
		
		public void AddInToList(GameObject childObject)
		{
			if (childObject != null && childObject.transform != null)
			{
				// Set the transform's parent/state
				childObject.transform.SetParent(gameObject.transform);
			}
		}
		#endregion
	}
}
