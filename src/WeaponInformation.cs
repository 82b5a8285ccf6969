/*
 * Shows or hides this object's sprite, named Weapon_ plus WeaponID.
 */
using UnityEngine;

public class WeaponInformation : MonoBehaviour
{
    public void SetWeaponInformation(int WeaponID, bool Show)
    {
        GetComponent<UISprite>().spriteName = "Weapon_" + WeaponID;
        gameObject.SetActive(Show);
    }
}
