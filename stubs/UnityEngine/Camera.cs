// Stand-in for UnityEngine's Camera and Screen (headless, for the host): orthographic screen/world conversions on a 1280x720 screen.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        const float NearClipPlane = 0.3f;

        public float orthographicSize { get; set; } = 5f;

        public float aspect { get { return (float)Screen.width / Screen.height; } }

        // Screen pixels (z = distance in front of the camera) to world, through the camera's transform.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 local = new Vector3((position.x / Screen.width * 2f - 1f) * w, (position.y / Screen.height * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            float h = orthographicSize, w = h * aspect;
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3((local.x / w + 1f) * 0.5f * Screen.width, (local.y / h + 1f) * 0.5f * Screen.height, local.z);
        }

        // Orthographic: starts on the near plane and runs along the camera's forward.
        public Ray ScreenPointToRay(Vector3 position)
        {
            return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, NearClipPlane)), transform.rotation * Vector3.forward);
        }
    }

    public struct Resolution
    {
        public int width;
        public int height;
    }

    // 1280 x 720.
    public static class Screen
    {
        public static int width { get { return EngineHost.s_screenWidth; } }
        public static int height { get { return EngineHost.s_screenHeight; } }
        public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
    }
}
