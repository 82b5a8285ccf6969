/*
 * Each test starts a fresh game with Play.Start, drives it through Program.Run commands or direct
 * GameManager calls, lets time pass with Play.Wait, and then checks the state of the player, the
 * cars, the UI and the saved prefs. The tests cover walking round the owned car and getting in and
 * out, swapping a traffic car for its drivable copy, choosing the route round the car, and buying
 * cars.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class CarTests
{
    [Fact]
    public void PlayerWalksRoundTheOwnedCarGetsInAndOut()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.EnterExitVehicle");
        Animator Animator = GM.PlayerCharacter.GetComponent<Animator>();
        // From the start position the player is not yet at the car, so the first call sets off a
        // walk along the waypoints instead of getting in.
        Assert.True(GM.PlayerCharacter.GetComponent<ThirdPersonUserControl>().WalkingWaypoints && Animator.GetBool("Walk"));

        Play.Wait(8);
        // Mode 2 is driving; by now the walk, the entry and the hand-over to the car camera have
        // all finished.
        Assert.Equal(2, GM.PM.PlayerMovementMode);
        Assert.True(GM.DrivingControls.activeSelf);
        Assert.False(GM.WalkingControls.activeSelf || GM.PlayerCharacter.activeSelf);
        Assert.Equal("getOut", GM.EnterExitTexture.GetComponent<UIButton>().normalSprite);
        Assert.True(GM.GameCamera.enabled);
        Assert.Equal(7, GM.GameCamera.distance);
        Assert.Same(GM.PlayerCar.transform, GM.MiniMap.GetComponent<UIMiniMap>().target);

        Program.Run("GameManager.EnterExitVehicle");
        Program.Run("GameManager.EnterExitVehicle");
        Play.Wait(2.5f);
        Transform Door = GM.PlayerCar.GetComponent<PlayerCar>().CarDoor.transform;
        // Midway through getting out, the door is open between 45 and 90 degrees from the car's
        // heading; for a car at yaw 180, the door must read 90 to 135.
        Assert.InRange(Door.eulerAngles.y, GM.PlayerCar.transform.eulerAngles.y - 90, GM.PlayerCar.transform.eulerAngles.y - 45);
        Play.Wait(5.5f);
        Assert.Equal(1, GM.PM.PlayerMovementMode);
        Assert.Equal("getIn", GM.EnterExitTexture.spriteName);
        Assert.True(GM.PlayerCharacter.activeSelf && GM.WalkingControls.activeSelf && Animator.GetBool("Idle"));
        Assert.False(Animator.GetBool("Walk") || Animator.GetBool("EnterCar") || Animator.GetBool("ExitCar"));
        Assert.Equal(0, GM.PlayerCharacter.transform.position.y);
        // The last argument is a precision of 2 decimal places; the player ends about 2 units from
        // the point 0.6 below the car's centre.
        Assert.Equal(2, Vector3.Distance(GM.PlayerCharacter.transform.position, GM.PlayerCar.transform.position - Vector3.up * 0.6f), 2);
        // The door has closed again and matches the car's heading.
        Assert.Equal(GM.PlayerCar.transform.eulerAngles.y, Door.eulerAngles.y, 2);
        Assert.False(GM.PlayerCar.GetComponent<RCCCarControllerV2>().enabled);
    }

    [Fact]
    public void TrafficCarIsSwappedForItsDrivableCopy()
    {
        GameManager GM = Play.Start();
        GameObject Traffic = GM.TC.AiCars[2];
        GameObject Copy = Traffic.GetComponent<AdvancedAiCarScript>().DrivableCar;
        GM.PlayerCharacter.transform.position = Traffic.transform.position + new Vector3(-1.8f, -0.6f, 0);

        Program.Run("GameManager.EnterExitVehicle");
        // These checks run before any frame, so the swap happens inside the call itself.
        Assert.False(Traffic.activeSelf);
        Assert.True(Copy.activeSelf);
        Assert.Equal(Traffic.transform.position, Copy.transform.position);
        Assert.Contains(Copy, GM.PM.PlayerCars);

        Play.Wait(6);
        Assert.Same(Copy, GM.PlayerGameObject);
        Assert.True(Copy.GetComponent<RCCCarControllerV2>().enabled);

        Program.Run("GameManager.ExitCarNOW");
        Assert.Equal(1, GM.PM.PlayerMovementMode);
        Assert.True(GM.PlayerCharacter.activeSelf);
        Assert.Equal("getIn", GM.EnterExitTexture.spriteName);
        Assert.False(GM.DrivingControls.activeSelf || Copy.GetComponent<RCCCarControllerV2>().enabled);
    }

    [Fact]
    public void RouteRoundTheCarStartsFromTheNearestPoint()
    {
        // Each route is read in list order, but the walker takes points from the end, so route 0
        // is walked CWP_4, CWP_3A, CWP_2A, CWP_1; each route ends with its start point.
        string[][] Routes = { new[] { "CWP_1", "CWP_2A", "CWP_3A", "CWP_4" }, new[] { "CWP_1", "CWP_2B" }, new[] { "CWP_1", "CWP_2B", "CWP_3B" } };
        string[] Starts = { "CWP_4", "CWP_2B", "CWP_3B" };

        for (int N = 0; N < Starts.Length; N++)
        {
            // A fresh game each round, so no state carries over from the previous route.
            GameManager GM = Play.Start();
            Transform Points = GM.PlayerCar.GetComponent<PlayerCar>().Waypoints.transform;
            // From CWP_4 the way round goes by the nearer side: here a little toward CWP_3A.
            Vector3 TowardSideA = (Points.Find("CWP_3A").position - Points.Find("CWP_4").position) * 0.2f;
            GM.PlayerCharacter.transform.position = Points.Find(Starts[N]).position + (N == 0 ? TowardSideA : new Vector3());
            GM.EnterExitVehicle();
            List<string> Route = GM.PlayerCharacter.GetComponent<ThirdPersonUserControl>().PlayerWaypoints.ConvertAll(Point => Point.name);
            Assert.Equal(Routes[N], Route);
        }

        GameManager AtDoor = Play.Start();
        AtDoor.PlayerCharacter.transform.position = AtDoor.PlayerCar.GetComponent<PlayerCar>().Waypoints.transform.Find("CWP_1").position;
        AtDoor.EnterExitVehicle();
        // Starting on CWP_1 leaves nothing to walk, and the enter animation begins at once.
        Assert.True(AtDoor.PM.PlayingEnterExitCarAnimation);
        Assert.Empty(AtDoor.PlayerCharacter.GetComponent<ThirdPersonUserControl>().PlayerWaypoints);
    }

    [Fact]
    public void BuyingACarParksItOrAsksToGoToTheShop()
    {
        GameManager GM = Play.Start();
        GameObject OldCar = GM.PlayerCar;
        Vector3 OldPlace = OldCar.transform.position;
        Program.Run("GameManager.BuyCar 3");

        Assert.Equal(100, GM.Money);
        Assert.Equal("100", GM.MoneyLabel.text);
        Assert.Equal(3, PlayerPrefs.GetInt("OwnedCar"));
        Assert.Same(GM.PlayerCarGO_3, GM.PlayerCar);
        Assert.True(GM.PlayerCar.activeSelf);
        // The bought car takes the old car's place, and the old car is moved away to x = -10000.
        Assert.Equal(OldPlace, GM.PlayerCar.transform.position);
        Assert.Equal(-10000, OldCar.transform.position.x);
        Assert.StartsWith("You purchased a car", GM.POPM.TextLabel.text);

        Program.Run("GameManager.BuyCar 15");
        // Car 15 costs more than the 100 left, so the money stays the same and the popup offers
        // the shop.
        Assert.Equal(100, GM.Money);
        Assert.StartsWith("You do not have enough money", GM.POPM.TextLabel.text);
        Program.Run("PopMenu.Button1");
        Assert.True(GM.ShopMenu.GetComponent<ShopScript>().Tab2.activeInHierarchy);
    }

    [Fact]
    public void BoughtCarAppearsAtTheCurrentBuildingsSpawnPoint()
    {
        GameManager GM = Play.Start();
        GM.PM.CurrentBuilding = GM.BuildingArray[0].GetComponent<BuildingScript>();
        Program.Run("GameManager.BuyCar 2");

        Vector3 Spawn = GM.PM.CurrentBuilding.BuildingCarSpawnPosition.transform.position;
        // The bought car is placed 1.5 units above the building's spawn point, with a yaw of 90
        // degrees checked to 2 decimal places.
        Assert.True(Vector3.Distance(Spawn + Vector3.up * 1.5f, GM.PlayerCarGO_2.transform.position) < 0.001f);
        Assert.Equal(90, GM.PlayerCarGO_2.transform.eulerAngles.y, 2);
    }
}
