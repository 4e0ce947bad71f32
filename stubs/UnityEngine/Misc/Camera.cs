// Stand-in for Unity (UnityEngine): not the real engine; just enough for the game's code to run outside Unity.
using System;

namespace UnityEngine
{
    // Nothing is drawn. Screen <-> world mapping: the camera's viewport rect of the screen maps onto a world rect
    // centred on the camera (height 2 * orthographicSize when orthographic, else the frustum at distance z).
    // Orthographic by default: every camera of this game is an NGUI 2D camera.
    public class Camera : Behaviour
    {
        float m_aspect = -1f;

        public bool orthographic = true;
        public float orthographicSize = 1f;
        public float fieldOfView = 60f;
        public int cullingMask = -1;
        public float depth;
        public Rect rect = new Rect(0f, 0f, 1f, 1f);

        public static Camera main
        {
            get
            {
                Camera any = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    if (any == null) any = c;
                }
                return any;
            }
        }

        public Rect pixelRect => new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
        public float aspect
        {
            get { if (m_aspect > 0f) return m_aspect; Rect p = pixelRect; return p.height > 0f ? p.width / p.height : 1f; }
            set => m_aspect = value;
        }

        float HalfHeight(float z) => orthographic ? orthographicSize : z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Rect p = pixelRect;
            float nx = (position.x - p.x) / p.width * 2f - 1f, ny = (position.y - p.y) / p.height * 2f - 1f;
            float h = HalfHeight(position.z);
            var local = new Vector3(nx * h * aspect, ny * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            Rect p = pixelRect;
            float h = HalfHeight(local.z);
            if (h == 0f) h = 1e-6f;
            float nx = local.x / (h * aspect), ny = local.y / h;
            return new Vector3(p.x + (nx + 1f) * 0.5f * p.width, p.y + (ny + 1f) * 0.5f * p.height, local.z);
        }
    }
}
