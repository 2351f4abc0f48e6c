/*
 * Smooths the frame time in Update and draws it each GUI pass as white text in the top-left
 * corner, showing milliseconds per frame and frames per second.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	float deltaTime = 0.0f;

	void Update()
	{
		// Moves the stored value a tenth of the way toward the latest frame time, so spikes fade
		// gradually: 0.020 plus (0.030 − 0.020) × 0.1 gives 0.021.
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		// Integer division keeps the label height and font size at 3% of screen height: 1080 × 3 /
		// 100 gives 32.
		Rect rect = new Rect(0, 0, w, h * 3 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 3 / 100;
		style.normal.textColor = new Color (1.0f, 1.0f, 1.0f, 1.0f);
		float msec = deltaTime * 1000.0f;
		float fps = 1.0f / deltaTime;
		string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
		GUI.Label(rect, text, style);
	}
}
