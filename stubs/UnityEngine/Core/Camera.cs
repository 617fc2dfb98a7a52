// Stand-in for the Unity engine's Camera, orthographic only: viewport, screen and world conversions.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
        /// <summary>
        /// The setter ignores its value and the getter always gives true, unlike Unity, where a
        /// camera can be switched to perspective; every conversion below uses orthographic math
        /// only.
        /// </summary>
        public bool orthographic { get { return true; } set { } }
        public Rect rect { get; set; } = new Rect(0f, 0f, 1f, 1f);
        public float depth { get; set; }
        public int cullingMask { get; set; } = -1;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public Color backgroundColor { get; set; }

        /// <summary>
        /// This has only a getter here, unlike Unity, where aspect can also be set. It is always
        /// worked out from Screen and rect, so 1136x640 with the full rect gives 1.775, and a zero
        /// pixel height gives 1.
        /// </summary>
        public float aspect
        {
            get { Rect r = rect; return Screen.height * r.height == 0f ? 1f : Screen.width * r.width / (Screen.height * r.height); }
        }

        public int pixelWidth { get { return (int)(Screen.width * rect.width); } }
        public int pixelHeight { get { return (int)(Screen.height * rect.height); } }
        public Rect pixelRect { get { Rect r = rect; return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height); } }

        /// <summary>The first enabled camera on an active object tagged "MainCamera".</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in Engine.cameras)
                    if (c.enabled && !c.destroyed && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        public static Camera[] allCameras
        {
            get { return Engine.cameras.FindAll(c => c.enabled && !c.destroyed && c.gameObject.activeInHierarchy).ToArray(); }
        }

        public static int allCamerasCount { get { return allCameras.Length; } }

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * aspect;
            Transform t = transform;
            return t.position + t.right * ((position.x - 0.5f) * 2f * w) + t.up * ((position.y - 0.5f) * 2f * h) + t.forward * position.z;
        }

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * aspect;
            Transform t = transform;
            Vector3 d = position - t.position;
            return new Vector3(QMath.Dot(d, t.right) / (2f * w) + 0.5f, QMath.Dot(d, t.up) / (2f * h) + 0.5f, QMath.Dot(d, t.forward));
        }

        public Vector3 ScreenToViewportPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3((position.x - p.x) / p.width, (position.y - p.y) / p.height, position.z);
        }

        public Vector3 ViewportToScreenPoint(Vector3 position)
        {
            Rect p = pixelRect;
            return new Vector3(p.x + position.x * p.width, p.y + position.y * p.height, position.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) { return ViewportToWorldPoint(ScreenToViewportPoint(position)); }

        public Vector3 WorldToScreenPoint(Vector3 position) { return ViewportToScreenPoint(WorldToViewportPoint(position)); }

        public Ray ViewportPointToRay(Vector3 position)
        {
            position.z = nearClipPlane;
            return new Ray(ViewportToWorldPoint(position), transform.forward);
        }

        public Ray ScreenPointToRay(Vector3 position) { return ViewportPointToRay(ScreenToViewportPoint(position)); }
    }
}
