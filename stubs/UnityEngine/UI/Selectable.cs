// Stand-in for the Unity engine: selectable UI controls (buttons and input fields).
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		// Off when this control or a canvas group above it is not interactable.
		public virtual bool IsInteractable()
		{
			if (!interactable)
			{
				return false;
			}
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.interactable)
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						break;
					}
				}
			}
			return true;
		}
	}

	public class Button : Selectable
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		// A click as the pointer gives it: only an active, interactable button answers.
		public bool Press()
		{
			if (!IsActive() || !IsInteractable())
			{
				return false;
			}
			onClick.Invoke();
			return true;
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		string content = "";

		public Text textComponent;
		public Graphic placeholder;
		public int characterLimit;
		public OnChangeEvent onValueChanged = new OnChangeEvent();

		// Setting the text shows it and tells onValueChanged when it differs.
		public string text
		{
			get { return content; }
			set
			{
				string v = value ?? "";
				if (characterLimit > 0 && v.Length > characterLimit)
				{
					v = v.Substring(0, characterLimit);
				}
				if (v == content)
				{
					return;
				}
				content = v;
				if (textComponent != null)
				{
					textComponent.text = v;
				}
				if (placeholder != null)
				{
					placeholder.enabled = v.Length == 0;
				}
				onValueChanged.Invoke(v);
			}
		}
	}
}
