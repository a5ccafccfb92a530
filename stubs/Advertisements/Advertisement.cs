// Stand-in for the Unity engine's ads service (UnityEngine.Advertisements): no ad to show here.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static ShowResult result = ShowResult.Failed;

		public static bool isInitialized { get; private set; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }

		/// <summary>
		/// Answers at once with the result held: Failed unless a test set another.
		/// </summary>
		public static void Show(string placementId, ShowOptions options)
		{
			if (options != null && options.resultCallback != null)
				options.resultCallback(result);
		}

		internal static void SetResultForTest(ShowResult r) { result = r; }
	}
}
