// Stand-in for Unity's Camera (UnityEngine CoreModule): nothing is drawn, but the conversions between screen,
// viewport and world points are real, for perspective and orthographic cameras, from the camera's
// transform, its pixel rect on the screen (or on its target texture) and its aspect.
using System.Linq;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        float? aspetto;

        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        /// <summary>The part of the screen the camera draws to, in 0..1 of it.</summary>
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public RenderTexture targetTexture { get; set; }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main { get { return Attive().FirstOrDefault(c => c.CompareTag("MainCamera")); } }

        /// <summary>Every enabled camera on an active object.</summary>
        public static Camera[] allCameras { get { return Attive().ToArray(); } }

        static System.Collections.Generic.IEnumerable<Camera> Attive()
        {
            return Motore.Trova(typeof(Camera), false).Cast<Camera>().Where(c => c.enabled);
        }

        /// <summary>Width over height of the pixel rect, unless set.</summary>
        public float aspect
        {
            get { Rect p = pixelRect; return aspetto ?? (p.height > 0 ? p.width / p.height : 1f); }
            set { aspetto = value; }
        }

        public Rect pixelRect
        {
            get
            {
                float l = targetTexture != null ? targetTexture.width : Screen.width, a = targetTexture != null ? targetTexture.height : Screen.height;
                Rect r = rect;
                float x0 = Mathf.Clamp01(r.xMin) * l, y0 = Mathf.Clamp01(r.yMin) * a;
                return new Rect(x0, y0, Mathf.Clamp01(r.xMax) * l - x0, Mathf.Clamp01(r.yMax) * a - y0);
            }
        }

        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }

        public Vector3 ScreenToViewportPoint(Vector3 p)
        {
            Rect r = pixelRect;
            return new Vector3((p.x - r.x) / r.width, (p.y - r.y) / r.height, p.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 v)
        {
            Rect r = pixelRect;
            return new Vector3(r.x + v.x * r.width, r.y + v.y * r.height, v.z);
        }

        /// <summary>z is the distance in front of the camera, along its forward axis.</summary>
        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Vector2 mezzo = MezzaVista(v.z);
            var locale = new Vector3((v.x * 2f - 1f) * mezzo.x, (v.y * 2f - 1f) * mezzo.y, v.z);
            return transform.position + transform.rotation * locale;
        }

        public Vector3 WorldToViewportPoint(Vector3 p)
        {
            Vector3 locale = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            Vector2 mezzo = MezzaVista(locale.z);
            return new Vector3(mezzo.x == 0 ? 0.5f : locale.x / mezzo.x * 0.5f + 0.5f, mezzo.y == 0 ? 0.5f : locale.y / mezzo.y * 0.5f + 0.5f, locale.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 p) { return ViewportToWorldPoint(ScreenToViewportPoint(p)); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return ViewportToScreenPoint(WorldToViewportPoint(p)); }

        /// <summary>A ray from the near plane through the point: along forward when orthographic, from the eye when not.</summary>
        public Ray ViewportPointToRay(Vector3 v)
        {
            Vector3 origine = ViewportToWorldPoint(new Vector3(v.x, v.y, nearClipPlane));
            return new Ray(origine, orthographic ? transform.forward : origine - transform.position);
        }

        public Ray ScreenPointToRay(Vector3 p) { return ViewportPointToRay(ScreenToViewportPoint(p)); }

        // Half the width and height of the view at a distance in front of the camera.
        Vector2 MezzaVista(float distanza)
        {
            float y = orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distanza;
            return new Vector2(y * aspect, y);
        }
    }
}
