/*
 * Runs the three mission kinds through GameManager. The steal-car mission is type 1, the package
 * mission type 2 and the shootout type 3, each started by a StartMission_ line and accepted with
 * PopMenu.Button1, or by calling AcceptMission_ directly. Triggers the tests cannot fire are
 * imitated by setting flags such as CarParkedInPlace and HasPackage, or by calling FinishMission.
 * Rewards land in Money, the money label and PlayerPrefs. Experience, levels, ads and the rating
 * prompt ride on finished missions. Random.InitState fixes draws so the loops repeat the same way.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MissionTests
{
    [Fact]
    public void IdlePlayerIsRemindedAfter300SecondsWithoutAMission()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.StartMission_Package");
        Program.Run("PopMenu.Button1");
        // No reminder fires during a mission. After quitting, 299 seconds pass quietly and the
        // reminder is up by 301, so only time without a mission counts.
        Play.Wait(301);
        Assert.False(GM.POPM.PopOpen);

        Program.Run("GameManager.QuitMission");
        Play.Wait(299);
        Assert.False(GM.POPM.PopOpen);
        Play.Wait(2);
        Assert.StartsWith("Try doing missions", GM.POPM.TextLabel.text);
    }

    [Fact]
    public void StealCarMissionPaysWhenTheCarIsLeftAtTheDeliverySpot()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.StartMission_StealCar");
        Assert.Equal("Cars/Renders/Car_" + GM.CarTypeToSteal + "_Render(Clone)", GM.POPM.Picture.mainTexture.name);
        Assert.Equal("No", GM.POPM.Button2Label.text);

        Program.Run("PopMenu.Button1");
        Assert.Equal(1, GM.CurrentMissionType);
        Assert.True(GM.AI.gameObject.activeSelf && GM.MissionInfoButton.activeSelf);

        // AiCars is indexed by CarTypeToSteal minus 10, so car types count from 10. The player is
        // placed beside that traffic car so EnterExitVehicle takes it.
        GameObject Traffic = GM.TC.AiCars[GM.CarTypeToSteal - 10];
        GM.PlayerCharacter.transform.position = Traffic.transform.position + new Vector3(-1.8f, -0.6f, 0);
        Program.Run("GameManager.EnterExitVehicle");
        Play.Wait(6);
        Assert.StartsWith("Well done!\nYou got the car", GM.POPM.TextLabel.text);
        Assert.True(GM.IsDrivingMissionCar && GM.CarDeliverySpot.activeSelf);

        // The delivery spot's trigger reports the car parked there.
        GM.CarParkedInPlace = true;
        Program.Run("PopMenu.Button1");
        Program.Run("GameManager.EnterExitVehicle");
        Play.Wait(6);
        // Reward is 10 per car type: for type 12 money goes from 1000 to 1120.
        int Reward = 10 * GM.CarTypeToSteal;
        Assert.Equal(1000 + Reward, GM.Money);
        Assert.EndsWith("Reward: $" + Reward, GM.POPM.TextLabel.text);
        Assert.False(GM.HasMission || GM.CarDeliverySpot.activeSelf);
    }

    [Fact]
    public void PackageMissionPaysAndWatchingTheVideoPaysAgain()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.StartMission_Package");
        Assert.Equal(new[] { "Yes", "No" }, new[] { GM.POPM.Button1Label.text, GM.POPM.Button2Label.text });

        Program.Run("PopMenu.Button1");
        Assert.Equal(2, GM.CurrentMissionType);
        Assert.Contains(GM.PackageDeliverySpot, GM.PackageSpawnArray);
        Assert.True(GM.PackageDeliverySpot.activeSelf && GM.AI.gameObject.activeSelf);
        // The package is set one unit above the chosen spot, and the arrow at AI must aim at it
        // until pickup.
        Assert.Equal(GM.PackageDeliverySpot.transform.position + Vector3.up, GM.TargetPackage.transform.position);

        Assert.True(PointsAt(GM.AI.transform, GM.TargetPackage));

        // The package's trigger reports it picked up, then the delivery spot's reports it delivered.
        GM.HasPackage = true;
        Program.Run("wait 0");
        // With HasPackage set, one frame later the arrow turns to the delivery spot.
        Assert.True(PointsAt(GM.AI.transform, GM.PackageDeliverySpot));
        GM.FinishMission();
        Program.Run("wait 0");
        Assert.Equal("1.015", GM.MoneyLabel.text);
        Assert.EndsWith("Reward: $15", GM.POPM.TextLabel.text);
        Assert.Equal(new[] { "Continue", "Watch video" }, new[] { GM.POPM.Button1Label.text, GM.POPM.Button2Label.text });
        Assert.False(GM.HasMission || GM.AI.gameObject.activeSelf || GM.PackageDeliverySpot.activeSelf);

        // The "Watch video" button pays the 15 again, reaching 1030, and saves it.
        Program.Run("PopMenu.Button2");
        Assert.Equal("1.030", GM.MoneyLabel.text);
        Assert.Equal(1030, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void PackageSometimesAddsAGoldBar()
    {
        GameManager GM = Play.Start();
        // Seed 7 makes the gold bar draws repeat. The popup must end in "+ 1 Goldbar" exactly when
        // the count rose, and money still rises by 15 each time.
        Random.InitState(7);

        for (int N = 0; N < 100; N++)
        {
            int GoldBars = GM.GoldBars;
            GM.AcceptMission_Package();
            GM.FinishMission();
            Assert.Equal(GM.GoldBars > GoldBars, GM.POPM.TextLabel.text.EndsWith("$15 + 1 Goldbar"));
        }

        Assert.Equal(1000 + 100 * 15, GM.Money);
        Assert.InRange(GM.GoldBars, 10, 35);
    }

    [Fact]
    public void ShootoutTakesThePlayerIntoABuildingAndOutAgain()
    {
        GameManager GM = Play.Start();
        Vector3 Outside = GM.PlayerCharacter.transform.position;
        Program.Run("GameManager.StartMission_Shootout");
        Program.Run("PopMenu.Button1");
        Assert.True(GM.WeaponsMenu.activeSelf);
        Program.Run("GameManager.ShowWeaponMenu");
        Program.Run("PopMenu.Button1");

        BuildingScript Building = GM.PM.CurrentBuilding;
        Assert.True(GM.IsInsideBuilding && GM.CombatControls.activeSelf);
        Assert.Equal(3, GM.CurrentMissionType);
        Assert.Equal(Building.Inside.transform.position, GM.PlayerCharacter.transform.position);
        Assert.Equal(3, GM.GangstersToKill);
        Assert.True(Building.Gangsters[0].activeSelf);
        Assert.False(GM.EnterExitTexture.gameObject.activeSelf);

        // The last gangster falls.
        GM.FinishMission();
        Assert.Equal(1030, GM.Money);
        Assert.False(GM.CombatControls.activeSelf);

        Program.Run("GameManager.ShowMissionsMenu");
        // Inside the building the missions menu asks to leave first. Button1 puts the player back
        // where they stood before the mission.
        Assert.StartsWith("Please leave the building", GM.POPM.TextLabel.text);
        Program.Run("PopMenu.Button1");
        Assert.Equal(Outside, GM.PlayerCharacter.transform.position);
        Assert.False(GM.IsInsideBuilding || Building.Gangsters[0].activeSelf);
        Assert.True(GM.MiniMap.activeSelf && GM.EnterExitTexture.gameObject.activeSelf);
    }

    [Fact]
    public void ShootoutStartsInABuildingOfTheDrawnType()
    {
        GameManager GM = Play.Start();
        Random.InitState(3);
        int[] TypeDrawn = { 0, 1, 3, 4 };
        HashSet<BuildingScript> Used = new HashSet<BuildingScript>();

        for (int N = 0; N < 40; N++)
        {
            string Output = Play.Printed(GM.AcceptMission_Shootout);
            // The printed digit after "Building Type: " indexes TypeDrawn, which maps 0, 1, 2, 3
            // to the building types 0, 1, 3, 4. Over 40 draws with seed 3, every building in
            // BuildingArray must be used.
            int Drawn = int.Parse(Output.Substring(Output.IndexOf("Building Type: ") + 15, 1));
            Assert.Equal(TypeDrawn[Drawn], GM.PM.CurrentBuilding.BuildingType);
            Used.Add(GM.PM.CurrentBuilding);
        }

        Assert.Equal(GM.BuildingArray.Length, Used.Count);
    }

    [Fact]
    public void TakingOverABuildingPays15()
    {
        GameManager GM = Play.Start();
        GM.BuildingTakeOver = true;
        GM.AcceptMission_Shootout();
        GM.FinishMission();

        // A takeover pays 15 where a normal shootout pays 30, and it stores 30 under
        // "DoubleReward".
        Assert.Equal(1015, GM.Money);
        Assert.Equal(30, PlayerPrefs.GetInt("DoubleReward"));
    }

    [Fact]
    public void QuittingAMissionOfEachTypeClearsIt()
    {
        GameManager GM = Play.Start();
        GM.AcceptMission_StealCar();
        Program.Run("GameManager.QuitMission");
        Assert.False(GM.HasMission || GM.MissionInfoButton.activeSelf);

        GM.AcceptMission_Package();
        GameObject Package = GM.TargetPackage;
        Program.Run("GameManager.QuitMission");
        Assert.False(GM.HasMission || Package.activeSelf);

        GM.AcceptMission_Shootout();
        Program.Run("GameManager.QuitMission");
        Assert.False(GM.HasMission || GM.IsInsideBuilding || GM.CombatControls.activeSelf);
        Assert.Equal(0, GM.CurrentMissionType);
        // Quitting a shootout resets the type to 0 and puts the player back at the origin.
        Assert.Equal(new Vector3(), GM.PlayerCharacter.transform.position);
    }

    [Fact]
    public void EnoughExperienceLevelsThePlayerUp()
    {
        GameManager GM = Play.Start();
        GM.PM.Player_Experience = 10;
        GM.AcceptMission_Package();
        GM.FinishMission();
        // One package adds 15 experience: 10 + 15 = 25 stays at level 1. A second gives 40, which
        // reaches level 2 with nothing carried over and 2 skill points.
        Assert.Equal(1, GM.PM.Player_Level);
        Assert.Equal(25, GM.PM.Player_Experience);

        GM.AcceptMission_Package();
        string Output = Play.Printed(GM.FinishMission);
        Assert.Equal(2, GM.PM.Player_Level);
        Assert.Equal(0, GM.PM.Player_Experience);
        Assert.Equal(2, GM.PM.Player_SkillPoints);
        Assert.True(GM.LeveledUp.activeSelf);
        Assert.Contains("Sound: Sounds/LevelUpSound", Output);
        Assert.Equal(2, PlayerPrefs.GetInt("Player_Level"));
    }

    [Fact]
    public void AdsRatingPromptAndDisableAds()
    {
        GameManager GM = Play.Start();
        for (int N = 0; N < 6; N++)
        {
            // The first six finished missions each ask for an ad with no popup. The seventh brings
            // up the rating prompt a frame later, and AskForRating is saved as 0.
            Assert.Contains("Ad: an ad was asked for", Play.Printed(GM.FinishMission));
            Assert.False(GM.POPM.PopOpen);
        }

        GM.FinishMission();
        Program.Run("wait 0");
        Assert.StartsWith("Hello,\nAre you enjoying the game?", GM.POPM.TextLabel.text);
        Assert.Equal(0, PlayerPrefs.GetInt("AskForRating"));
        Assert.Contains("Open URL: market://details?id=" + GM.BundleIndentifier, Play.Printed(() => Program.Run("PopMenu.Button1")));

        PlayerPrefs.SetInt("DisableAds", 1);
        // With DisableAds set to 1, finishing a mission asks for no ad at all.
        Assert.DoesNotContain("Ad:", Play.Printed(GM.FinishMission));
    }

    /// <summary>
    /// Steps from the arrow along its forward vector by the distance to the goal and checks the
    /// point lands within 0.01 of it. Take an arrow at the origin facing +z and a goal at (0, 0,
    /// 5): the step reaches (0, 0, 5) and returns true, while any other heading misses.
    /// </summary>
    static bool PointsAt(Transform Arrow, GameObject Goal)
    {
        Vector3 Target = Goal.transform.position;
        return Vector3.Distance(Arrow.position + Arrow.forward * Vector3.Distance(Arrow.position, Target), Target) < 0.01f;
    }
}
