// Stand-in for Unity's physics (UnityEngine PhysicsModule): box and sphere colliders, Ray, RaycastHit,
// LayerMask and Physics. Raycast really intersects the ray with the enabled colliders of active objects
// (oriented boxes and spheres, world scale included) and, at the end of each frame, overlapping colliders
// of which one is a trigger get OnTriggerEnter / OnTriggerExit. No bodies are simulated.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Ray
    {
        Vector3 direzione;

        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; direzione = direction.normalized; }

        public Vector3 origin { get; set; }
        public Vector3 direction { get { return direzione; } set { direzione = value.normalized; } }
        public Vector3 GetPoint(float distance) { return origin + direzione * distance; }
        public override string ToString() { return "Origin: " + origin + ", Dir: " + direzione; }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; internal set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    [Serializable]
    public struct LayerMask
    {
        // Built-in layers of every Unity project; the host adds the game's own with DefinisciLayer.
        static readonly string[] nomi = new[] { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" }.Concat(new string[26]).ToArray();

        [SerializeField] int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        public static int NameToLayer(string layerName) { return Array.IndexOf(nomi, layerName); }

        /// <summary>Host side: names a layer (0..31) as the project's settings would.</summary>
        public static void DefinisciLayer(int layer, string nome) { nomi[layer] = nome; }
    }

    public class Collider : Component
    {
        bool abilitato = true;

        public Collider() { Physics.Registra(this); }

        public bool enabled { get { return abilitato; } set { abilitato = value; } }
        public bool isTrigger { get; set; }

        /// <summary>The world-space box that holds the collider.</summary>
        public Bounds bounds { get { return Forma().Contenitore(); } }

        /// <summary>
        /// Valido is not consulted by bounds above, so a disabled collider, or one on an inactive
        /// object, still reports its full world box here; Unity gives an empty box in that case.
        /// </summary>
        internal bool Valido { get { return !distrutto && abilitato && gameObject != null && gameObject.activeInHierarchy; } }

        internal virtual Physics.Forma Forma() { return new Physics.Forma { centro = transform.position, raggio = 0f, sfera = true }; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        internal override Physics.Forma Forma()
        {
            Transform t = transform;
            Quaternion r = t.rotation;
            Vector3 s = t.lossyScale;
            return new Physics.Forma
            {
                centro = t.TransformPoint(center),
                assi = new[] { r * Vector3.right, r * Vector3.up, r * Vector3.forward },
                semi = new[] { Mathf.Abs(size.x * s.x) / 2f, Mathf.Abs(size.y * s.y) / 2f, Mathf.Abs(size.z * s.z) / 2f },
            };
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        internal override Physics.Forma Forma()
        {
            Vector3 s = transform.lossyScale;
            float scala = Mathf.Max(Mathf.Abs(s.x), Mathf.Max(Mathf.Abs(s.y), Mathf.Abs(s.z)));
            return new Physics.Forma { centro = transform.TransformPoint(center), raggio = Mathf.Abs(radius) * scala, sfera = true };
        }
    }

    public static class Physics
    {
        public const int IgnoreRaycastLayer = 1 << 2;
        public const int DefaultRaycastLayers = ~IgnoreRaycastLayer;

        internal static readonly List<Collider> collisori = new List<Collider>();
        static readonly HashSet<(Collider, Collider)> contatti = new HashSet<(Collider, Collider)>();
        static bool inAscolto;

        static Physics()
        {
            Motore.RegistraAzzeramento(() => { collisori.Clear(); contatti.Clear(); inAscolto = false; gravity = new Vector3(0f, -9.81f, 0f); });
        }

        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Lancia(new Ray(origin, direction), out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Lancia(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers);
        }

        /// <summary>The nearest hit along the ray among the valid colliders whose layer is in the mask.</summary>
        static bool Lancia(Ray ray, out RaycastHit hit, float massimo, int maschera)
        {
            hit = default(RaycastHit);
            if (ray.direction == Vector3.zero) return false;
            float migliore = massimo;
            bool colpito = false;
            foreach (Collider c in Validi())
            {
                if ((maschera & (1 << c.gameObject.layer)) == 0) continue;
                if (!c.Forma().Interseca(ray, out float d, out Vector3 n) || d > migliore) continue;
                migliore = d;
                colpito = true;
                hit = new RaycastHit { point = ray.GetPoint(d), normal = n, distance = d, collider = c };
            }
            return colpito;
        }

        internal static void Registra(Collider c) { collisori.Add(c); Ascolta(); }

        static void Ascolta() { if (!inAscolto) { inAscolto = true; Motore.AllaFineDelFrame(ControllaTrigger); } }

        static List<Collider> Validi()
        {
            collisori.RemoveAll(c => c.distrutto);
            return collisori.Where(c => c.Valido).ToList();
        }

        /// <summary>
        /// End of every frame: pairs that started overlapping (one of the two a trigger) get OnTriggerEnter on both
        /// objects, pairs that stopped get OnTriggerExit. Sent to every MonoBehaviour of the object, as Unity does.
        /// </summary>
        static void ControllaTrigger()
        {
            inAscolto = false;
            List<Collider> validi = Validi();
            var forme = validi.ToDictionary(c => c, c => c.Forma());
            var ora = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < validi.Count; i++)
                for (int j = i + 1; j < validi.Count; j++)
                {
                    Collider a = validi[i], b = validi[j];
                    // A pair qualifies when one of the two colliders is a trigger, and no
                    // Rigidbody is needed on either object. Unity sends trigger messages only when
                    // at least one of the two objects has a Rigidbody, so overlaps between plain
                    // static colliders fire here but not in Unity.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    if (forme[a].Contenitore().Intersects(forme[b].Contenitore()) && forme[a].Sovrappone(forme[b]))
                        ora.Add(a.GetInstanceID() < b.GetInstanceID() ? (a, b) : (b, a));
                }
            // A pair that is still overlapping gets no message: this stub never sends
            // OnTriggerStay, which Unity sends on every physics step while the overlap lasts.
            // Enter and exit are also found once per frame here, not during Unity's fixed physics
            // steps.
            foreach (var p in ora.Where(p => !contatti.Contains(p)).ToList()) { contatti.Add(p); Avvisa(p, "OnTriggerEnter"); }
            foreach (var p in contatti.Where(p => !ora.Contains(p)).ToList())
            {
                contatti.Remove(p);
                if (p.Item1.Valido && p.Item2.Valido) Avvisa(p, "OnTriggerExit");
            }
            if (collisori.Count > 0) Ascolta();
        }

        static void Avvisa((Collider a, Collider b) p, string messaggio)
        {
            Invia(p.a, p.b, messaggio);
            Invia(p.b, p.a, messaggio);
        }

        static void Invia(Collider a, Collider altro, string messaggio)
        {
            if (!a.Valido || !altro.Valido) return;
            foreach (MonoBehaviour mb in a.gameObject.GetComponents<MonoBehaviour>())
            {
                var m = Motore.Metodo(mb.GetType(), messaggio);
                if (m != null && !mb.distrutto) Motore.Chiama(mb, m, m.GetParameters().Length == 1 ? new object[] { altro } : null);
            }
        }

        /// <summary>A collider in world space: an oriented box (centre, unit axes, half sizes) or a sphere.</summary>
        internal struct Forma
        {
            internal Vector3 centro;
            internal Vector3[] assi;
            internal float[] semi;
            internal float raggio;
            internal bool sfera;

            internal Bounds Contenitore()
            {
                if (sfera) return new Bounds(centro, Vector3.one * raggio * 2f);
                Vector3 e = Vector3.zero;
                for (int i = 0; i < 3; i++)
                    e += new Vector3(Mathf.Abs(assi[i].x), Mathf.Abs(assi[i].y), Mathf.Abs(assi[i].z)) * semi[i];
                return new Bounds(centro, e * 2f);
            }

            /// <summary>Where the ray enters the shape; a ray starting inside does not hit it, as in Unity.</summary>
            internal bool Interseca(Ray ray, out float distanza, out Vector3 normale)
            {
                distanza = 0f; normale = Vector3.zero;
                Vector3 o = ray.origin - centro, d = ray.direction;
                if (sfera)
                {
                    float b = Vector3.Dot(o, d), c = o.sqrMagnitude - raggio * raggio;
                    if (c <= 0f) return false;
                    float disc = b * b - c;
                    if (disc < 0f || b > 0f) return false;
                    distanza = -b - Mathf.Sqrt(disc);
                    normale = (ray.GetPoint(distanza) - centro).normalized;
                    return true;
                }
                float entrata = float.NegativeInfinity, uscita = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float oi = Vector3.Dot(o, assi[i]), di = Vector3.Dot(d, assi[i]);
                    if (Mathf.Abs(di) < 1e-8f) { if (Mathf.Abs(oi) > semi[i]) return false; continue; }
                    float t1 = (-semi[i] - oi) / di, t2 = (semi[i] - oi) / di;
                    Vector3 n = -Mathf.Sign(di) * assi[i];
                    if (t1 > t2) { float s = t1; t1 = t2; t2 = s; }
                    if (t1 > entrata) { entrata = t1; normale = n; }
                    uscita = Mathf.Min(uscita, t2);
                }
                if (entrata > uscita || entrata < 0f) return false;
                distanza = entrata;
                return true;
            }

            internal bool Sovrappone(Forma altra)
            {
                if (sfera && altra.sfera) return (centro - altra.centro).sqrMagnitude <= (raggio + altra.raggio) * (raggio + altra.raggio);
                if (sfera) return altra.Sovrappone(this);
                if (altra.sfera) return (PuntoPiuVicino(altra.centro) - altra.centro).sqrMagnitude <= altra.raggio * altra.raggio;
                // Two oriented boxes: separating axis test on the 3 + 3 face normals and their 9 cross products.
                var assiProva = new List<Vector3>(assi.Concat(altra.assi));
                foreach (Vector3 a in assi) foreach (Vector3 b in altra.assi) assiProva.Add(Vector3.Cross(a, b));
                Vector3 t = altra.centro - centro;
                foreach (Vector3 asse in assiProva)
                {
                    if (asse.sqrMagnitude < 1e-10f) continue;
                    Vector3 l = asse.normalized;
                    if (Mathf.Abs(Vector3.Dot(t, l)) > Proiezione(l) + altra.Proiezione(l)) return false;
                }
                return true;
            }

            float Proiezione(Vector3 l)
            {
                float r = 0f;
                for (int i = 0; i < 3; i++) r += semi[i] * Mathf.Abs(Vector3.Dot(assi[i], l));
                return r;
            }

            Vector3 PuntoPiuVicino(Vector3 p)
            {
                Vector3 d = p - centro, q = centro;
                for (int i = 0; i < 3; i++) q += Mathf.Clamp(Vector3.Dot(d, assi[i]), -semi[i], semi[i]) * assi[i];
                return q;
            }
        }
    }
}
