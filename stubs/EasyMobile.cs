// Stand-in for EasyMobile's device and shop services: no ad network, store or notification
// service is here. An ad is ready once it was loaded, and showing it raises its Completed event at
// once; the store answers unpaid (PurchaseFailed, no product data) unless a test's own call sets
// a paid answer or product data; local notifications are kept pending. The product catalogue is
// the game's own settings file, Resources/EasyMobileProducts.txt.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace EasyMobile
{
	public enum RewardedAdNetwork { None, UnityAds, AdMob }

	public enum InterstitialAdNetwork { None, UnityAds, AdMob }

	public class AdLocation
	{
		public static readonly AdLocation Default = new AdLocation("Default");
		readonly string locationName;

		AdLocation(string name) { locationName = name; }

		public override string ToString() { return locationName; }
	}

	public static class Advertising
	{
		public static event Action<InterstitialAdNetwork, AdLocation> InterstitialAdCompleted;
		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdCompleted;
		public static event Action<RewardedAdNetwork, AdLocation> RewardedAdSkipped;

		/// <summary>Whether the player skips the rewarded ads shown to them (the device's user).</summary>
		public static bool userSkipsRewardedAds;

		static bool interstitialLoaded;
		static readonly HashSet<RewardedAdNetwork> rewardedLoaded = new HashSet<RewardedAdNetwork>();
		const RewardedAdNetwork DefaultRewardedNetwork = RewardedAdNetwork.UnityAds;

		public static bool IsInterstitialAdReady() { return interstitialLoaded; }

		public static void LoadInterstitialAd()
		{
			interstitialLoaded = true;
			Debug.Log("[ads] interstitial ad loaded");
		}

		public static void ShowInterstitialAd()
		{
			if (!interstitialLoaded) { Debug.Log("[ads] no interstitial ad ready"); return; }
			interstitialLoaded = false;
			Debug.Log("[ads] interstitial ad shown");
			if (InterstitialAdCompleted != null) InterstitialAdCompleted(InterstitialAdNetwork.UnityAds, AdLocation.Default);
		}

		public static bool IsRewardedAdReady() { return IsRewardedAdReady(DefaultRewardedNetwork, AdLocation.Default); }
		public static bool IsRewardedAdReady(RewardedAdNetwork network, AdLocation location) { return rewardedLoaded.Contains(network); }

		public static void LoadRewardedAd(RewardedAdNetwork network, AdLocation location)
		{
			rewardedLoaded.Add(network);
			Debug.Log("[ads] rewarded ad loaded (" + network + ")");
		}

		public static void ShowRewardedAd() { ShowRewardedAd(DefaultRewardedNetwork, AdLocation.Default); }

		public static void ShowRewardedAd(RewardedAdNetwork network, AdLocation location)
		{
			if (!rewardedLoaded.Remove(network)) { Debug.Log("[ads] no rewarded ad ready (" + network + ")"); return; }
			Debug.Log("[ads] rewarded ad shown (" + network + ")" + (userSkipsRewardedAds ? ", skipped" : ""));
			Action<RewardedAdNetwork, AdLocation> handlers = userSkipsRewardedAds ? RewardedAdSkipped : RewardedAdCompleted;
			if (handlers != null) handlers(network, location);
		}
	}

	public class IAPProduct
	{
		public string Name;
		public string Id;
	}

	public class ProductMetadata
	{
		public string localizedPriceString;
		public string localizedTitle;
	}

	public static class InAppPurchasing
	{
		public static event Action<IAPProduct> PurchaseCompleted;
		public static event Action<IAPProduct> PurchaseFailed;

		static bool paidAnswer;
		static readonly Dictionary<string, ProductMetadata> productData = new Dictionary<string, ProductMetadata>();

		/// <summary>For a test's own call only: whether the store answers paid from now on.</summary>
		public static void SetTestAnswer(bool paid) { paidAnswer = paid; }

		/// <summary>For a test's own call only: the store's data of a product (null takes it away).</summary>
		public static void SetTestProductData(string productName, ProductMetadata data)
		{
			if (data == null) productData.Remove(productName);
			else productData[productName] = data;
		}

		public static void Purchase(string productName)
		{
			IAPProduct product = Array.Find(EM_Settings.InAppPurchasing.Products, p => p.Name == productName) ?? new IAPProduct { Name = productName };
			Debug.Log("[store] purchase of " + productName + ": " + (paidAnswer ? "paid" : "unpaid"));
			Action<IAPProduct> handlers = paidAnswer ? PurchaseCompleted : PurchaseFailed;
			if (handlers != null) handlers(product);
		}

		/// <summary>Null: there is no store data here, unless a test set it.</summary>
		public static ProductMetadata GetProductLocalizedData(string productName)
		{
			return productData.TryGetValue(productName, out ProductMetadata data) ? data : null;
		}
	}

	public static class EM_Settings
	{
		public static class InAppPurchasing
		{
			static IAPProduct[] products;

			/// <summary>The game's product catalogue: one "Name|id" a line.</summary>
			public static IAPProduct[] Products
			{
				get
				{
					if (products == null)
					{
						List<IAPProduct> list = new List<IAPProduct>();
						foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "Resources", "EasyMobileProducts.txt")))
						{
							string[] parts = line.Split('|');
							if (parts.Length == 2) list.Add(new IAPProduct { Name = parts[0].Trim(), Id = parts[1].Trim() });
						}
						products = list.ToArray();
					}
					return products;
				}
			}
		}
	}

	public class NotificationContent
	{
		public string title;
		public string subtitle;
		public string body;
		public string categoryId;
		public string smallIcon;
		public string largeIcon;
	}

	public class NotificationRequest
	{
		public string id;
		public NotificationContent content;
	}

	public static class Notifications
	{
		static bool initialized;
		static int lastId;
		static readonly List<NotificationRequest> pending = new List<NotificationRequest>();

		public static void Init()
		{
			initialized = true;
			Debug.Log("[notifications] initialised");
		}

		public static bool IsInitialized() { return initialized; }

		/// <summary>Keeps the notification pending and gives its id.</summary>
		public static string ScheduleLocalNotification(TimeSpan delay, NotificationContent content)
		{
			NotificationRequest request = new NotificationRequest { id = (++lastId).ToString(), content = content };
			pending.Add(request);
			Debug.Log("[notifications] " + request.id + " scheduled in " + delay + ": " + content.body);
			return request.id;
		}

		public static void GetPendingLocalNotifications(Action<NotificationRequest[]> callback) { callback(pending.ToArray()); }

		public static void CancelPendingLocalNotification(string id)
		{
			if (pending.RemoveAll(r => r.id == id) > 0) Debug.Log("[notifications] " + id + " cancelled");
		}
	}
}
