/*
 * Connects the in-app store to the plyBlox graph. PrintProductsMetadata copies localized prices
 * and titles into public fields keyed by product id, and fires an event for each product. buyitem
 * maps an item number to a product name, subscribes to purchase results and starts the purchase.
 * The completed handler writes that same number into purchased before firing "confirmed", so the
 * graph can read which item was bought.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
using FSG.MeshAnimator;
using plyGame;
using plyBloxKit;
using plyCommon;
using EasyMobile;
using System.Collections.Generic;

public class storetasks : MonoBehaviour {

    public string price_ability_chest;
    public string price_battle_chest;
    public string price_battle_shield;
    public string price_better_luck;
    public string price_experience_boost;
    public string price_resources_boost;
    public string price_resources_pack;

    public string name_ability_chest;
    public string name_battle_chest;
    public string name_battle_shield;
    public string name_better_luck;
    public string name_experience_boost;
    public string name_resources_boost;
    public string name_resources_pack;
    public string debugchain;

    public int idaccount;
    string perproduct;
    static Dictionary<string,int> iu;
    static Dictionary<string,int> iv;
    public int purchased;
	
    
    /// <summary>
    /// C# events keep one entry per subscription. Each extra call therefore makes every purchase
    /// result run the handlers once more, until untrackpurchase is called the same number of times.
    /// </summary>
    public void trackpurchase()
    {
        InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;
    }

    public void untrackpurchase()
    {
        InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
    }

    /// <summary>
    /// Needs a plyBlox component on the same GameObject, otherwise RunEvent is called on null.
    /// </summary>
    public void BloxEvent(string ChiEvent) {

        plyBlox NewBlox = GetComponent<plyBlox>();
        NewBlox.RunEvent(ChiEvent);

    }


    void PrintProductsMetadata()
    {
        // Obtain all IAP Products from the EM settings
        IAPProduct[] IAPList = EM_Settings.InAppPurchasing.Products;

        // Iterate the list to access each product's localized metadata
        foreach (IAPProduct iap in IAPList)
        {
            // Metadata is looked up by product name, but the switch below matches on product id,
            // so both must be set for each product in the settings.
            ProductMetadata meta = InAppPurchasing.GetProductLocalizedData(iap.Name);
            if (meta != null)
            {

                switch (iap.Id)
                {

                    case "ability_chest_01": price_ability_chest = meta.localizedPriceString; name_ability_chest = meta.localizedTitle; break;
                    case "battle_chest_01": price_battle_chest = meta.localizedPriceString; name_battle_chest = meta.localizedTitle; break;
                    case "battle_shield_01": price_battle_shield = meta.localizedPriceString; name_battle_shield = meta.localizedTitle; break;
                    case "better_luck_01": price_better_luck = meta.localizedPriceString; name_better_luck = meta.localizedTitle; break;
                    case "experience_boost_01": price_experience_boost = meta.localizedPriceString; name_experience_boost = meta.localizedTitle; break;
                    case "resources_boost_01": price_resources_boost = meta.localizedPriceString; name_resources_boost = meta.localizedTitle; break;
                    case "resources_pack_01": price_resources_pack = meta.localizedPriceString; name_resources_pack = meta.localizedTitle; break;

                }

                // "updatestore" fires once for each product that has metadata, and "storeoffline"
                // once for each product without it. A partly loaded list can raise both.
                BloxEvent("updatestore");

            } else {

                BloxEvent("storeoffline");

            }

        }


    }

    public void buyitem(int item)
    {

        // Subscribes before buying so that the result of this purchase reaches the handlers.
        trackpurchase();

        // Item numbers are 1 Battle Chest, 2 Ability Chest, 3 Battle Shield, 4 Better Luck, 5
        // Resources Boost, 6 Experience Boost and 7 Resources Pack. Any other number starts no
        // purchase but still subscribes.
        if (item == 1)
        {

            InAppPurchasing.Purchase("Battle Chest");

        } else
            if (item == 2)
        {

            InAppPurchasing.Purchase("Ability Chest");
        } else
            if (item == 3)
        {

            InAppPurchasing.Purchase("Battle Shield");
        }
        else
            if (item == 4)
        {

            InAppPurchasing.Purchase("Better Luck");
        }
        else
            if (item == 5)
        {

            InAppPurchasing.Purchase("Resources Boost");
        }

        else
            if (item == 6)
        {

            InAppPurchasing.Purchase("Experience Boost");
        }

        else
            if (item == 7)
        {

            InAppPurchasing.Purchase("Resources Pack");

        }


    }

    void PurchaseCompletedHandler(IAPProduct product)
    {

        // Uses the same numbering as buyitem, so purchased equals the item that was requested.
        // Unknown names leave purchased unchanged and fire nothing.
        switch (product.Name)
        {

            case "Battle Chest":

                purchased = 1;
                BloxEvent("confirmed");
                break;

            case "Ability Chest":

                purchased = 2;
                BloxEvent("confirmed");
                break;

            case "Battle Shield":

                purchased = 3;
                BloxEvent("confirmed");
                break;

            case "Better Luck":

                purchased = 4;
                BloxEvent("confirmed");
                break;

            case "Resources Boost":

                purchased = 5;
                BloxEvent("confirmed");
                break;

            case "Experience Boost":

                purchased = 6;
                BloxEvent("confirmed");
                break;

            case "Resources Pack":

                purchased = 7;
                BloxEvent("confirmed");
                break;


        }

    }


    void PurchaseFailedHandler(IAPProduct product)
    {

        // The failed product is not recorded, so the graph only learns that some purchase failed.
        BloxEvent("failed");

    }
    

}
