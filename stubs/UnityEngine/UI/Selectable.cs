// Stands in for Unity's engine: UI controls; a pointer click (IPointerClickHandler) drives Button, Toggle and InputField.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public Image image { get => targetGraphic as Image; set => targetGraphic = value; }
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>())
				{
					if (g.enabled && !g.interactable) return false;
					if (g.enabled && g.ignoreParentGroups) return true;
				}
			return true;
		}
		protected bool Usable => isActiveAndEnabled && IsInteractable();
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (Usable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;
		public ToggleGroup group
		{
			get => m_Group;
			set { m_Group?.toggles.Remove(this); m_Group = value; if (value != null && isActiveAndEnabled) value.Register(this); }
		}
		public bool isOn { get => m_IsOn; set => Set(value, true); }
		public void SetIsOnWithoutNotify(bool value) => Set(value, false);
		void Set(bool value, bool notify)
		{
			if (m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled && !value && !m_Group.allowSwitchOff && m_IsOn) return;
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (graphic != null) graphic.enabled = value;
			if (value && m_Group != null && isActiveAndEnabled) m_Group.NotifyToggleOn(this, notify);
			if (notify) onValueChanged.Invoke(value);
		}
		protected virtual void OnEnable() { if (m_Group != null) m_Group.Register(this); }
		protected virtual void OnDisable() { m_Group?.toggles.Remove(this); }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (Usable) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		internal readonly List<Toggle> toggles = new List<Toggle>();
		internal void Register(Toggle t)
		{
			if (!toggles.Contains(t)) toggles.Add(t);
			if (t.isOn) NotifyToggleOn(t, true);
		}
		public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
		{
			foreach (var t in toggles.ToArray())
				if (t != toggle && t.isOn)
				{
					if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
				}
		}
		public bool AnyTogglesOn() => toggles.Exists(t => t.isOn);
		public IEnumerable<Toggle> ActiveToggles() => toggles.FindAll(t => t.isOn);
		public void SetAllTogglesOff(bool sendCallback = true)
		{
			bool keep = allowSwitchOff; allowSwitchOff = true;
			foreach (var t in toggles.ToArray()) if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
			allowSwitchOff = keep;
		}
	}

	public class InputField : Selectable, IPointerClickHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
		public class SubmitEvent : UnityEvent<string> { }
		public class OnChangeEvent : UnityEvent<string> { }
		internal static InputField focused;
		string value = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public ContentType contentType;
		public CharacterValidation characterValidation;
		public int characterLimit;
		public Text textComponent;
		public Graphic placeholder;
		public string text
		{
			get => value;
			set
			{
				string v = Validate(value ?? "");
				if (v == this.value) return;
				this.value = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}
		public bool isFocused => focused == this;
		string Validate(string s)
		{
			var sb = new System.Text.StringBuilder();
			foreach (char c in s)
			{
				if (characterLimit > 0 && sb.Length >= characterLimit) break;
				bool ok = characterValidation switch
				{
					CharacterValidation.Integer => char.IsDigit(c) || (c == '-' && sb.Length == 0),
					CharacterValidation.Decimal => char.IsDigit(c) || c == '.' || (c == '-' && sb.Length == 0),
					CharacterValidation.Alphanumeric => char.IsLetterOrDigit(c),
					_ => true,
				};
				if (ok) sb.Append(c);
			}
			return sb.ToString();
		}
		public void ActivateInputField()
		{
			if (focused != this) focused?.DeactivateInputField();
			focused = this;
		}
		public void DeactivateInputField()
		{
			if (focused != this) return;
			focused = null;
			onEndEdit.Invoke(value);
		}
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (Usable) ActivateInputField();
		}
		protected virtual void OnDisable() => DeactivateInputField();
	}

	public class ScrollRect : UIBehaviour
	{
		public RectTransform content, viewport;
		public bool horizontal = true, vertical = true;
		Rect View => (viewport != null ? viewport : transform as RectTransform).rect;
		public float horizontalNormalizedPosition
		{
			get { float r = content.rect.width - View.width; return r <= 0 ? 0 : Mathf.Clamp01(-content.anchoredPosition.x / r); }
			set { float r = Mathf.Max(0, content.rect.width - View.width); content.anchoredPosition = new Vector2(-value * r, content.anchoredPosition.y); }
		}
		public float verticalNormalizedPosition
		{
			get { float r = content.rect.height - View.height; return r <= 0 ? 0 : Mathf.Clamp01(1 - content.anchoredPosition.y / r); }
			set { float r = Mathf.Max(0, content.rect.height - View.height); content.anchoredPosition = new Vector2(content.anchoredPosition.x, (1 - value) * r); }
		}
	}
}
