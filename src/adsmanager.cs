/*
 * Shows interstitial and rewarded ads through EasyMobile's Advertising API and reports each
 * outcome to the plyBlox graph on the same object as a named event. The check methods test
 * readiness, set adstatus (1 shown, 0 not ready, 9 no Unity Ads video), subscribe handlers, then
 * show the ad. The handlers raise "followup", "complete" or "skipped". The interstitial handler
 * removes itself after it fires, while the rewarded handlers stay subscribed until cleanrewarded
 * removes them.
 */
using UnityEngine;
using EasyMobile;

public class adsmanager : MonoBehaviour
{
    public bool regularloaded = false;
    public bool rewardedloaded = false;
    public int rewardtype;
    public int adstatus;

    public void BloxEvent(string ChiEvent)
    {
        plyBloxKit.plyBlox plyb = GetComponent<plyBloxKit.plyBlox>();
        plyb.RunEvent(ChiEvent);
    }


    public void checkregular()
    {
        regularloaded = Advertising.IsInterstitialAdReady();
        if (regularloaded)
        { 
            adstatus = 1;
            // Subscribed before showing so the completion is caught; each call adds one
            // subscription, which the handler removes when it fires.
            Advertising.InterstitialAdCompleted += InterstitialAdCompletedHandler;            
            Advertising.ShowInterstitialAd();
        }
        else
        {
            adstatus = 0;
        }

    }
	
	public void retryregular()
	{
		Advertising.LoadInterstitialAd ();
	}


    public void checkrewarded()
    {


        rewardedloaded = Advertising.IsRewardedAdReady();
        if (rewardedloaded)
        {
            Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
            Advertising.RewardedAdSkipped += RewardedAdSkippedHandler;
            adstatus = 1;
            Advertising.ShowRewardedAd();
        }
        else
        {
            adstatus = 0;
        }



    }


    void RewardedAdCompletedHandler(RewardedAdNetwork network, AdLocation location)
    {
        BloxEvent("complete");
    }

    void RewardedAdSkippedHandler(RewardedAdNetwork network, AdLocation location)
    {
        BloxEvent("skipped");
    }

    void InterstitialAdCompletedHandler(InterstitialAdNetwork network, AdLocation location)
    {
        // Removing itself keeps the next checkregular subscription from stacking on this one, so
        // "followup" fires once per ad.
        Advertising.InterstitialAdCompleted -= InterstitialAdCompletedHandler;
        BloxEvent("followup");
    }

    public void showad()
    {
        Advertising.ShowInterstitialAd();
    }

    public void rewarded()
    {
        Advertising.ShowRewardedAd();
    }



    public void tryunityad()
    {
        if(Advertising.IsRewardedAdReady(RewardedAdNetwork.UnityAds, AdLocation.Default))
        {
            Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
            Advertising.RewardedAdSkipped += RewardedAdSkippedHandler;
            adstatus = 1;
            Advertising.ShowRewardedAd(RewardedAdNetwork.UnityAds, AdLocation.Default);
        }
        else
        {
            // Requests a load when not ready, so a later call can find the ad ready.
            Advertising.LoadRewardedAd(RewardedAdNetwork.UnityAds, AdLocation.Default);
            adstatus = 0;
        }
    }

    public void checkunityad()
    {
        if(Advertising.IsRewardedAdReady(RewardedAdNetwork.UnityAds, AdLocation.Default))
        {
            Advertising.RewardedAdCompleted += RewardedAdCompletedHandler;
            Advertising.RewardedAdSkipped += RewardedAdSkippedHandler;
            adstatus = 1;
            Advertising.ShowRewardedAd(RewardedAdNetwork.UnityAds, AdLocation.Default);
        }
        else
        {
            // Unlike tryunityad, no load is requested; the graph is told there is no video and
            // adstatus becomes 9.
            BloxEvent("novideoad");
            adstatus = 9;
        }
    }

    /// <summary>
    /// checkrewarded, tryunityad and checkunityad each add both rewarded handlers; every add is a
    /// separate subscription and each removal here takes out one copy.
    /// </summary>
    public void cleanrewarded()
    {
        Advertising.RewardedAdCompleted -= RewardedAdCompletedHandler;
        Advertising.RewardedAdSkipped -= RewardedAdSkippedHandler;
    }
}
