using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    /// <summary>
    /// Follows m_Target in FixedUpdate or in LateUpdate, as m_UpdateType says. With no target set,
    /// it takes the player's car once the level has one.
    /// </summary>
    public abstract class AbstractTargetFollower : MonoBehaviour
    {
        public enum UpdateType
        {
            FixedUpdate,
            LateUpdate
        }

        public Transform m_Target;
        public UpdateType m_UpdateType;

        protected virtual void FixedUpdate()
        {
            if (m_UpdateType == UpdateType.FixedUpdate)
                followIfTarget(Time.deltaTime);
        }

        protected virtual void LateUpdate()
        {
            if (m_UpdateType == UpdateType.LateUpdate)
                followIfTarget(Time.deltaTime);
        }

        private void followIfTarget(float deltaTime)
        {
            if (m_Target == null && PlayerCarRef.cb != null)
                m_Target = PlayerCarRef.cb.transform;
            if (m_Target != null)
                FollowTarget(deltaTime);
        }

        protected abstract void FollowTarget(float deltaTime);
    }
}
