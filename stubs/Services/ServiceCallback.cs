// Stand-in helper (headless, for the host): a plug-in on a phone answers some calls after the call has
// returned, on a later frame. This one-shot scene object runs such an answer on the next frame's Update.
using System;

namespace UnityEngine
{
    internal class ServiceCallback : MonoBehaviour
    {
        private Action answer;

        internal static void NextFrame(Action answer)
        {
            GameObject go = new GameObject("ServiceCallback");
            go.AddComponent<ServiceCallback>().answer = answer;
        }

        void Update()
        {
            Destroy(gameObject);
            answer();
        }
    }
}
