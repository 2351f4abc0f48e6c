/*
 * Records whether EasyMobile notifications report being initialized.
 */
using UnityEngine;
using EasyMobile;

public class debugtasks : MonoBehaviour
{
    public bool isInitialized;

    
    public void checkeasymodule()
    {
        isInitialized = Notifications.IsInitialized();
    }
    
}
