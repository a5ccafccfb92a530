// Stand-in for the Unity engine: Random, backed by System.Random.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random rng = new System.Random();

		// Upper bound exclusive; min returned when max equals min.
		public static int Range(int min, int max)
		{
			if (min < max) return rng.Next(min, max);
			return min == max ? min : rng.Next(max + 1, min + 1);
		}
		// Both bounds inclusive. RandomRange: the old names, which src still calls.
		public static float Range(float min, float max) { return min + (max - min) * value; }
		public static int RandomRange(int min, int max) { return Range(min, max); }

		public static float value { get { return (float)(rng.Next(0, 0x1000001) / (double)0x1000000); } }
		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f), t = Range(0f, 2f * Mathf.PI), r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(t), r * Mathf.Sin(t), z);
			}
		}
	}
}
