/*
 * Moves the player character into a building and back out, and on a mission shows the building's
 * gangsters and tells GameManager how many must be killed. ExitBuilding returns the character to
 * the position EnterBuilding saved, so an exit needs an earlier entry. GameManager is found by
 * name in Awake.
 */
using UnityEngine;

public class BuildingScript : MonoBehaviour
{
    public int BuildingType;
    public GameObject BuildingCarSpawnPosition;
    public GameObject Inside;
    public GameObject[] Gangsters;

    GameManager GM;
    Vector3 OutsidePosition;

    private void Awake()
    {
        GM = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    /// <summary>
    /// Remembers where the character stood outside. A mission brings out the gangsters.
    /// </summary>
    public void EnterBuilding(bool Mission)
    {
        OutsidePosition = GM.PlayerCharacter.transform.position;
        GM.PlayerCharacter.transform.position = Inside.transform.position;

        if (Mission)
        {
            for (int z = 0; z < Gangsters.Length; z++)
            {
                Gangsters[z].SetActive(true);
            }
            // The count is the number of gangsters just shown, three in the built scene.
            GM.GangstersToKill = Gangsters.Length;
        }
    }

    public void ExitBuilding()
    {
        GM.PlayerCharacter.transform.position = OutsidePosition;

        // All gangsters are hidden on exit, whether or not a mission showed them.
        for (int z = 0; z < Gangsters.Length; z++)
        {
            Gangsters[z].SetActive(false);
        }

        GM.IsInsideBuilding = false;
        GM.EnterExitTexture.gameObject.SetActive(true);
        GM.MiniMap.SetActive(true);
    }
}
