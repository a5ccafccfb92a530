// Stand-in for the Unity engine: Profiler, reporting this process's real memory figures.
using System;
using System.Diagnostics;

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		// Allocated: memory the process has in use (its working set).
		public static long GetTotalAllocatedMemory() { return Environment.WorkingSet; }
		// Reserved: address space the process has reserved (its virtual memory size).
		public static long GetTotalReservedMemory() { using (var p = Process.GetCurrentProcess()) return p.VirtualMemorySize64; }
		// Mono used: bytes in live managed objects (GC.GetTotalMemory).
		public static long GetMonoUsedSize() { return GC.GetTotalMemory(false); }
	}
}
