/*
 * Lists the quality levels to the log and applies a chosen level, then raises "savegfx" on the
 * plyBlox component.
 */
using UnityEngine;

public class gsettings : MonoBehaviour {
	public void BloxEvent(string ChiEvent)
	{
	plyBloxKit.plyBlox localBlox = this.GetComponent<plyBloxKit.plyBlox>();
	localBlox.RunEvent( ChiEvent );
	}
	
	public void checksettings()
	{
	// The position of each logged name is the index setquality expects.
	string[] names = QualitySettings.names;
        for (int i = 0; i < names.Length; i++) {
            Debug.Log(names[i]);    
        }
	}
	
	public void setquality(int setting)
	{
	// Passing true also applies the expensive changes, such as anti-aliasing, right away.
	QualitySettings.SetQualityLevel(setting, true);
	BloxEvent("savegfx");	
	}
}
