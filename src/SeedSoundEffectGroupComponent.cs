using UnityEngine;

/// <summary>
/// Component which running on sound effect node. 
/// This component can be used for turning on/off sound effect for group.
/// </summary>

namespace GalriVo.Inverse
{
	/// <summary>
	/// Turns every child SeedSoundEffectComponent, including inactive ones, on or off as a group,
	/// and remembers each one's own enabled state.
	/// </summary>
	public class SeedSoundEffectGroupComponent : MonoBehaviour
	{
	    #region Members
		private SeedSoundEffectComponent[] m_SoundComponents = null;
		private bool[] m_DefaultSoundComponentSettings = null;
		private bool m_IsEnabled = false;
		#endregion
		
		#region Event
		private void Start()
		{
			// Get every sound component
			GatherSoundComponents();
		}
		#endregion
		
		#region Method
		private void GatherSoundComponents()
		{
			m_SoundComponents = GetComponentsInChildren<SeedSoundEffectComponent>(true);
			
			if (m_SoundComponents != null && m_SoundComponents.Length > 0)
			{
				m_DefaultSoundComponentSettings = new bool[m_SoundComponents.Length];
				
				for (int index = 0; index < m_SoundComponents.Length; index++)
				{
					m_DefaultSoundComponentSettings[index] = m_SoundComponents[index].enabled;
				}
				
				// Change the flag status
				if (m_IsEnabled)
				{
					// The flag starts false, so the group starts muted unless EnableSound was
					// called before Start.
					EnableSound();
				}
				else
				{
					DisableSound();
				}
			}
		}
		
		public void EnableSound()
		{
			m_IsEnabled = true;
			
			if (m_SoundComponents != null)
			{
				for (int index = 0; index < m_SoundComponents.Length; index++)
				{
					m_SoundComponents[index].enabled = m_DefaultSoundComponentSettings[index];
				}
			}
		}
		
		public void DisableSound()
		{
			bool wasEnabled = m_IsEnabled;
			m_IsEnabled = false;
			
			if (m_SoundComponents != null)
			{
				for (int index = 0; index < m_SoundComponents.Length; index++)
				{
					// A call made while the group is enabled saves the current enabled states before
					// muting, overwriting the previous snapshot. EnableSound restores from this snapshot.
					if (wasEnabled)
					{
						m_DefaultSoundComponentSettings[index] = m_SoundComponents[index].enabled;
					}
					m_SoundComponents[index].enabled = false;
				}
			}
		}
		#endregion
	}
}
