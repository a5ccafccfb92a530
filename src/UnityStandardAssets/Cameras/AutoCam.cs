using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// The rig takes its target's position and turn; the pivot (child 0) and the camera under it
    /// give the view's offset.
    /// </summary>
    public class AutoCam : PivotBasedCameraRig
    {
        /// <summary>
        /// When true the rig closes on the target smoothly, at m_MoveSpeed and m_TurnSpeed;
        /// otherwise it sits on the target at once.
        /// </summary>
        public bool bAnimateMovement = true;
        public float m_MoveSpeed = 3f;
        public float m_TurnSpeed = 1f;

        protected override void FollowTarget(float deltaTime)
        {
            if (!bAnimateMovement)
            {
                transform.position = m_Target.position;
                transform.rotation = m_Target.rotation;
                return;
            }
            transform.position = Vector3.Lerp(transform.position, m_Target.position, deltaTime * m_MoveSpeed);
            transform.rotation = Quaternion.Slerp(transform.rotation, m_Target.rotation, deltaTime * m_TurnSpeed);
        }
    }
}
