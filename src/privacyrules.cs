/*
 * Collects the OneSignal push permission and subscription state into a readable debug string and
 * initializes EasyMobile local notifications on request. debugchain is only ever appended to, so
 * it grows across calls.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;
using plyBloxKit;
using UnityEngine.Advertisements;
using DarkTonic.MasterAudio;
using DG.Tweening;
using FSG.MeshAnimator;
using plyGame;
using plyRPG;
using plyCommon;
using plyPool;
using MyBox;
using Easy.Events.Goodies;
using Easy.Events;
using EasyMobile;

public class privacyrules : MonoBehaviour
{
	public String debugchain;

	public String strpermissions;

	public void prepareonesignal()
	{
	}

	public void preparefullnotify()
	{
	}

	public void onesignalpermissions()
	{
		// A marker is appended before the query so each report can be told apart in the
		// accumulated string.
		debugchain = debugchain +" >>> OneSignal.GetPermissionSubscriptionState() >>>   ";

		var state = OneSignal.GetPermissionSubscriptionState();

		// Fields appear in order: prompted, permission status, subscribed, user setting, user id,
		// push token, each separated by " | ".
		debugchain = debugchain+" "+state.permissionStatus.hasPrompted+" | "+state.permissionStatus.status+" | "+
			state.subscriptionStatus.subscribed+" | "+state.subscriptionStatus.userSubscriptionSetting+" | "+
			state.subscriptionStatus.userId+" | "+state.subscriptionStatus.pushToken;
	}


	public void getlocalnotifications()
	{
		// Sets up EasyMobile's notifications module before any local notification is used.
		EasyMobile.Notifications.Init();
	}
}
