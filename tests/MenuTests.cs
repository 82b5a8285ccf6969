/*
 * Drives GameManager's menus with typed button lines through Program.Run and checks which panels
 * are active, whether the game is paused and what the popup shows. The "back" line works in
 * layers: it closes the popup first, then leaves a submenu for the pause menu, then toggles pause
 * itself. Pressing a menu's button a second time closes it and brings the minimap back. Further
 * tests cover skill upgrades, which spend skill points and save to PlayerPrefs, and the Facebook
 * and quit buttons.
 */
using System;
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void BackKeyClosesThePopupThenStepsBackThenTogglesPause()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowMissionsMenu");
        // Buying a car from the missions menu gives the first "back" a popup layer to close before
        // the menu itself.
        Program.Run("GameManager.BuyCar 15");

        Program.Run("back");
        Assert.False(GM.POPM.PopOpen);
        Assert.True(GM.MissionsMenu.activeSelf);

        Program.Run("back");
        Assert.False(GM.MissionsMenu.activeSelf);
        Assert.True(GM.PauseMenu.activeSelf && GM.Paused);

        Program.Run("back");
        Assert.False(GM.PauseMenu.activeSelf || GM.Paused);
    }

    [Fact]
    public void BackKeyStepsBackFromEverySubmenu()
    {
        GameManager GM = Play.Start();

        // The menu name is passed as the assert message so a failure names the submenu that did
        // not step back to the paused pause menu.
        foreach (string Menu in new[] { "ShowShopMenuTab_1", "ShowShopMenuTab_2", "ShowRealEstateMenu", "ShowSkillsMenu" })
        {
            Program.Run("GameManager." + Menu);
            Program.Run("back");
            Assert.True(GM.PauseMenu.activeSelf && GM.Paused, Menu);
            Assert.False(GM.ShopMenu.activeSelf || GM.RealEstateMenu.activeSelf || GM.SkillsMenu.activeSelf, Menu);
        }
    }

    [Fact]
    public void BackKeyAfterTheShopWasClosedPauses()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowShopMenuTab_1");
        Program.Run("GameManager.CloseShop");
        // Once CloseShop has run, "back" has no submenu left to leave and falls through to
        // pausing.
        Program.Run("back");

        Assert.True(GM.PauseMenu.activeSelf);
        Assert.False(GM.ShopMenu.activeSelf);
    }

    [Fact]
    public void PauseMenuOffersMissionInfoDuringAMission()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.PauseGame");
        // With no mission running, PauseGame leaves the pause menu hidden. After the package
        // mission is accepted with Button1, the same press shows it with mission info in place of
        // the missions button.
        Assert.False(GM.PauseMenu.activeSelf);

        Program.Run("GameManager.StartMission_Package");
        Program.Run("PopMenu.Button1");
        Program.Run("GameManager.PauseGame");

        Assert.True(GM.PauseMenu.activeSelf);
        Assert.True(GM.PauseMenuButton_MissionInfo.activeSelf);
        Assert.False(GM.PauseMenuButton_Missions.activeSelf);
    }

    [Fact]
    public void MissionInfoShowsTheCurrentMission()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowMissionInfo");
        // With no mission there is nothing to show, so no popup opens.
        Assert.False(GM.POPM.PopOpen);

        Program.Run("GameManager.StartMission_Package");
        Program.Run("PopMenu.Button1");
        Program.Run("GameManager.ShowMissionInfo");

        Assert.StartsWith("Hello", GM.POPM.TextLabel.text);
        Assert.Equal("OK", GM.POPM.Button1Label.text);
        Assert.False(GM.POPM.Button2Label.gameObject.activeSelf);
        Assert.False(GM.PauseMenu.activeSelf);
    }

    [Fact]
    public void WeaponsMenuClosedOutsideABuildingAsksToStartTheShootout()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowWeaponMenu");
        Assert.True(GM.WeaponsMenu.activeSelf);
        Assert.False(GM.MiniMap.activeSelf);

        // The second press closes the weapons menu outside a building and asks whether to enter
        // one, showing WI with the first weapon sprite.
        Program.Run("GameManager.ShowWeaponMenu");
        Assert.False(GM.WeaponsMenu.activeSelf);
        Assert.True(GM.WI.gameObject.activeSelf);
        Assert.Equal("Weapon_1", GM.WI.GetComponent<UISprite>().spriteName);
        Assert.StartsWith("Do you want to enter the building", GM.POPM.TextLabel.text);
        Assert.True(GM.MiniMap.activeSelf);
    }

    [Fact]
    public void ShopOpensOnEitherTabAndCloses()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowShopMenuTab_1");
        ShopScript Shop = GM.ShopMenu.GetComponent<ShopScript>();
        Assert.True(GM.ShopMenu.activeSelf && Shop.Tab1.activeSelf);
        Assert.False(Shop.Tab2.activeSelf || GM.PauseMenu.activeSelf || GM.MiniMap.activeSelf);

        Program.Run("GameManager.CloseShop");
        Assert.False(GM.ShopMenu.activeSelf || GM.Paused);

        Program.Run("GameManager.ShowShopMenuTab_2");
        Assert.True(Shop.Tab2.activeSelf);
        Assert.False(Shop.Tab1.activeSelf);

        // Tab_2 pressed while the shop is open acts as a toggle and closes it.
        Program.Run("GameManager.ShowShopMenuTab_2");
        Assert.False(GM.ShopMenu.activeSelf);
        Assert.True(GM.MiniMap.activeSelf);
    }

    [Fact]
    public void SkillUpgradesSpendSkillPoints()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowSkillsMenu");
        Program.Run("GameManager.UpgradeHealth");
        // A returning player has no skill points at first, so this upgrade leaves health at 1.
        Assert.Equal("1", GM.SkillMenuHealthLabel.text);

        GM.LevelUp();
        GM.LevelUp();
        Program.Run("GameManager.UpgradeHealth");
        Program.Run("GameManager.UpgradeStamina");
        Program.Run("GameManager.UpgradeAiming");

        // After two level-ups and three upgrades, level 3 with one point left. Stamina 105 at
        // stamina level 2 fits 100 plus 5 per level above 1, as level 3 gives 110 in StartTests.
        Assert.Equal(new[] { "2", "2", "2", "1", "3" }, new[] { GM.SkillMenuHealthLabel.text, GM.SkillMenuStaminaLabel.text, GM.SkillMenuAimingLabel.text, GM.SkillMenuSkillPointsLabel.text, GM.SkillMenuLevelLabel.text });
        Assert.Equal(105, GM.PM.PlayerStamina);
        // The aiming level is written to PlayerPrefs as soon as it is upgraded.
        Assert.Equal(2, PlayerPrefs.GetInt("Player_Aiming"));
    }

    [Fact]
    public void MissionsMenuOpensAndCloses()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowMissionsMenu");
        // Opening the missions menu pauses the game without the pause menu. Closing it with the
        // same button unpauses.
        Assert.True(GM.MissionsMenu.activeSelf && GM.Paused);
        Assert.False(GM.PauseMenu.activeSelf || GM.MiniMap.activeSelf);

        Program.Run("GameManager.ShowMissionsMenu");
        Assert.False(GM.MissionsMenu.activeSelf || GM.Paused);
        Assert.True(GM.MiniMap.activeSelf);
    }

    [Fact]
    public void RealEstateMenuOpensOnItsFirstTab()
    {
        GameManager GM = Play.Start();
        Program.Run("GameManager.ShowRealEstateMenu");

        Assert.True(GM.RealEstateMenu.activeSelf && GM.REM.Tab1.activeSelf);
        Assert.False(GM.REM.Tab2.activeSelf || GM.RealEstateDoneMenu.activeSelf || GM.PauseMenu.activeSelf);
    }

    [Fact]
    public void FacebookPaysItsBonusOnceAndQuitEndsTheGame()
    {
        GameManager GM = Play.Start();
        bool Quit = false;
        Action OnQuit = () => Quit = true;

        string Output = Play.Printed(() =>
        {
            Program.Run("GameManager.OpenFacebook");
            // The second OpenFacebook must not pay again: money goes from 1000 to 1050 only once,
            // shown with a dot as "1.050".
            Program.Run("GameManager.OpenFacebook");
            Program.Run("GameManager.MoreGames");
        });
        // The quitting handler is attached only around QuitGame so it does not stay on
        // Application.quitting for later tests.
        Application.quitting += OnQuit;
        Program.Run("GameManager.QuitGame");
        Application.quitting -= OnQuit;

        Assert.Equal("1.050", GM.MoneyLabel.text);
        Assert.Equal(1050, PlayerPrefs.GetInt("Money"));
        Assert.Contains("Open URL: https://www.facebook.com/", Output);
        Assert.Contains("Open URL: https://play.google.com/store/apps/developer", Output);
        Assert.True(Quit);
    }
}
