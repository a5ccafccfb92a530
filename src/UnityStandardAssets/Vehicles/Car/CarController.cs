using UnityEngine;

namespace UnityStandardAssets.Vehicles.Car
{
    /// <summary>
    /// The player's car. Drives its four WheelColliders from MyCarInput (accel: gas minus brake,
    /// side: right minus left). The colliders are its children in the order of m_WheelMeshes:
    /// front right, front left, rear right, rear left. The Rigidbody stays kinematic until
    /// enablePhysics.
    /// </summary>
    public class CarController : MonoBehaviour
    {
        public GameObject[] m_WheelMeshes = new GameObject[4];
        public GameObject wheel_front_right;
        public GameObject wheel_front_left;
        public GameObject wheel_rear_right;
        public GameObject wheel_rear_left;

        public float m_MaximumSteerAngle = 25f;
        public float m_FullTorqueOverAllWheels = 2500f;
        public float m_ReverseTorque = 500f;
        public float m_BrakeTorque = 20000f;
        /// <summary>
        /// How far a hydraulics button pushes a wheel down, lifting that corner of the body.
        /// </summary>
        public float m_HydraLift = 0.3f;

        public bool bInWater;

        private WheelCollider[] m_WheelColliders;
        private bool[] m_HydraUp = new bool[4];
        private Rigidbody m_Rigidbody;
        private Vector3 m_LastPosition;

        /// <summary>
        /// Speed in km/h, whatever the direction.
        /// </summary>
        public float CurrentSpeed { get { return m_Rigidbody.velocity.magnitude * 3.6f; } }

        private void Awake()
        {
            m_WheelColliders = GetComponentsInChildren<WheelCollider>();
            m_Rigidbody = GetComponent<Rigidbody>();
            m_Rigidbody.isKinematic = true;
        }

        /// <summary>
        /// Called once the car stands at its spawn point. The distance driven counts from here.
        /// </summary>
        public void enablePhysics()
        {
            m_Rigidbody.isKinematic = false;
            m_LastPosition = transform.position;
        }

        public bool isWheelMesh(GameObject g)
        {
            for (int i = 0; i < m_WheelMeshes.Length; i++)
            {
                if (m_WheelMeshes[i] != null && m_WheelMeshes[i] == g)
                    return true;
            }
            return false;
        }

        private void FixedUpdate()
        {
            bInWater = transform.position.y < WaterManager.getWaterLevel();

            if (!m_Rigidbody.isKinematic)
            {
                Move(MyCarInput.Singleton.side.cur, MyCarInput.Singleton.accel.cur);

                float d = Vector3.Distance(transform.position, m_LastPosition);
                m_LastPosition = transform.position;
                if (d > 0f)
                    Settings.addTraveledStat(d);
            }

            for (int i = 0; i < 4; i++)
            {
                if (m_WheelMeshes[i] == null)
                    continue;
                Vector3 pos;
                Quaternion quat;
                m_WheelColliders[i].GetWorldPose(out pos, out quat);
                m_WheelMeshes[i].transform.position = pos;
                m_WheelMeshes[i].transform.rotation = quat;
            }
        }

        /// <summary>
        /// Only the front wheels steer; all four drive. A negative accel brakes while the car
        /// still rolls forward, and reverses once it stands or rolls back.
        /// </summary>
        private void Move(float steering, float accel)
        {
            m_WheelColliders[0].steerAngle = m_WheelColliders[1].steerAngle = steering * m_MaximumSteerAngle;

            bool bForward = Vector3.Dot(m_Rigidbody.velocity, transform.forward) > 0.1f;
            float torque = 0f, brake = 0f;
            if (accel > 0f)
                torque = accel * m_FullTorqueOverAllWheels / 4f;
            else if (bForward)
                brake = -accel * m_BrakeTorque;
            else
                torque = accel * m_ReverseTorque / 4f;

            for (int i = 0; i < 4; i++)
            {
                m_WheelColliders[i].motorTorque = torque;
                m_WheelColliders[i].brakeTorque = brake;
            }
        }

        private void toggleHydra(int i)
        {
            m_HydraUp[i] = !m_HydraUp[i];
            m_WheelColliders[i].center += Vector3.down * (m_HydraUp[i] ? m_HydraLift : -m_HydraLift);
        }

        public void onClickedHydra_Front_Right()
        {
            toggleHydra(0);
        }

        public void onClickedHydra_Front_Left()
        {
            toggleHydra(1);
        }

        public void onClickedHydra_Back_Right()
        {
            toggleHydra(2);
        }

        public void onClickedHydra_Back_Left()
        {
            toggleHydra(3);
        }

        /// <summary>
        /// Lifts all four corners, or lowers them all once all are up.
        /// </summary>
        public void onClickedHydra_All()
        {
            bool bAllUp = m_HydraUp[0] && m_HydraUp[1] && m_HydraUp[2] && m_HydraUp[3];
            for (int i = 0; i < 4; i++)
            {
                if (m_HydraUp[i] == bAllUp)
                    toggleHydra(i);
            }
        }
    }
}
