// Stand-in for Unity's event system (UnityEngine.UI package, UnityEngine.EventSystems): the handler interfaces,
// the pointer event data and an EventSystem whose static Italian methods are the host's finger: they press,
// drag and release on a GameObject that the host names (there is no graphic raycast, but a target it would miss
// takes nothing), and deliver the IPointer*/I*Drag events up the parents as Unity's input module does; the same
// press is seen by Input.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class AbstractEventData
    {
        protected bool m_Used;
        public virtual bool used { get { return m_Used; } }
        public virtual void Use() { m_Used = true; }
        public virtual void Reset() { m_Used = false; }
    }

    public class BaseEventData : AbstractEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left = 0, Right = 1, Middle = 2 }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

        public int pointerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public Vector2 pressPosition { get; set; }
        public InputButton button { get; set; }
        public int clickCount { get; set; }
        public float clickTime { get; set; }
        public bool eligibleForClick { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerEnter { get; set; }
        public GameObject pointerPress { get; set; }
        public GameObject pointerDrag { get; set; }
    }

    /// <summary>Base of the UI components, as in Unity: the lifecycle messages are virtual so that subclasses can extend them.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        static readonly List<EventSystem> sistemi = new List<EventSystem>();
        static readonly Dictionary<int, PointerEventData> puntatori = new Dictionary<int, PointerEventData>();

        static EventSystem() { Motore.RegistraAzzeramento(() => { sistemi.Clear(); puntatori.Clear(); }); }

        public static EventSystem current
        {
            get { return sistemi.Count > 0 ? sistemi[0] : null; }
            set { if (value == null) return; sistemi.Remove(value); sistemi.Insert(0, value); }
        }

        /// <summary>Pixels the pointer must move from the press before a drag begins.</summary>
        public int pixelDragThreshold { get; set; } = 10;

        protected override void OnEnable() { if (!sistemi.Contains(this)) sistemi.Add(this); }
        protected override void OnDisable() { sistemi.Remove(this); }

        /// <summary>Whether the mouse pointer is over a UI object.</summary>
        public bool IsPointerOverGameObject() { return IsPointerOverGameObject(-1); }

        /// <summary>Whether the pointer (-1 the mouse, 0 and up a finger) is over a UI object.</summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            return puntatori.TryGetValue(pointerId, out PointerEventData p) && p.pointerEnter != null;
        }

        // ---- the host's handle: a finger or the mouse on a named object -----------------------------------

        /// <summary>
        /// Host side: the pointer (-1 the mouse's left button, 0 and up a finger) goes down on the target at a
        /// screen position. The target gets PointerEnter, then PointerDown goes to the first object up its parents
        /// that handles it (or, failing that, the click handler); the drag handler is noted for a later drag.
        /// Returns false when the target cannot receive it: inactive, scaled to nothing (as a hidden view is, which a
        /// graphic raycast misses), or behind a CanvasGroup that blocks no raycasts.
        /// </summary>
        public static bool Premi(GameObject bersaglio, Vector2 posizione, int pointerId = -1)
        {
            if (!Raggiungibile(bersaglio)) return false;
            if (pointerId < 0) Input.PremiMouse(0, posizione); else Input.Tocca(pointerId, posizione);
            PointerEventData p = Puntatore(pointerId);
            p.delta = posizione - p.position;
            p.position = p.pressPosition = posizione;
            CambiaSotto(p, bersaglio);
            p.eligibleForClick = true;
            p.dragging = false;
            p.Reset();
            GameObject premuto = Esegui<IPointerDownHandler>(bersaglio, p, (h, d) => h.OnPointerDown(d), true) ?? Gestore<IPointerClickHandler>(bersaglio);
            p.clickCount = premuto != null && premuto == p.pointerPress && Time.unscaledTime - p.clickTime < 0.3f ? p.clickCount + 1 : 1;
            p.clickTime = Time.unscaledTime;
            p.pointerPress = premuto;
            p.pointerDrag = Gestore<IDragHandler>(bersaglio);
            return true;
        }

        /// <summary>Host side: the pointer moves to a screen position, over the same object as before.</summary>
        public static void Trascina(Vector2 posizione, int pointerId = -1)
        {
            Trascina(posizione, Puntatore(pointerId).pointerEnter, pointerId);
        }

        /// <summary>
        /// Host side: the pointer moves to a screen position over another object (null: over nothing). The object
        /// left gets PointerExit and the new one PointerEnter; a pressed pointer past the drag threshold begins
        /// the drag on the drag handler found at the press, then each move is a Drag.
        /// </summary>
        public static void Trascina(Vector2 posizione, GameObject sopra, int pointerId = -1)
        {
            if (pointerId < 0) Input.MuoviMouse(posizione); else Input.MuoviTocco(pointerId, posizione);
            PointerEventData p = Puntatore(pointerId);
            p.delta = posizione - p.position;
            p.position = posizione;
            CambiaSotto(p, sopra != null && Raggiungibile(sopra) ? sopra : null);
            if (p.pointerDrag == null || p.delta == Vector2.zero) return;
            if (!p.dragging)
            {
                int soglia = current != null ? current.pixelDragThreshold : 10;
                if ((posizione - p.pressPosition).sqrMagnitude < soglia * soglia) return;
                Esegui<IBeginDragHandler>(p.pointerDrag, p, (h, d) => h.OnBeginDrag(d), false);
                p.dragging = true;
            }
            if (p.pointerPress != null && p.pointerPress != p.pointerDrag)
            {
                Esegui<IPointerUpHandler>(p.pointerPress, p, (h, d) => h.OnPointerUp(d), false);
                p.eligibleForClick = false;
                p.pointerPress = null;
            }
            Esegui<IDragHandler>(p.pointerDrag, p, (h, d) => h.OnDrag(d), false);
        }

        /// <summary>
        /// Host side: the pointer comes up where it is. PointerUp goes to the pressed object, a Click follows when
        /// the pointer is still over the object that took the press, then EndDrag if dragging; a lifted finger
        /// leaves its object (PointerExit).
        /// </summary>
        public static void Rilascia(int pointerId = -1)
        {
            if (pointerId < 0) Input.RilasciaMouse(0); else Input.SollevaTocco(pointerId);
            PointerEventData p = Puntatore(pointerId);
            p.delta = Vector2.zero;
            if (p.pointerPress != null)
            {
                Esegui<IPointerUpHandler>(p.pointerPress, p, (h, d) => h.OnPointerUp(d), false);
                if (p.eligibleForClick && p.pointerPress == Gestore<IPointerClickHandler>(p.pointerEnter))
                    Esegui<IPointerClickHandler>(p.pointerPress, p, (h, d) => h.OnPointerClick(d), false);
            }
            p.eligibleForClick = false;
            p.pointerPress = null;
            if (p.pointerDrag != null && p.dragging) Esegui<IEndDragHandler>(p.pointerDrag, p, (h, d) => h.OnEndDrag(d), false);
            p.dragging = false;
            p.pointerDrag = null;
            if (pointerId >= 0) CambiaSotto(p, null);
        }

        /// <summary>Host side: a tap, press and release on the target at a screen position.</summary>
        public static bool Clicca(GameObject bersaglio, Vector2 posizione, int pointerId = -1)
        {
            if (!Premi(bersaglio, posizione, pointerId)) return false;
            Rilascia(pointerId);
            return true;
        }

        // ---- delivery ----------------------------------------------------------------------------------

        static PointerEventData Puntatore(int id)
        {
            if (!puntatori.TryGetValue(id, out PointerEventData p))
                puntatori[id] = p = new PointerEventData(current) { pointerId = id, button = PointerEventData.InputButton.Left };
            return p;
        }

        /// <summary>An active object of some size that no CanvasGroup above it hides from raycasts.</summary>
        static bool Raggiungibile(GameObject go)
        {
            if (go == null || !go.activeInHierarchy || go.transform.lossyScale.x == 0f || go.transform.lossyScale.y == 0f) return false;
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                CanvasGroup g = t.GetComponent<CanvasGroup>();
                if (g == null || !g.enabled) continue;
                if (!g.blocksRaycasts) return false;
                if (g.ignoreParentGroups) break;
            }
            return true;
        }

        /// <summary>Exit to the objects left (up to the parent shared with the new one), enter to the new ones.</summary>
        static void CambiaSotto(PointerEventData p, GameObject nuovo)
        {
            GameObject vecchio = p.pointerEnter;
            if (vecchio == nuovo) return;
            var catenaNuova = Catena(nuovo);
            foreach (GameObject go in Catena(vecchio))
            {
                if (catenaNuova.Contains(go)) break;
                Esegui<IPointerExitHandler>(go, p, (h, d) => h.OnPointerExit(d), false);
            }
            p.pointerEnter = nuovo;
            var catenaVecchia = Catena(vecchio);
            foreach (GameObject go in catenaNuova)
            {
                if (catenaVecchia.Contains(go)) break;
                Esegui<IPointerEnterHandler>(go, p, (h, d) => h.OnPointerEnter(d), false);
            }
        }

        static List<GameObject> Catena(GameObject go)
        {
            var lista = new List<GameObject>();
            for (Transform t = go != null ? go.transform : null; t != null; t = t.parent) lista.Add(t.gameObject);
            return lista;
        }

        static List<T> Gestori<T>(GameObject go) where T : class, IEventSystemHandler
        {
            if (go == null || !go.activeInHierarchy) return new List<T>();
            return go.GetComponents<Component>().OfType<T>().Where(c => !(c is Behaviour b) || b.isActiveAndEnabled).ToList();
        }

        /// <summary>The first object from go up its parents with an active handler of that kind.</summary>
        static GameObject Gestore<T>(GameObject go) where T : class, IEventSystemHandler
        {
            return Catena(go).FirstOrDefault(x => Gestori<T>(x).Count > 0);
        }

        /// <summary>Calls the handlers of that kind on the object, or on the first one up the parents that has any.</summary>
        static GameObject Esegui<T>(GameObject go, PointerEventData dati, Action<T, PointerEventData> chiamata, bool suiGenitori) where T : class, IEventSystemHandler
        {
            GameObject chi = suiGenitori ? Gestore<T>(go) : go;
            List<T> gestori = Gestori<T>(chi);
            foreach (T h in gestori)
            {
                try { chiamata(h, dati); }
                catch (Exception e) { Debug.LogException(e); }
            }
            return gestori.Count > 0 ? chi : null;
        }
    }
}
