// Stands in for Unity's engine: UI controls; a pointer click (IPointerClickHandler) drives Button, Toggle and InputField, a drag ScrollRect.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;
		public virtual bool IsInteractable()
		{
			for (Transform t = transform; t != null; t = t.parent)
				foreach (var g in t.GetComponents<CanvasGroup>()) if (g.enabled && !g.interactable) return false;
			return interactable;
		}
		protected bool Usable => isActiveAndEnabled && IsInteractable();
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick = new ButtonClickedEvent();
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Any pointer button clicks here, unlike Unity, which answers only the left button.
			if (Usable) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged = new ToggleEvent();
		[SerializeField] ToggleGroup m_Group;
		[SerializeField] bool m_IsOn;
		public ToggleGroup group
		{
			get => m_Group;
			set { m_Group?.toggles.Remove(this); m_Group = value; if (value != null && isActiveAndEnabled) value.Register(this); }
		}
		public bool isOn
		{
			get => m_IsOn;
			set
			{
				// In an active group a toggle goes off only when another one of the group goes on.
				bool grouped = m_Group != null && m_Group.isActiveAndEnabled && isActiveAndEnabled;
				if (!grouped || value) Set(value, grouped);
			}
		}
		internal void Set(bool value, bool grouped)
		{
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (value && grouped) m_Group.NotifyToggleOn(this);
			onValueChanged.Invoke(value);
		}
		protected override void OnEnable() { if (m_Group != null) m_Group.Register(this); }
		protected override void OnDisable() { m_Group?.toggles.Remove(this); }
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Any pointer button toggles here, unlike Unity, which answers only the left button.
			if (Usable) isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		internal readonly List<Toggle> toggles = new List<Toggle>();
		internal void Register(Toggle t)
		{
			if (!toggles.Contains(t)) toggles.Add(t);
			if (t.isOn) NotifyToggleOn(t);
		}
		internal void NotifyToggleOn(Toggle on)
		{
			foreach (var t in toggles.ToArray()) if (t != on) t.Set(false, false);
		}
	}

	public class InputField : Selectable, IPointerClickHandler
	{
		public enum ContentType { Standard, Autocorrected, IntegerNumber, DecimalNumber, Alphanumeric, Name, EmailAddress, Password, Pin, Custom }
		public enum CharacterValidation { None, Integer, Decimal, Alphanumeric, Name, EmailAddress }
		public class SubmitEvent : UnityEvent<string> { }
		internal static InputField focused;
		[SerializeField] string m_Text = "";
		public SubmitEvent onEndEdit = new SubmitEvent();
		public ContentType contentType;
		public CharacterValidation characterValidation;
		public string text
		{
			get => m_Text;
			set
			{
				var sb = new System.Text.StringBuilder();
				// Only Integer validation filters characters here, and setting contentType picks
				// no validation; in Unity every validation mode filters, and contentType sets the
				// validation.
				foreach (char c in value ?? "")
					if (characterValidation != CharacterValidation.Integer || char.IsDigit(c) || (c == '-' && sb.Length == 0)) sb.Append(c);
				m_Text = sb.ToString();
			}
		}
		// A click focuses the field; Host.TypeText types into it and ends the edit.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			if (!Usable) return;
			if (focused != this) focused?.DeactivateInputField();
			focused = this;
		}
		public void DeactivateInputField()
		{
			if (focused != this) return;
			focused = null;
			onEndEdit.Invoke(m_Text);
		}
		protected override void OnDisable() => DeactivateInputField();
	}

	public class ScrollRect : UIBehaviour, IDragHandler
	{
		public RectTransform content;
		public bool horizontal = true, vertical = true;
		Rect View => ((RectTransform)transform).rect;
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
		// The content follows the pointer along the axes that scroll; no inertia or elasticity.
		public virtual void OnDrag(PointerEventData eventData) =>
			content.anchoredPosition += new Vector2(horizontal ? eventData.delta.x : 0, vertical ? eventData.delta.y : 0);
	}
}
