/*
 * Walks the tutorial from a new player's first start. NextStep moves the steps on until the one
 * that waits for the car; getting in moves it on again, and finishing the hideout shootout ends
 * the tutorial and saves that. While still at step 1, mission and menu buttons and the car are
 * held back.
 */
using UnityEngine;
using UnityStandardAssets.Characters.ThirdPerson;
using Xunit;

public class TutorialTests
{
    [Fact]
    public void TutorialRunsFromItsFirstStepToTheClearedHideout()
    {
        GameManager GM = Play.Start(true);
        for (int N = 0; N < 6; N++)
        {
            Program.Run("TutorialScript.NextStep");
        }
        // Five presses take step 1 to 6. The sixth leaves it at 6, which waits for the player to
        // reach the car.
        Assert.Equal(6, GM.TUT.AtTutorialStep);
        Assert.Equal("Walk to your car and get in.", GM.TUT.TutorialLabel.text);

        Program.Run("GameManager.EnterExitVehicle");
        Play.Wait(8);
        Assert.Equal(7, GM.TUT.AtTutorialStep);

        Program.Run("GameManager.ShowWeaponMenu");
        Program.Run("GameManager.ShowWeaponMenu");
        Program.Run("PopMenu.Button1");
        Assert.Equal(3, GM.CurrentMissionType);
        GM.FinishMission();
        Program.Run("wait 0");

        Assert.False(GM.Tutorial || GM.TUT.gameObject.activeSelf);
        // A restart without clearing the store starts with no tutorial, so its end was saved.
        Assert.False(Program.Start().Tutorial);
    }

    [Fact]
    public void TutorialHoldsBackMissionsAndTheCarUntilItsStep()
    {
        GameManager GM = Play.Start(true);
        foreach (string Button in new[] { "StartMission_StealCar", "StartMission_Package", "StartMission_Shootout", "ShowRealEstateMenu", "EnterExitVehicle" })
        {
            Program.Run("GameManager." + Button);
        }
        Play.Wait(301);
        GM.AcceptMission_Package();
        Program.Run("GameManager.QuitMission");

        Assert.False(GM.POPM.PopOpen || GM.RealEstateMenu.activeSelf);
        Assert.False(GM.PlayerCharacter.GetComponent<ThirdPersonUserControl>().WalkingWaypoints);
        // QuitMission during the tutorial leaves CurrentMissionType at 2. After 301 idle seconds
        // no reminder popup is shown, and the step stays at 1.
        Assert.Equal(2, GM.CurrentMissionType);
        Assert.Equal(1, GM.TUT.AtTutorialStep);
    }
}
