// Stand-in for the Unity engine's UI components (UnityEngine.UI): they keep their state; a Button
// click calls onClick when the button is interactable.
using System;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class Graphic : MonoBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetNativeSize() { }
    }

    public class Text : Graphic
    {
        [SerializeField] string m_Text = "";
        public Font font = new Font();
        public int fontSize = 14;
        public FontStyle fontStyle;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Filled }

        [SerializeField] Sprite m_Sprite;
        public float fillAmount = 1f;
        public Type type;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        public override void SetNativeSize()
        {
            if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size;
        }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        /// <summary>Stand-in only: a user's tap. Nothing happens unless the button is active and
        /// interactable.</summary>
        public bool Press()
        {
            if (!isActiveAndEnabled || !interactable) return false;
            try
            {
                m_OnClick.Invoke();
            }
            catch (Exception ex)
            {
                // As Unity's event system does, what a click handler throws is logged.
                Engine.exceptions.Add(ex);
                Debug.LogException(ex);
            }
            return true;
        }
    }

    public class Slider : Selectable
    {
        [SerializeField] float m_Value;

        /// <summary>
        /// Values are clamped to 0..1 here; Unity's Slider clamps to its minValue and maxValue, 0
        /// and 1 by default, which this stub does not have.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public Vector2 normalizedPosition;
    }
}
