// Stand-in for the Unity engine: the UI controls (UnityEngine.UI) and their events.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		public bool interactable = true;
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();
	}

	public class InputField : Selectable
	{
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string m_Text = "";
		public Text textComponent;
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		/// <summary>
		/// Setting a different text shows it in textComponent and raises onValueChanged.
		/// </summary>
		public string text
		{
			get { return m_Text; }
			set
			{
				value = value ?? "";
				if (m_Text == value)
					return;
				m_Text = value;
				if (textComponent != null)
					textComponent.text = value;
				onValueChanged.Invoke(value);
			}
		}
	}

	public class Dropdown : Selectable
	{
		[Serializable]
		public class OptionData
		{
			public string text;
			public OptionData(string text) { this.text = text; }
		}

		[Serializable] public class DropdownEvent : UnityEvent<int> { }

		public Text captionText;
		public List<OptionData> options = new List<OptionData>();
		[SerializeField] int m_Value;
		public DropdownEvent onValueChanged = new DropdownEvent();

		/// <summary>
		/// As in the engine: ignored when unchanged or without options, else clamped to the options,
		/// shown, and raised through onValueChanged.
		/// </summary>
		public int value
		{
			get { return m_Value; }
			set
			{
				if (value == m_Value || options.Count == 0)
					return;
				m_Value = Mathf.Clamp(value, 0, options.Count - 1);
				RefreshShownValue();
				onValueChanged.Invoke(m_Value);
			}
		}

		public void ClearOptions()
		{
			options.Clear();
			m_Value = 0;
			RefreshShownValue();
		}

		public void AddOptions(List<string> names)
		{
			foreach (string s in names)
				options.Add(new OptionData(s));
			RefreshShownValue();
		}

		public void RefreshShownValue()
		{
			if (captionText != null)
				captionText.text = options.Count > 0 ? options[Mathf.Clamp(m_Value, 0, options.Count - 1)].text ?? "" : "";
		}
	}
}
