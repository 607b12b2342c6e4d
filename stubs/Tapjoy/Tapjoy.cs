// Stand-in for the Tapjoy Unity SDK (TapjoyUnity.Tapjoy, TapjoyUnity.TapjoyRuntimeCallbacks): analytics that record the calls in the log and send and show nothing.
using UnityEngine;

namespace TapjoyUnity
{
	/// <summary>
	/// The analytics calls. There is no Tapjoy service here, so the SDK never connects; each call
	/// is only written to the log.
	/// </summary>
	public static class Tapjoy
	{
		public static bool IsConnected
		{
			get { return false; }
		}

		public static void SetUserID(string userId)
		{
			_Record("SetUserID", userId);
		}

		public static void SetUserLevel(int userLevel)
		{
			_Record("SetUserLevel", userLevel.ToString());
		}

		public static void SetUserCohortVariable(int variableIndex, string value)
		{
			_Record("SetUserCohortVariable", variableIndex + "=" + value);
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2,
			string value1name, long value1, string value2name, long value2, string value3name, long value3)
		{
			_Record("TrackEvent", string.Join(",", new string[] {
				category, name, parameter1, parameter2,
				value1name, value1.ToString(), value2name, value2.ToString(), value3name, value3.ToString() }));
		}

		public static void TrackPurchaseInGooglePlayStore(string skuDetails, string purchaseData, string dataSignature)
		{
			_Record("TrackPurchaseInGooglePlayStore", skuDetails);
		}

		private static void _Record(string call, string arguments)
		{
			Debug.Log("Tapjoy." + call + "(" + arguments + ")");
		}
	}

	/// <summary>
	/// The game's answers to the SDK's run-time questions; the game derives its own.
	/// </summary>
	public abstract class TapjoyRuntimeCallbacks
	{
		/// <summary>The user id handed to the Fyber ad network.</summary>
		public abstract string GetFyberUserId();
	}
}
