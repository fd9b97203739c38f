// Stand-in for Unity's Standard Assets: LookatTarget (faces a target) and FollowTarget (follows one at an offset).
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class LookatTarget : MonoBehaviour
    {
        Transform target;

        public void SetTarget(Transform newTransform)
        {
            target = newTransform;
        }

        void LateUpdate()
        {
            if (target)
                transform.LookAt(target);
        }
    }
}

namespace UnityStandardAssets.Utility
{
    public class FollowTarget : MonoBehaviour
    {
        public Transform target;
        public Vector3 offset = new Vector3(0f, 7.5f, 0f);

        void LateUpdate()
        {
            if (target)
                transform.position = target.position + offset;
        }
    }
}
