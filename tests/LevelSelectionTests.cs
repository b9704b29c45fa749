/*
 * Drives the menu's level map and the mission briefing screen. Tests unlock levels and stars
 * through PlayerPrefs, open the map with _PlayButton, and then follow the panels and prefs as
 * pages, levels and briefing buttons are pressed. The star total BIGSTAR sets which map pages
 * open, and the briefing screen spends energy, cash and gold from the same prefs the menu shows.
 * Accepting a promotion changes the equipped-gun prefs, and the next main menu load puts the
 * earlier gun back.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 12 to 19: the level map and the mission briefing.
public class LevelSelectionTests : Play
{
    [Fact]
    public void LevelMapShowsUnlockedLevelsAndTheirStars()
    {
        Menu();
        PlayerPrefs.SetInt("LEVEL-2", 1);
        PlayerPrefs.SetInt("LEVEL-2STAR", 2);
        PlayerPrefs.SetInt("LEVEL-3", 1);
        PlayerPrefs.SetInt("LEVEL-3STAR", 3);
        Run("call MainMenuManager _PlayButton");
        // Level 1 needs no key; levels 2 and 3 are unlocked by their prefs, so only the fourth
        // slot keeps its lock.
        Assert.Equal(new[] { false, false, false, true }, new[] { "levels[0]", "levels[1]", "levels[2]", "levels[3]" }.Select(level => Active(level + "/LockImage")));
        Assert.Equal(new[] { true, true, false }, new[] { "StarFilled-1", "StarFilled-2", "StarFilled-3" }.Select(star => Active("levels[1]/" + star)));
        Assert.True(Active("levels[2]/StarFilled-3"));
        // BIGSTAR is the sum of the stored stars, here 2 plus 3.
        Assert.Equal(5, Pref("BIGSTAR"));
        Assert.Equal("5", Text("totalStarsText"));
    }

    [Fact]
    public void LevelThirtyLosesItsLockOnceUnlocked()
    {
        Menu();
        PlayerPrefs.SetInt("LEVEL-30", 1);
        Run("call MainMenuManager _PlayButton");
        // LEVEL-30 maps to slot 29, the last one, which loses its lock while slot 28 keeps it.
        Assert.False(Active("levels[29]/LockImage"));
        Assert.True(Active("levels[28]/LockImage"));
    }

    // A level adds its stars to BIGSTAR once: going from 1 to 3 stars, or 1 to 2 to 3, adds 3 in all.
    [Fact]
    public void StarCountsAreAddedToBigStarOnceEach()
    {
        Menu();
        PlayerPrefs.SetInt("LEVEL-1STAR", 1);
        PlayerPrefs.SetInt("LEVEL-2STAR", 1);
        // Opening the map a second time must not count the same stars again, so the total stays 1
        // plus 1.
        Run("call MainMenuManager _PlayButton", "call MainMenuManager _BackToMainMenu", "call MainMenuManager _PlayButton");
        Assert.Equal(2, Pref("BIGSTAR"));
        PlayerPrefs.SetInt("LEVEL-1STAR", 3);
        PlayerPrefs.SetInt("LEVEL-2STAR", 2);
        Run("call MainMenuManager _BackToMainMenu", "call MainMenuManager _PlayButton", "call MainMenuManager _BackToMainMenu", "call MainMenuManager _PlayButton");
        // From 2, raising level 1 from 1 to 3 adds 2 and raising level 2 from 1 to 2 adds 1,
        // giving 5. The extra visits add nothing more.
        Assert.Equal(5, Pref("BIGSTAR"));
        // This key records that level 1 has been paid its three-star count.
        Assert.Equal(1, Pref("LEVEL-1THREESTARAWARDED"));
        PlayerPrefs.SetInt("LEVEL-2STAR", 3);
        Run("call MainMenuManager _BackToMainMenu", "call MainMenuManager _PlayButton");
        // Raising level 2 from 2 to 3 adds the last star, giving 6, and the text shows the same
        // number.
        Assert.Equal(6, Pref("BIGSTAR"));
        Assert.Equal("6", Text("totalStarsText"));
    }

    // The 11-20 page unlocks at 22 stars and the 21-30 page at 44.
    [Theory]
    [InlineData(21, true, true)]
    [InlineData(22, false, true)]
    [InlineData(44, false, false)]
    public void PagesAndTheirStarGates(int bigStar, bool locked11, bool locked21)
    {
        Menu();
        PlayerPrefs.SetInt("BIGSTAR", bigStar);
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _NextButton");
        Assert.True(Active("level11_20Panel") && !Active("level1_10Panel"));
        // Example: 21 stars keep page 11-20 locked, while 22 open it; page 21-30 opens only at 44.
        Assert.Equal(locked11, Active("level11_20LockPanel"));
        Run("call LevelSelectionManager _NextButton");
        // Moving on hides the previous page's lock panel, so only the current page's lock can
        // show.
        Assert.True(Active("level21_30Panel") && !Active("level11_20Panel") && !Active("level11_20LockPanel"));
        Assert.Equal(locked21, Active("level21_30LockPanel"));
        // The next button hides on the last page, and the previous button hides on the first.
        Assert.False(Active("nextButton"));
        Run("call LevelSelectionManager _PreviousButton");
        Assert.Equal(locked11, Active("level11_20LockPanel"));
        Run("call LevelSelectionManager _PreviousButton");
        Assert.True(Active("level1_10Panel") && !Active("level11_20Panel") && !Active("previousButton"));
    }

    [Fact]
    public void ChoosingALevelOpensTheBriefingOnlyWhenUnlocked()
    {
        Menu();
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 3");
        // A locked level still stores its index, but the briefing does not open.
        Assert.Equal(3, Pref("SELECTEDLEVELINDEX"));
        Assert.False(Active("missionSelectionPanel"));
        Run("call LevelSelectionManager _LevelButton 1");
        Assert.True(Active("missionSelectionPanel"));
        Assert.False(Active("levelSelectionPanel"));
    }

    [Fact]
    public void BriefingShowsObjectivesLoadoutAndConsumables()
    {
        Menu();
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1");
        Assert.Equal("任务 1", Text("missionNumberText"));
        Assert.Equal("目标时间: 4:30", Text("secondObjectiveText"));
        Assert.Equal("结束时剩余 60% 血量", Text("thirdObjectiveText"));
        // The shown model index is the weapon number minus one: MP5 is 1, so primaryWeapons[0],
        // and AS50 is 6, so secondaryWeapons[5]. Only these two of all weapon models are active.
        Assert.Equal(new[] { "primaryWeapons[0]", "secondaryWeapons[5]" }, GameObject.all.Where(go => go.name.Contains("aryWeapons[") && go.activeSelf).Select(go => go.name));
        Assert.Equal("5", Text("grenadeAmountText"));
        Assert.Equal("5", Text("healthKitAmountText"));
    }

    // Offered once, on the first visit; accepting equips the gun until the next menu start.
    [Theory]
    [InlineData(2, "assualtPromotionPanel", "ASSUALTPROMOTION", "PRIMARY", "MK16", 5, "MP5", 1)]
    [InlineData(5, "sniperPromotionPanel", "SNIPERPROMOTION", "SECONDARY", "DragonOv", 9, "AS50", 6)]
    public void PromotionAcceptedEquipsTheGunUntilTheNextMenuStart(int level, string panel, string flag, string slot, string gun, int number, string previous, int previousNumber)
    {
        Menu();
        PlayerPrefs.SetInt("LEVEL-" + level, 1);
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton " + level);
        Assert.True(Active(panel));
        // While the offer is up, the mission number text is still null; it is filled once the
        // offer is answered.
        Assert.Null(Text("missionNumberText"));
        Run("call MissionSelectionManager _FreeButton");
        Assert.False(Active(panel));
        // Accepting sets the flag to 2, the value the game level reads to show the purchase offer
        // after the level.
        Assert.Equal(2, Pref(flag));
        Assert.Equal(gun, PlayerPrefs.GetString(slot + "EQUIPPEDWEAPON"));
        Assert.Equal(number, Pref(slot + "WEAPON"));
        Assert.Equal(5, Pref(gun + "RANGELEVEL"));
        Assert.Equal("任务 " + level, Text("missionNumberText"));
        Load("MainMenu");
        // Loading the main menu puts back the earlier gun and number and deletes the PREVIOUS key
        // that held them.
        Assert.Equal(previous, PlayerPrefs.GetString(slot + "EQUIPPEDWEAPON"));
        Assert.Equal(previousNumber, Pref(slot + "WEAPON"));
        Assert.False(PlayerPrefs.HasKey("PREVIOUS" + slot + "WEAPON"));
    }

    [Fact]
    public void PromotionDeclinedIsNotOfferedAgain()
    {
        Menu();
        PlayerPrefs.SetInt("LEVEL-2", 1);
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 2", "call MissionSelectionManager _CloseButton");
        Assert.False(Active("assualtPromotionPanel"));
        // Declining stores 1, so the offer is skipped when the level is chosen again and the MP5
        // stays equipped.
        Assert.Equal(1, Pref("ASSUALTPROMOTION"));
        Assert.Equal("MP5", PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"));
        Assert.Equal("任务 2", Text("missionNumberText"));
        Run("call MissionSelectionManager _BackToLevelSelection", "call LevelSelectionManager _LevelButton 2");
        Assert.False(Active("assualtPromotionPanel"));
        Assert.True(Active("primaryWeapons[0]"));
    }

    [Fact]
    public void StartSpendsEnergyThenLoadsTheGame()
    {
        Menu();
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MissionSelectionManager _StartButton");
        // Starting spends 5 energy, from the starting 80 down to 75.
        Assert.Equal(75, Pref("ENERGY"));
        Assert.Equal("75", Text("energyText"));
        Assert.True(Active("energyAnim"));
        // The energy animation runs for half a second, then the loading panel shows, and after
        // another half second the Game scene is active.
        Run("wait 0.5");
        Assert.False(Active("energyAnim"));
        Assert.True(Active("loadingPanel"));
        Run("wait 0.5");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void StartWithoutEnergyDoesNothing()
    {
        Menu();
        PlayerPrefs.SetInt("ENERGY", 4);
        // With 4 energy, one short of the cost of 5, the start does nothing even after a second.
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MissionSelectionManager _StartButton", "wait 1");
        Assert.Equal(4, Pref("ENERGY"));
        Assert.True(Active("missionSelectionPanel"));
        Assert.False(Active("energyAnim") || Active("loadingPanel"));
    }

    [Fact]
    public void LoadoutSwitchesAndOpensUpgradeShopAndLevels()
    {
        Menu();
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MissionSelectionManager _SwitchButton");
        // Switching swaps the two slots, both the gun names and their numbers 6 and 1.
        Assert.Equal("AS50", PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"));
        Assert.Equal("MP5", PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"));
        Assert.Equal(new[] { 6, 1 }, new[] { Pref("PRIMARYWEAPON"), Pref("SECONDARYWEAPON") });
        Assert.Equal("Secondary", Text("selectedWeaponText"));
        Assert.True(Active("primaryWeapons[5]") && Active("secondaryWeapons[0]"));
        Run("call MissionSelectionManager _UpgradeSecondaryWeaponButton");
        Assert.True(Active("weaponUpgradePanel") && !Active("missionSelectionPanel"));
        Assert.Equal("MP5", Text("weaponNameText"));
        // Each check re-enters the briefing from the map, because the previous button left the
        // briefing screen.
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MissionSelectionManager _UpgradePrimaryWeaponButton");
        Assert.Equal("AS50", Text("weaponNameText"));
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MissionSelectionManager _WeaponShopButton");
        Assert.True(Active("weaponShopPanel"));
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MissionSelectionManager _BackToLevelSelection");
        Assert.True(Active("levelSelectionPanel") && !Active("missionSelectionPanel"));
    }

    // A grenade costs 300 cash and a kit 30 gold; short, the currency's shop opens.
    [Theory]
    [InlineData("_BuyGrenadeButton", "CASH", 300, "GRENADE", "cashShopPanel")]
    [InlineData("_BuyHealthKitButton", "GOLD", 30, "HEALTHKIT", "goldShopPanel")]
    public void ConsumablesCostTheirPriceOrOpenTheShop(string button, string currency, int price, string item, string shop)
    {
        Menu();
        PlayerPrefs.SetInt(currency, price);
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MissionSelectionManager " + button);
        // Buying with exactly the price left leaves 0 and raises the item from its starting 5 to
        // 6.
        Assert.Equal(0, Pref(currency));
        Assert.Equal(6, Pref(item));
        Assert.Equal("6", Text(item == "GRENADE" ? "grenadeAmountText" : "healthKitAmountText"));
        Assert.False(Active(shop));
        Run("call MissionSelectionManager " + button);
        Assert.Equal(0, Pref(currency));
        Assert.Equal(6, Pref(item));
        // The second press cannot pay, so nothing changes and the shop for that currency opens.
        Assert.True(Active(shop));
    }
}
