/*
 * Listens to EasyMobile purchase results while the object is enabled and logs them. A Battle Chest
 * sets purchased to 1, while an Ability Chest fires the "confirmed" plyBlox event instead.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
using FSG.MeshAnimator;
using plyGame;
using plyBloxKit;
using plyCommon;
using EasyMobile;


public class storevalidate : MonoBehaviour
{
    
    public int purchased;

    public void BloxEvent(string ChiEvent) {

        plyBlox NewBlox = GetComponent<plyBlox>();
        NewBlox.RunEvent(ChiEvent);

    }
    

    // Subscribe to IAP events
    void OnEnable()
    {
        
        // Paired with OnDisable, so the handlers are registered only while the component is
        // active. They are not left on the static events after it is disabled or destroyed.
        InAppPurchasing.PurchaseCompleted += PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed += PurchaseFailedHandler;

        }

    // Unsubscribe when the game object is disabled
    void OnDisable()
    {
        InAppPurchasing.PurchaseCompleted -= PurchaseCompletedHandler;
        InAppPurchasing.PurchaseFailed -= PurchaseFailedHandler;
    }

    void PurchaseCompletedHandler(IAPProduct product)
    {

        switch (product.Name)
        {

            case "Battle Chest":
                Debug.Log("Product Confirmation: Product_Battle_Chest");
                
                purchased = 1;
                break;

            case "Ability Chest":
                Debug.Log("Product Confirmation: Product_Ability_Chest");
                BloxEvent("confirmed");
                break;


        }

    }

   
    /// <summary>
    /// Only logs the failure. No event fires and purchased does not change.
    /// </summary>
    void PurchaseFailedHandler(IAPProduct product)
    {
        Debug.Log("The purchase of product " + product.Name + " has failed.");
    }

}
