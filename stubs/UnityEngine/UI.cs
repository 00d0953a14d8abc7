// Stand-in for the Unity engine (UnityEngine.UI): Graphic, Image, RawImage, Text, Selectable, Button, Mask,
// mesh effects (Shadow, Outline), CanvasScaler, LayoutUtility and VertexHelper. They keep what is set; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        public void Clear() { }
    }

    public class Graphic : UIBehaviour
    {
        // Every graphic made, for the EventSystem raycast; destroyed ones are dropped when listed.
        static readonly List<Graphic> s_all = new List<Graphic>();
        internal static List<Graphic> All()
        {
            s_all.RemoveAll(g => g == null);
            return new List<Graphic>(s_all);
        }

        public Graphic()
        {
            if (s_all.Count % 1024 == 1023) s_all.RemoveAll(g => g == null);
            s_all.Add(this);
        }

        public Color color = Color.white;
        public RectTransform rectTransform { get { return transform as RectTransform; } }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public class MaskableGraphic : Graphic
    {
        protected bool useLegacyMeshGeneration { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;

        // The rect takes the sprite's size in pixels.
        public void SetNativeSize()
        {
            if (sprite == null || rectTransform == null) return;
            rectTransform.sizeDelta = sprite.rect.size;
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;

        // Estimated layout: each character is half the font size wide; each line is one font size high.
        public float preferredWidth
        {
            get
            {
                int longest = 0;
                foreach (string line in Lines()) longest = System.Math.Max(longest, line.Length);
                return longest * fontSize * 0.5f;
            }
        }
        public float preferredHeight { get { return Lines().Length * fontSize; } }

        string[] Lines() { return (text ?? "").Split('\n'); }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent { }

        ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        // A left click on an active, interactable button invokes onClick.
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || !interactable) return;
            m_OnClick.Invoke();
        }
    }

    public class Mask : UIBehaviour
    {
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
    }

    public class Shadow : BaseMeshEffect
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Outline : Shadow
    {
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight;
    }

    public static class LayoutUtility
    {
        // A Text's preferred width, else the rect's own width.
        public static float GetPreferredWidth(RectTransform rect)
        {
            Text text = rect.GetComponent<Text>();
            return text != null ? text.preferredWidth : rect.rect.width;
        }
    }
}
