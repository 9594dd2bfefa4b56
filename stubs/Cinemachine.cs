// Stand-in for Cinemachine (Unity.Cinemachine): cameras with a priority and a lens, and the brain
// that gives the main camera the pose and field of view of the live one.
using System.Linq;
using UnityEngine;

namespace Unity.Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }

    public class CinemachineCamera : MonoBehaviour
    {
        public int Priority;
        public LensSettings Lens = new() { FieldOfView = 60 };
    }

    public class CinemachineBrain : MonoBehaviour
    {
        public CinemachineCamera ActiveVirtualCamera =>
            PlayerLoop.All<CinemachineCamera>().Where(c => c.enabled).OrderByDescending(c => c.Priority).FirstOrDefault();

        private void LateUpdate()
        {
            var live = ActiveVirtualCamera;
            if (live == null) return;
            transform.position = live.transform.position;
            transform.rotation = live.transform.rotation;
            GetComponent<Camera>().fieldOfView = live.Lens.FieldOfView;
        }
    }
}
