// Stand-in for Unity Ads (no ad network here): every placement is ready and a shown ad reports NextResult (Finished unless a test sets it) at once, with a log line.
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
		// The result the next shown ads report; a test sets Skipped or Failed.
		public static ShowResult NextResult = ShowResult.Finished;

		public static bool IsReady (string placementId) { return true; }

		public static void Show (string placementId, ShowOptions showOptions)
		{
			ShowResult result = NextResult;
			EngineHost.Emit("[ads] video " + placementId + " " + result);
			if (showOptions != null && showOptions.resultCallback != null) showOptions.resultCallback(result);
		}
	}
}
