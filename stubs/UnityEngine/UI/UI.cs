// Stand-in for Unity: UnityEngine.UI - the components hold their values (kept in serialized fields, so Instantiate
// copies them); Button, Toggle and ScrollRect have real UnityEvents. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;
        [SerializeField] bool m_RaycastTarget = true;
        public Color color { get => m_Color; set => m_Color = value; }
        public virtual Material material { get => m_Material; set => m_Material = value; }
        public bool raycastTarget { get => m_RaycastTarget; set => m_RaycastTarget = value; }
        public RectTransform rectTransform => (RectTransform)transform;
        public virtual void SetNativeSize() { }
    }

    public class Image : Graphic
    {
        public enum FillMethod { Horizontal, Vertical, Radial90, Radial180, Radial360 }
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;
        [SerializeField] FillMethod m_FillMethod = FillMethod.Radial360;
        [SerializeField] int m_FillOrigin;
        public Sprite sprite { get => m_Sprite; set => m_Sprite = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
        public FillMethod fillMethod { get => m_FillMethod; set => m_FillMethod = value; }
        public int fillOrigin { get => m_FillOrigin; set => m_FillOrigin = value; }
        // The sprite's own size.
        public override void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }

    public class RawImage : Graphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group;
        ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public ToggleGroup group { get => m_Group; set => m_Group = value; }
        // Setting a new value raises onValueChanged; turning on a grouped toggle turns the others of its group off.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                // Turning off the one toggle that is on in a group succeeds here; Unity keeps it
                // on unless the group's allowSwitchOff is set, and this ToggleGroup has no such
                // property.
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && m_Group != null) foreach (var t in m_Group.ActiveToggles()) if (t != this) t.isOn = false;
                m_OnValueChanged.Invoke(value);
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        // The toggles on live active objects that name this group and are on.
        public IEnumerable<Toggle> ActiveToggles()
        {
            var l = new List<Toggle>();
            foreach (var go in World.LiveObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.comps) if (c is Toggle t && !t.destroyed && t.m_Enabled && t.group == this && t.isOn) l.Add(t);
            return l;
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }
        [SerializeField] Vector2 m_NormalizedPosition;
        ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public float horizontalNormalizedPosition
        {
            // Only a stored value, unlike Unity, which computes it from the content and viewport
            // bounds and moves the content when it is set.
            get => m_NormalizedPosition.x;
            set
            {
                if (m_NormalizedPosition.x == value) return;
                m_NormalizedPosition.x = value;
                m_OnValueChanged.Invoke(m_NormalizedPosition);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        [SerializeField] float m_Size = 0.2f;
        public float size { get => m_Size; set => m_Size = Mathf.Clamp01(value); }
    }

    public class InputField : Selectable { }

    public class CanvasScaler : UIBehaviour
    {
        [SerializeField] float m_MatchWidthOrHeight;
        public float matchWidthOrHeight { get => m_MatchWidthOrHeight; set => m_MatchWidthOrHeight = value; }
    }
}
