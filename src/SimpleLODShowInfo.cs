using UnityEngine;

/// <summary>
/// Simple example to show some LOD info.
/// </summary>
public class SimpleLODShowInfo : MonoBehaviour
{
    #region Public Variables

    /// <summary>
    /// Reference to the LODSwitcher component.
    /// </summary>
    public LODSwitcher lodSwitcher;

    /// <summary>
    /// Position offset.
    /// </summary>
    public float offsetY = 2;

    #endregion

    #region Monobehaviour Functions

    /// <summary>
    /// Method called by Unity to draw the UI.
    /// </summary>
    void OnGUI()
    {
        if (lodSwitcher != null)
        {
            Vector3 pos = Camera.main.WorldToScreenPoint(transform.position + new Vector3(0, offsetY, 0));
            // A negative z means the point is behind the camera, where the projected x and y would
            // be mirrored, so nothing is drawn then.
            if (pos.z > 0)
            {
                GUIStyle style = new GUIStyle(GUI.skin.label);
                style.normal.textColor = Color.black;
                style.alignment = TextAnchor.LowerCenter;
                // GUI coordinates start at the top-left, so screen y is flipped. The 100x20 label
                // is centred on x and sits just above the point.
                GUI.Label(new Rect(pos.x - 50, Screen.height - pos.y - 20, 100, 20), "LOD " + lodSwitcher.GetLODLevel(), style);
            }
        }
    }

    #endregion
}
