// Engine stand-in: UnityEngine.UI controls. Setting a value raises the control's event when the value changes.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public virtual bool IsInteractable() { return interactable; }
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject; }
	}

	/// <summary>
	/// This Button implements no pointer handler, so onClick runs only when invoked directly,
	/// unlike Unity, where a click invokes it.
	/// </summary>
	public class Button : Selectable
	{
		public UnityEvent onClick = new UnityEvent();
	}

	public class Toggle : Selectable
	{
		public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();
		bool m_IsOn;
		public bool isOn
		{
			get { return m_IsOn; }
			set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
		}
	}

	public class Slider : Selectable
	{
		public UnityEvent<float> onValueChanged = new UnityEvent<float>();
		public RectTransform handleRect;
		public float minValue;
		public float maxValue = 1f;
		float m_Value;
		public float value
		{
			get { return m_Value; }
			set { value = Mathf.Clamp(value, minValue, maxValue); if (m_Value == value) return; m_Value = value; onValueChanged.Invoke(value); }
		}
	}

	/// <summary>A field is focused from ActivateInputField on; typing is the Player's or a test's, through text.</summary>
	public class InputField : Selectable
	{
		public UnityEvent<string> onValueChanged = new UnityEvent<string>();
		public int caretPosition;
		public bool isFocused;
		public bool wasCanceled;
		string m_Text = "";
		public string text
		{
			get { return m_Text; }
			set { value = value ?? ""; if (m_Text == value) return; m_Text = value; onValueChanged.Invoke(value); }
		}
		public void ActivateInputField() { isFocused = true; }
		/// <summary>
		/// The shift argument is ignored, unlike Unity, which extends the selection when shift is
		/// true.
		/// </summary>
		public void MoveTextEnd(bool shift) { caretPosition = m_Text.Length; }
	}
}
