/*
 * Holds the real estate menu's two tabs and can open the first.
 */
using UnityEngine;

public class RealEstateMenu : MonoBehaviour
{
    public GameObject Tab1;
    public GameObject Tab2;

    public void SelectTab_1()
    {
        Tab1.SetActive(true);
        Tab2.SetActive(false);
    }
}
