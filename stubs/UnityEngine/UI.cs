// Stand-in for Unity's UI (UnityEngine.UI) and event types (UnityEngine.Events). Nothing is drawn:
// the components keep their state, buttons invoke their listeners when clicked, and
// GraphicRaycaster finds the graphics under a screen point.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Only runtime listeners exist in this stub; Unity's UnityEvent also invokes the
        /// persistent calls stored with the object, and can remove listeners.
        /// </summary>
        [NonSerialized] private List<UnityAction> m_Listeners = new List<UnityAction>();
        private List<UnityAction> Listeners { get { return m_Listeners ?? (m_Listeners = new List<UnityAction>()); } }
        public void AddListener(UnityAction call) { Listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in Listeners.ToArray()) a(); }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        /// <summary>
        /// This stub has no AddListener, so the list stays empty and Invoke calls nothing; Unity's
        /// UnityEvent&lt;T0&gt; has AddListener.
        /// </summary>
        [NonSerialized] private List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();
        private List<UnityAction<T0>> Listeners { get { return m_Listeners ?? (m_Listeners = new List<UnityAction<T0>>()); } }
        public void Invoke(T0 arg) { foreach (UnityAction<T0> a in Listeners.ToArray()) a(arg); }
    }
}

namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public float scaleFactor { get; set; } = 1f;
        public Camera worldCamera { get; set; }
    }

    public static class RectTransformUtility
    {
        /// <summary>The screen point in the rectangle's local space (the screen is world space here).</summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            // The camera is ignored and screen points are taken as world points, so this always
            // returns true; Unity projects through the camera and returns false when the ray
            // misses the rectangle's plane.
            localPoint = rect.InverseTransformPoint(screenPoint);
            return true;
        }
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
        {
            return rect.rect.Contains((Vector2)rect.InverseTransformPoint(screenPoint));
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        private Color m_Color = Color.white;
        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get; set; } = true;
        public virtual Material material { get; set; } = new Material();
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        public virtual void SetNativeSize() { }
        /// <summary>True when the screen point lies inside the graphic's rectangle.</summary>
        public virtual bool Raycast(Vector2 screenPoint, Camera eventCamera)
        {
            return RectTransformUtility.RectangleContainsScreenPoint(rectTransform, screenPoint, eventCamera);
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        private float m_FillAmount = 1f;
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        /// <summary>Sizes the rectangle to the sprite's pixels.</summary>
        public override void SetNativeSize()
        {
            // Uses the sprite's pixel size as is; Unity divides it by the image's pixelsPerUnit.
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class Text : MaskableGraphic
    {
        private string m_Text = string.Empty;
        public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
        public int fontSize { get; set; } = 14;
        public float lineSpacing { get; set; } = 1f;
        /// <summary>Width of the longest line: a character is fontSize wide, half that for ASCII.</summary>
        public float preferredWidth
        {
            get { return m_Text.Split('\n').Select(l => l.Sum(ch => ch < 128 ? fontSize * 0.5f : fontSize)).DefaultIfEmpty(0).Max(); }
        }
        /// <summary>Lines (wrapped at the rectangle's width) times the line height.</summary>
        public float preferredHeight
        {
            get
            {
                float w = rectTransform.sizeDelta.x;
                int lines = m_Text.Split('\n').Sum(l =>
                {
                    float lw = l.Sum(ch => ch < 128 ? fontSize * 0.5f : fontSize);
                    return w > 0 ? Math.Max(1, (int)Math.Ceiling(lw / w)) : 1;
                });
                return lines * fontSize * lineSpacing;
            }
        }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor, pressedColor, disabledColor;
        public float colorMultiplier, fadeDuration;
        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white, highlightedColor = new Color(0.96f, 0.96f, 0.96f), pressedColor = new Color(0.78f, 0.78f, 0.78f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f), colorMultiplier = 1f, fadeDuration = 0.1f
                };
            }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public bool IsInteractable() { return interactable && enabled; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // Any pointer button clicks here; Unity's Button reacts only to the left one.
            if (IsActive() && IsInteractable()) onClick.Invoke();
        }
    }

    public class InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : Events.UnityEvent<string> { }
        private string m_Text = string.Empty;
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public string text
        {
            get { return m_Text; }
            set { string v = value ?? string.Empty; if (v != m_Text) { m_Text = v; onValueChanged.Invoke(v); } }
        }
    }

    public class ScrollRect : UIBehaviour
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public MovementType movementType { get; set; } = MovementType.Elastic;
    }

    public class BaseMeshEffect : UIBehaviour { }
    public class Shadow : BaseMeshEffect { }
    public class Outline : Shadow { }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution { get; set; } = new Vector2(1136, 640);
        public float matchWidthOrHeight { get; set; }
    }

    public class RectMask2D : UIBehaviour { }

    public class AspectRatioFitter : UIBehaviour
    {
        public enum AspectMode { None, WidthControlsHeight, HeightControlsWidth, FitInParent, EnvelopeParent }
        private float m_AspectRatio = 1f;
        public AspectMode aspectMode { get; set; }
        /// <summary>Resizes the rectangle to the ratio as the mode says.</summary>
        public float aspectRatio
        {
            get { return m_AspectRatio; }
            set
            {
                m_AspectRatio = value;
                var rt = (RectTransform)transform;
                // Only the two size-driven modes act, and only when the ratio is set: width 200 at
                // ratio 2 gives height 100. Unity's fitter also applies the parent-fitting modes
                // and follows later size changes.
                if (aspectMode == AspectMode.WidthControlsHeight) rt.sizeDelta = new Vector2(rt.sizeDelta.x, rt.sizeDelta.x / value);
                else if (aspectMode == AspectMode.HeightControlsWidth) rt.sizeDelta = new Vector2(rt.sizeDelta.y * value, rt.sizeDelta.y);
            }
        }
    }

    public class LayoutGroup : UIBehaviour { }
    public class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing { get; set; }
    }
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GraphicRaycaster : BaseRaycaster
    {
        /// <summary>Every raycast-target graphic under the canvas that is on and contains the point, top-most first.</summary>
        public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList)
        {
            Graphic[] graphics = GetComponentsInChildren<Graphic>(false);
            for (int i = graphics.Length - 1; i >= 0; i--)
            {
                Graphic g = graphics[i];
                if (!g.raycastTarget || !g.isActiveAndEnabled || !g.Raycast(eventData.position, null)) continue;
                resultAppendList.Add(new RaycastResult { gameObject = g.gameObject, module = this, screenPosition = eventData.position, index = resultAppendList.Count, depth = graphics.Length - i });
            }
        }
    }
}
