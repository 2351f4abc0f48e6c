// Jobs 26 to 29: store, ads, local notifications, push state and tags, through the EasyMobile
// and OneSignal stand-ins; the paid answers and product data are the tests' own calls.
using System.Linq;
using EasyMobile;
using Xunit;

namespace Tests
{
	public class ServicesTests
	{
		static readonly string[] Products = { "Battle Chest", "Ability Chest", "Battle Shield", "Better Luck", "Resources Boost", "Experience Boost", "Resources Pack" };

		[Fact]
		public void StoreAnswersUnpaid()
		{
			string o = Scene.RunExample("services.txt");
			foreach (string product in Products)
				Assert.Contains("[store] purchase of " + product + ": unpaid\n", o);
			Assert.Contains("The purchase of product Battle Chest has failed.\n[blox] Store: failed\n> send Store untrackpurchase", o);
			Assert.Contains("> send Store buyitem 8\n> send Store untrackpurchase", o);
			Assert.Equal(7, System.Text.RegularExpressions.Regex.Matches(o, "Store: storeoffline").Count);
			Assert.Contains("[store] purchase of Ability Chest: unpaid\n[blox] Store: failed\n> print Validate storevalidate.purchased\nValidate storevalidate.purchased = 0", o);
		}

		[Fact]
		public void PaidAnswersConfirmEachProduct()
		{
			InAppPurchasing.SetTestAnswer(true);
			try
			{
				string script = "make S storetasks plyBlox\nmake V storevalidate plyBlox\n";
				for (int i = 1; i <= 7; i++) script += $"send S buyitem {i}\nsend S untrackpurchase\nprint S storetasks.purchased\nprint V storevalidate.purchased\n";
				string o = Scene.Run(script);
				for (int i = 1; i <= 7; i++) Assert.Contains($"> send S buyitem {i}\n[store] purchase of {Products[i - 1]}: paid\n", o);
				Assert.Equal(7, System.Text.RegularExpressions.Regex.Matches(o, "S: confirmed").Count);
				Assert.Equal(Enumerable.Range(1, 7).Select(i => "S storetasks.purchased = " + i), o.Split('\n').Where(l => l.StartsWith("S storetasks.purchased")));
				Assert.Contains("Product Confirmation: Product_Battle_Chest\n[blox] S: confirmed", o);
				Assert.Contains("Product Confirmation: Product_Ability_Chest\n[blox] V: confirmed\n[blox] S: confirmed", o);
				Assert.Single(System.Text.RegularExpressions.Regex.Matches(o, "V: confirmed"));
				Assert.All(o.Split('\n').Where(l => l.StartsWith("V storevalidate.purchased")), l => Assert.Equal("V storevalidate.purchased = 1", l));
			}
			finally { InAppPurchasing.SetTestAnswer(false); }
		}

		[Fact]
		public void StoreDataFillsPricesAndNames()
		{
			foreach (string product in Products)
				InAppPurchasing.SetTestProductData(product, new ProductMetadata { localizedPriceString = "$" + product.Length, localizedTitle = product.ToUpper() });
			try
			{
				string o = Scene.Run("make S storetasks plyBlox\nsend S PrintProductsMetadata\nprint S storetasks.price_battle_shield storetasks.name_resources_pack storetasks.price_experience_boost");
				Assert.Equal(7, System.Text.RegularExpressions.Regex.Matches(o, "S: updatestore").Count);
				Assert.Contains("price_battle_shield = \"$13\"\nS storetasks.name_resources_pack = \"RESOURCES PACK\"\nS storetasks.price_experience_boost = \"$16\"", o);
			}
			finally { foreach (string product in Products) InAppPurchasing.SetTestProductData(product, null); }
		}

		[Fact]
		public void AdsLoadShowSkipAndCleanUp()
		{
			string o = Scene.RunExample("services.txt");
			Assert.Contains("adsmanager.adstatus = 0\nAds adsmanager.regularloaded = false\n> send Ads retryregular\n[ads] interstitial ad loaded\n> send Ads checkregular\n[ads] interstitial ad shown\n[blox] Ads: followup\n> print Ads adsmanager.adstatus adsmanager.regularloaded\nAds adsmanager.adstatus = 1", o);
			Assert.Contains("> send Ads tryunityad\n[ads] rewarded ad loaded (UnityAds)\n> print Ads adsmanager.adstatus\nAds adsmanager.adstatus = 0\n> send Ads tryunityad\n[ads] rewarded ad shown (UnityAds)\n[blox] Ads: complete", o);
			Assert.Contains("[blox] Ads: novideoad\n> print Ads adsmanager.adstatus\nAds adsmanager.adstatus = 9", o);
			o = Scene.Run("set static Advertising.userSkipsRewardedAds true\nmake A adsmanager plyBlox\nsend A tryunityad\nsend A checkrewarded\nsend A cleanrewarded\nset static Advertising.userSkipsRewardedAds false\nsend A tryunityad\nsend A rewarded");
			Assert.Contains("> send A checkrewarded\n[ads] rewarded ad shown (UnityAds), skipped\n[blox] A: skipped\n", o);
			Assert.EndsWith("> send A rewarded\n[ads] rewarded ad shown (UnityAds)\n", o);
		}

		[Fact]
		public void RemindersCancelledByTheirFilters()
		{
			string o = Scene.Run("make N resourcesnotify\nsend N collectResources\nsend N collectResources\nsend N winoftheday\nsend N GetPendingLocalNotificationsWin");
			NotificationRequest[] pending = null;
			Notifications.GetPendingLocalNotifications(p => pending = p);
			Assert.DoesNotContain(pending, r => r.content.body == "First Win of the Day available");
			Assert.True(pending.Count(r => r.content.body == "Collect the resources to generate more!") >= 2);
			Assert.Contains("scheduled in 20:03:00: First Win of the Day available\n> send N GetPendingLocalNotificationsWin\n[notifications]", o);
			o = Scene.RunExample("services.txt");
			Assert.Contains("debugtasks.isInitialized = true", o);
			Notifications.GetPendingLocalNotifications(p => pending = p);
			Assert.DoesNotContain(pending, r => r.content.body == "Collect the resources to generate more!");
		}

		[Fact]
		public void PushStateGrowsAndTagsAreSent()
		{
			string o = Scene.RunExample("services.txt");
			string state = " >>> OneSignal.GetPermissionSubscriptionState() >>>    False | NotDetermined | False | True |  | ";
			Assert.Contains("privacyrules.debugchain = \"" + state + state + "\"", o);
			Assert.Equal("Ranger", OneSignal.sentTags["profile"]);
			Assert.Equal("4242", OneSignal.sentTags["account"]);
			Assert.Equal("12", OneSignal.sentTags["playerlevel"]);
		}
	}
}
