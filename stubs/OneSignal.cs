// Stand-in for the OneSignal push SDK: there is no push service here. SendTags keeps the tags and
// prints them; the permission state tells: never prompted, not determined, not subscribed, no user
// id or push token.
using System.Collections.Generic;
using UnityEngine;

public static class OneSignal
{
	public static readonly Dictionary<string, string> sentTags = new Dictionary<string, string>();

	public static void SendTags(Dictionary<string, string> tags)
	{
		foreach (KeyValuePair<string, string> tag in tags) sentTags[tag.Key] = tag.Value;
		Debug.Log("[OneSignal] tags sent: " + string.Join(", ", tags));
	}

	public static OSPermissionSubscriptionState GetPermissionSubscriptionState() { return new OSPermissionSubscriptionState(); }
}

public enum OSNotificationPermission { NotDetermined, Denied, Authorized }

public class OSPermissionState
{
	public bool hasPrompted;
	public OSNotificationPermission status = OSNotificationPermission.NotDetermined;
}

public class OSSubscriptionState
{
	public bool subscribed;
	public bool userSubscriptionSetting = true;
	public string userId;
	public string pushToken;
}

public class OSPermissionSubscriptionState
{
	public OSPermissionState permissionStatus = new OSPermissionState();
	public OSSubscriptionState subscriptionStatus = new OSSubscriptionState();
}
