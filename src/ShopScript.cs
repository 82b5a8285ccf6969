/*
 * Holds the shop menu's two tabs, which the host's status line reads.
 */
using UnityEngine;

public class ShopScript : MonoBehaviour
{
    public GameObject Tab1;
    public GameObject Tab2;
}
