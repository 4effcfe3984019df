// Stand-in for Unity's UI (UnityEngine.UI, and UnityEngine.Canvas): texts, images, buttons and sliders that keep their state.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        [SerializeField] private bool m_OverrideSorting;
        [SerializeField] private int m_SortingOrder;

        public bool overrideSorting { get { return m_OverrideSorting; } set { m_OverrideSorting = value; } }
        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

        public RectTransform rectTransform
        {
            get { return transform as RectTransform ?? GetComponent<RectTransform>(); }
        }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Font m_Font;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        // Sizes the rect to the sprite's pixel size.
        public void SetNativeSize()
        {
            RectTransform rt = rectTransform;
            if (sprite == null || rt == null) return;
            Rect r = sprite.rect;
            rt.sizeDelta = new Vector2(r.width, r.height);
        }
    }

    [Serializable]
    public struct SpriteState
    {
        [SerializeField] private Sprite m_PressedSprite;

        public Sprite pressedSprite { get { return m_PressedSprite; } set { m_PressedSprite = value; } }
    }

    public class Selectable : Behaviour
    {
        [SerializeField] private bool m_Interactable = true;
        [SerializeField] private SpriteState m_SpriteState;

        public bool interactable { get { return m_Interactable; } set { m_Interactable = value; } }
        public SpriteState spriteState { get { return m_SpriteState; } set { m_SpriteState = value; } }

        public virtual bool IsInteractable() { return m_Interactable; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        // A click reaches onClick only on an enabled, active and interactable button.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The stub ignores eventData, so a right or middle click also fires onClick, unlike
            // Unity's Button, which reacts only to the left button.
            if (!enabled || !gameObject.activeInHierarchy || !IsInteractable()) return;
            if (m_OnClick == null) m_OnClick = new ButtonClickedEvent();
            m_OnClick.Invoke();
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] private float m_MaxValue = 1f;
        [SerializeField] private float m_Value = 0f;

        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; m_Value = Clamp(m_Value); } }
        public float value { get { return m_Value; } set { m_Value = Clamp(value); } }

        /// <summary>
        /// The lower bound here is always 0 because the stub has no minValue, unlike Unity's
        /// Slider, which clamps between its minValue and maxValue.
        /// </summary>
        private float Clamp(float v)
        {
            return Mathf.Clamp(v, 0f, m_MaxValue);
        }
    }
}
