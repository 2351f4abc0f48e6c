/*
 * Formats numbers into fancy for display.
 */
using UnityEngine;

public class fancynumbers : MonoBehaviour
{
    public string fancy;

    public void getfancy(int uglynumber)
    {
        // E.g. 1234567 becomes "1,234,567" under an English culture.
        fancy = string.Format("{0:n0}",uglynumber);
    }

    public void FancyFloat(float uglynumber)
    {
        fancy = uglynumber.ToString("F2");
    }

}
