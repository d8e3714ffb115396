// Stand-in for the Unity engine's Camera: orthographic size and the conversions between world
// and screen points.
namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var cam in Object.FindObjectsOfType<Camera>())
                {
                    if (!cam.enabled) continue;
                    if (cam.CompareTag("MainCamera")) return cam;
                    if (first == null) first = cam;
                }
                // Unity gives null when no enabled camera has the MainCamera tag. This stub falls
                // back to the first enabled camera.
                return first;
            }
        }

        float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var c = transform.position;
            return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
        }
    }
}
