/*
 * Samples Unity profiler memory figures every frame and exposes them in megabytes through
 * read-only properties.
 */
using UnityEngine;
using UnityEngine.Profiling;

namespace Tayx.Graphy.Ram
{
    public class RamMonitor : MonoBehaviour
    {
        private float m_allocatedRam;
        
        private float m_reservedRam;
        
        private float m_monoRam;
        
        public float AllocatedRam { get { return m_allocatedRam; } }
        public float ReservedRam { get { return m_reservedRam; } }
        public float MonoRam { get { return m_monoRam; } }

        /// <summary> Update the RAM counter. </summary>
        private void Update()
        {
            // Dividing bytes by 1048576 (1024×1024) gives megabytes; for example, 52428800 bytes
            // reads as 50.
            m_allocatedRam = ( float ) Profiler.GetTotalAllocatedMemory () / 1048576f;

            m_reservedRam = ( float ) Profiler.GetTotalReservedMemory () / 1048576f;

            m_monoRam = ( float ) Profiler.GetMonoUsedSize () / 1048576f;
        }
    }
}
