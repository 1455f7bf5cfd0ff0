// Stand-in for Unity's UI (UnityEngine UIModule and the UnityEngine.UI package): RectTransform with real
// anchor/pivot layout against the parent rect (a root Canvas spans the Screen), Canvas, CanvasGroup, and the
// uGUI components as state holders (nothing is drawn); Button, Toggle, Slider and ScrollRect do their real
// work on the events that EventSystems.cs delivers, and fire their UnityEvents as Unity does.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public class RectTransform : Transform
    {
        Vector2 ancoraMin = new Vector2(0.5f, 0.5f), ancoraMax = new Vector2(0.5f, 0.5f), perno = new Vector2(0.5f, 0.5f);
        Vector2 dimensione = new Vector2(100f, 100f);

        /// <summary>The pivot's place relative to the anchors. Changing anchors or pivot keeps it, as in Unity.</summary>
        public Vector2 anchoredPosition
        {
            get { return (Vector2)localPosition - RiferimentoAncore(); }
            set { Vector2 p = value + RiferimentoAncore(); localPosition = new Vector3(p.x, p.y, localPosition.z); }
        }

        public Vector2 sizeDelta { get { return dimensione; } set { dimensione = value; } }
        public Vector2 anchorMin { get { return ancoraMin; } set { Vector2 a = anchoredPosition; ancoraMin = value; anchoredPosition = a; } }
        public Vector2 anchorMax { get { return ancoraMax; } set { Vector2 a = anchoredPosition; ancoraMax = value; anchoredPosition = a; } }
        public Vector2 pivot { get { return perno; } set { Vector2 a = anchoredPosition; perno = value; anchoredPosition = a; } }

        /// <summary>The rectangle in local space, relative to the pivot: sizeDelta plus the stretch between the anchors.</summary>
        public Rect rect
        {
            get
            {
                Vector2 s = CanvasRadice ? new Vector2(Screen.width, Screen.height) : dimensione + Vector2.Scale(ancoraMax - ancoraMin, RettangoloGenitore().size);
                return new Rect(-perno.x * s.x, -perno.y * s.y, s.x, s.y);
            }
        }

        /// <summary>A root Canvas is sized by the screen, whatever its own anchors say.</summary>
        bool CanvasRadice { get { return !(genitore is RectTransform) && GetComponent<Canvas>() != null; } }

        Rect RettangoloGenitore() { return genitore is RectTransform g ? g.rect : new Rect(0f, 0f, 0f, 0f); }

        Vector2 RiferimentoAncore()
        {
            Rect g = RettangoloGenitore();
            Vector2 a = ancoraMin + Vector2.Scale(ancoraMax - ancoraMin, perno);
            return g.min + Vector2.Scale(a, g.size);
        }
    }

    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour { }

    public sealed class CanvasGroup : Behaviour
    {
        float alfa = 1f;

        public float alpha { get { return alfa; } set { alfa = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
        public bool blocksRaycasts { get; set; } = true;
        public bool ignoreParentGroups { get; set; }
    }
}

namespace UnityEngine.UI
{
    /// <summary>Collects the mesh of a Graphic; nothing is drawn, so it only holds the vertex count.</summary>
    public class VertexHelper
    {
        internal int vertici;
        public void Clear() { vertici = 0; }
    }

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;

        public virtual Color color
        {
            get { return m_Color; }
            set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
        }

        public virtual bool raycastTarget { get; set; } = true;

        // Dirty marks ask for a rebuild of the mesh or material; with nothing drawn they are kept as flags.
        [NonSerialized] internal bool verticiSporchi, materialeSporco;
        public virtual void SetVerticesDirty() { verticiSporchi = true; }
        public virtual void SetMaterialDirty() { materialeSporco = true; }

        protected virtual void OnPopulateMesh(VertexHelper vh) { vh.Clear(); }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public Sprite sprite { get; set; }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public int fontSize { get; set; } = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>Interactable, and no CanvasGroup above it (up to one that ignores its parents) says otherwise.</summary>
        public virtual bool IsInteractable()
        {
            if (!interactable) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.interactable) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        [SerializeField] bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>Setting a different value fires onValueChanged.</summary>
        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    /// <summary>
    /// A press takes the handle where it is (as a press on Unity's handle keeps its offset); a drag then moves the
    /// value by the pointer's travel along the slider's width, from minValue at its left edge to maxValue at its right.
    /// </summary>
    public class Slider : Selectable, IPointerDownHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        [SerializeField] float m_MinValue, m_MaxValue = 1f, m_Value;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; Imposta(m_Value); } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Imposta(m_Value); } }
        public bool wholeNumbers { get { return m_WholeNumbers; } set { m_WholeNumbers = value; Imposta(m_Value); } }

        /// <summary>Clamped to minValue..maxValue (rounded with wholeNumbers); a change fires onValueChanged.</summary>
        public virtual float value { get { return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Imposta(value); } }

        [NonSerialized] float valoreAllaPressione;

        public virtual void OnPointerDown(PointerEventData eventData) { valoreAllaPressione = m_Value; }

        public virtual void OnDrag(PointerEventData eventData)
        {
            float larghezza = ((RectTransform)transform).rect.width;
            if (!IsActive() || !IsInteractable() || eventData.button != PointerEventData.InputButton.Left || larghezza <= 0f) return;
            float corsa = transform.InverseTransformVector(eventData.position - eventData.pressPosition).x;
            Imposta(valoreAllaPressione + corsa / larghezza * (m_MaxValue - m_MinValue));
        }

        void Imposta(float v)
        {
            v = Mathf.Clamp(v, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
            if (m_WholeNumbers) v = Mathf.Round(v);
            if (m_Value == v) return;
            m_Value = v;
            m_OnValueChanged.Invoke(v);
        }
    }

    public class InputField : Selectable
    {
        [SerializeField] string m_Text = "";
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    /// <summary>
    /// Drags move the content inside the viewport (clamped to its edges, no inertia); every move fires
    /// onValueChanged with the normalized position (0,0 bottom left, 1,1 top right).
    /// </summary>
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] RectTransform m_Content, m_Viewport;
        [SerializeField] bool m_Horizontal = true, m_Vertical = true;
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
        public bool horizontal { get { return m_Horizontal; } set { m_Horizontal = value; } }
        public bool vertical { get { return m_Vertical; } set { m_Vertical = value; } }
        public ScrollRectEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

        RectTransform Vista { get { return m_Viewport != null ? m_Viewport : transform as RectTransform; } }

        public Vector2 normalizedPosition
        {
            get
            {
                if (m_Content == null) return Vector2.zero;
                Rect v = Vista.rect, c = RettangoloContenuto();
                return new Vector2(Normalizza(v.xMin, c.xMin, c.width - v.width), Normalizza(v.yMin, c.yMin, c.height - v.height));
            }
        }

        static float Normalizza(float vista, float contenuto, float margine)
        {
            return margine <= 0f ? (vista > contenuto ? 1f : 0f) : (vista - contenuto) / margine;
        }

        /// <summary>The content's rect in the viewport's space.</summary>
        Rect RettangoloContenuto()
        {
            Rect r = m_Content.rect;
            Vector3 a = Vista.InverseTransformPoint(m_Content.TransformPoint(r.min)), b = Vista.InverseTransformPoint(m_Content.TransformPoint(r.max));
            return Rect.MinMaxRect(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }

        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (m_Content == null || !IsActive() || eventData.button != PointerEventData.InputButton.Left) return;
            Vector3 d = Vista.InverseTransformVector(eventData.delta);
            Rect v = Vista.rect, c = RettangoloContenuto();
            float dx = m_Horizontal ? Limita(d.x, v.xMin, v.xMax, c.xMin, c.xMax) : 0f;
            float dy = m_Vertical ? Limita(d.y, v.yMin, v.yMax, c.yMin, c.yMax) : 0f;
            if (dx == 0f && dy == 0f) return;
            m_Content.position += Vista.TransformVector(new Vector3(dx, dy, 0f));
            m_OnValueChanged.Invoke(normalizedPosition);
        }

        /// <summary>The share of a move that keeps the content covering the view (none if the content is smaller).</summary>
        static float Limita(float d, float vMin, float vMax, float cMin, float cMax)
        {
            if (cMax - cMin <= vMax - vMin) return 0f;
            return Mathf.Clamp(d, vMax - cMax, vMin - cMin);
        }
    }
}
