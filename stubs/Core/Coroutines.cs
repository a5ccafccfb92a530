// Stand-in for the Unity engine: coroutines and what they can yield.
namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal System.Collections.IEnumerator routine;
		internal object wait;
		internal int frame;
		internal bool done;
	}
}
