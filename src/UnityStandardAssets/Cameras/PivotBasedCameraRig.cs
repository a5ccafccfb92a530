/*
 * Abstract base for camera rigs that finds a child camera and treats that camera's parent
 * transform as the pivot.
 */
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public abstract class PivotBasedCameraRig : AbstractTargetFollower
    {
        protected PivotBasedCameraRig()
        {
        }

        protected virtual void Awake()
        {
            // Needs a Camera on this object or a descendant; with none, reading transform throws.
            m_Cam = GetComponentInChildren<Camera>().transform;
            m_Pivot = m_Cam.parent;
        }

        protected Transform m_Cam;
        protected Transform m_Pivot;
        protected Vector3 m_LastTargetPosition;
    }
}
