/*
 * Covers a first start from an empty store, a later start loading what was saved, the host's
 * typed-line protocol and the money label's digit grouping. Play.Start(true) clears PlayerPrefs
 * without seeding money, so the tutorial begins. SaveGame followed by Program.Start, which does
 * not clear the store, shows which values survive a restart.
 */
using System;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void FirstStartSetsUpTheSceneAndStartsTheTutorial()
    {
        GameManager GM = null;
        // Startup output is captured so the ad request made while starting can be checked.
        string Output = Play.Printed(() => GM = Play.Start(true));

        Assert.True(GM.Tutorial);
        Assert.Equal(1, GM.TUT.AtTutorialStep);
        Assert.Contains("Ad: an ad was asked for", Output);
        Assert.False(GM.LoadingScreenLoader.activeSelf);
        Assert.True(GM.WalkingControls.activeSelf);
        Assert.False(GM.DrivingControls.activeSelf || GM.CombatControls.activeSelf || GM.MissionInfoButton.activeSelf);
        Assert.Equal(5, GM.GameCamera.distance);
        Assert.True(GM.GameCamera.GetComponent<GameCameraScript>().enabled);
        Assert.Equal(3, GM.PackageSpawnArray.Length);
        Assert.Equal(2, GM.CarDeliverySpotArray.Length);
        // Both spot arrays exist but all their spots start inactive until a mission picks one.
        Assert.DoesNotContain(GM.PackageSpawnArray, Spot => Spot.activeSelf);
        Assert.DoesNotContain(GM.CarDeliverySpotArray, Spot => Spot.activeSelf);
        Assert.Equal("1.000", GM.MoneyLabel.text);
        Assert.Same(GM.PlayerCharacter.transform, GM.MiniMap.GetComponent<UIMiniMap>().target);
        Assert.Same(GM.PlayerCarGO_1, GM.PlayerCar);
        Assert.True(GM.PlayerCar.activeSelf);
        Assert.Equal(GM.PlayerCarSpawn.transform.position, GM.PlayerCar.transform.position);
    }

    [Fact]
    public void ASecondStartLoadsWhatTheFirstSaved()
    {
        GameManager GM = Play.Start(true);
        GM.Money = 2500;
        GM.GoldBars = 3;
        GM.PM.OwnedCar = 3;
        GM.PM.Player_Level = 4;
        GM.PM.Player_Experience = 7;
        GM.PM.Player_SkillPoints = 2;
        GM.PM.Player_Health = 2;
        GM.PM.Player_Stamina = 3;
        GM.PM.Player_Aiming = 4;
        GM.SAVE.SaveGame(false);

        // Program.Start keeps PlayerPrefs, unlike Play.Start, so this start loads the save and
        // skips the tutorial.
        GM = Program.Start();

        Assert.False(GM.Tutorial);
        Assert.False(GM.TUT.gameObject.activeSelf);
        Assert.Equal("2.500", GM.MoneyLabel.text);
        Assert.Equal("3", GM.GoldBarLabel.text);
        Assert.Same(GM.PlayerCarGO_3, GM.PlayerCar);
        Assert.Equal(GM.PlayerCarSpawn.transform.position, GM.PlayerCar.transform.position);
        Assert.Equal(new[] { 4, 7, 2, 2, 3, 4 }, new[] { GM.PM.Player_Level, GM.PM.Player_Experience, GM.PM.Player_SkillPoints, GM.PM.Player_Health, GM.PM.Player_Stamina, GM.PM.Player_Aiming });
        // Stamina level 3 gives 110 stamina.
        Assert.Equal(110, GM.PM.PlayerStamina);
    }

    [Fact]
    public void TheHostTurnsTypedLinesIntoButtonPresses()
    {
        Play.Start(true);

        // Program.Run returns what the host printed for the line. After PauseGame at tutorial
        // start, only "back" reports the pause menu shown, and a second "back" hides it again.
        Assert.DoesNotContain("PauseMenu", Program.Run("GameManager.PauseGame"));
        Assert.Contains("shown: PauseMenu", Program.Run("back"));
        Assert.DoesNotContain("PauseMenu", Program.Run("back"));
        Assert.Contains("skills: level 1, health 1, stamina 1, aiming 1, skill points 0", Program.Run("GameManager.ShowSkillsMenu"));
        Assert.DoesNotContain("LoadingScreenLoader", Program.Run("wait 2"));
        // An unknown method or an unknown type both answer "No button" and are not treated as
        // errors.
        Assert.StartsWith("No button", Program.Run("GameManager.NoSuchButton"));
        Assert.StartsWith("No button", Program.Run("NoSuchType.PauseGame"));
        Assert.Contains("tutorial step 2", Program.Run("TutorialScript.NextStep"));
    }

    [Fact]
    public void MoneyLabelPutsADotEveryThreeDigits()
    {
        GameManager GM = Play.Start();
        int[] Amounts = { 999, 1234, 12345, 123456, 1234567, 12345678, 123456789, 1234567890 };
        // Dots go in every three digits up to nine digits. The ten-digit amount is expected to be
        // shown with no dots at all.
        string[] Labels = { "999", "1.234", "12.345", "123.456", "1.234.567", "12.345.678", "123.456.789", "1234567890" };

        for (int N = 0; N < Amounts.Length; N++)
        {
            GM.Money = Amounts[N];
            GM.UpdateMoneyLabel();
            Assert.Equal(Labels[N], GM.MoneyLabel.text);
        }
    }
}
