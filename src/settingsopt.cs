/*
 * Picks a quality tier from the device's hardware, applies it and tells the plyBlox graph to save
 * it. It can also force a 1280×720 full-screen resolution.
 */
using UnityEngine;
using UnityEngine.UI;
using ChartboostSDK;
using FSG.MeshAnimator;
using plyGame;
using plyBloxKit;
using plyCommon;
using EasyMobile;


public class settingsopt : MonoBehaviour {

    public int suggested;
    public int antialias;
    public string outchain;
    

    /// <summary>
    /// Needs a plyBlox component on the same GameObject. Without one, GetComponent returns null and
    /// RunEvent throws.
    /// </summary>
    public void BloxEvent(string ChiEvent) {

        plyBlox NewBlox = GetComponent<plyBlox>();
        NewBlox.RunEvent(ChiEvent);

    }

    public void suggestsettings()
    {


        int processorCount = SystemInfo.processorCount;
        int processFreq = SystemInfo.processorFrequency;
        int memorySize = SystemInfo.systemMemorySize;
        int grpmemSize = SystemInfo.graphicsMemorySize;


        // For example, 8 cores with 4096 MB of RAM and 1024 MB of video memory gives tier 2. 4
        // cores at 2400 MHz with 3000 MB of RAM and 512 MB of video memory fails this test,
        // because the core count must be above 4, and gets tier 1.
        if (processorCount > 4 && memorySize >= 3000 && grpmemSize >= 500)  //good 
        {

            suggested = 2;
            antialias = 1;

        }
        else
        if (processorCount >= 4 && processFreq >= 2000 && memorySize >= 2000 && grpmemSize >= 500) // intermediate
        {
            suggested = 1;
            antialias = 0;

        }
        else // slow
        {
            suggested = 0;
            antialias = 0;

        }

        // suggested is an index into the project's quality levels. antialias is only stored in its
        // field here.
        QualitySettings.SetQualityLevel(suggested, true);

        BloxEvent("savegfx");
    }

    public void adjustscreen() {

        Resolution[] resolutions = (Screen.resolutions);

        for (int i = 0; i < resolutions.Length; i++)
        {

        }

        Screen.SetResolution(1280, 720, true);

    }   


}
