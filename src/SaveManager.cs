/*
 * Writes money, gold bars, the owned car and the player's level, experience, skill points and
 * skills to PlayerPrefs, each under a key of its own name, and reads them back. It reaches the
 * player through GameManager's PM, taking GameManager from its own object in Awake. Both calls
 * therefore need Awake to have run and PM to be set.
 */
using UnityEngine;

public class SaveManager : MonoBehaviour
{
    GameManager GM;

    private void Awake()
    {
        GM = GetComponent<GameManager>();
    }

    public void SaveGame(bool Backup)
    {
        // Each key written here must match the one LoadGame reads. A key read under another name
        // falls back to the field's current value.
        PlayerPrefs.SetInt("Money", GM.Money);
        PlayerPrefs.SetInt("GoldBars", GM.GoldBars);
        PlayerPrefs.SetInt("OwnedCar", GM.PM.OwnedCar);
        PlayerPrefs.SetInt("Player_Level", GM.PM.Player_Level);
        PlayerPrefs.SetInt("Player_Experience", GM.PM.Player_Experience);
        PlayerPrefs.SetInt("Player_SkillPoints", GM.PM.Player_SkillPoints);
        PlayerPrefs.SetInt("Player_Health", GM.PM.Player_Health);
        PlayerPrefs.SetInt("Player_Stamina", GM.PM.Player_Stamina);
        PlayerPrefs.SetInt("Player_Aiming", GM.PM.Player_Aiming);
    }

    /// <summary>
    /// A value that was never saved keeps what its field already holds.
    /// </summary>
    public void LoadGame()
    {
        // The field's present value is the default, so a first run keeps the scene's starting
        // money of 1.000.
        GM.Money = PlayerPrefs.GetInt("Money", GM.Money);
        GM.GoldBars = PlayerPrefs.GetInt("GoldBars", GM.GoldBars);
        GM.PM.OwnedCar = PlayerPrefs.GetInt("OwnedCar", GM.PM.OwnedCar);
        GM.PM.Player_Level = PlayerPrefs.GetInt("Player_Level", GM.PM.Player_Level);
        GM.PM.Player_Experience = PlayerPrefs.GetInt("Player_Experience", GM.PM.Player_Experience);
        GM.PM.Player_SkillPoints = PlayerPrefs.GetInt("Player_SkillPoints", GM.PM.Player_SkillPoints);
        GM.PM.Player_Health = PlayerPrefs.GetInt("Player_Health", GM.PM.Player_Health);
        GM.PM.Player_Stamina = PlayerPrefs.GetInt("Player_Stamina", GM.PM.Player_Stamina);
        GM.PM.Player_Aiming = PlayerPrefs.GetInt("Player_Aiming", GM.PM.Player_Aiming);
    }
}
