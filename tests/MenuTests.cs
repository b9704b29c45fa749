/*
 * Covers launch and the main menu. The preloader sets frame settings, turns its spinner and opens
 * MainMenu. Each MainMenu load counts starts in COUNT and, on the first run, writes the default
 * prefs. Other tests press menu buttons and check the panels, the cash, gold and energy prefs and
 * texts, and the log lines that sound, ads and the store write. UnityEngine.Purchasing.Store.paid
 * decides whether a purchase succeeds, and a test sets it when it needs a paid purchase.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 1 to 11: launch and the main menu.
public class MenuTests : Play
{
    [Fact]
    public void LaunchLoadsTheMenuAfterOneAndAHalfSeconds()
    {
        Load("Preloader");
        float angle = Obj("Spinner").transform.eulerAngles.z;
        Run("wait 1.3");
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // After 1.3 seconds the spinner is expected 390 degrees on, which the modulo turns into 30
        // degrees past its starting angle.
        Assert.Equal((angle + 39 * 10) % 360, Obj("Spinner").transform.eulerAngles.z, 3);
        Assert.Equal("Preloader", SceneManager.GetActiveScene().name);
        // The scene is still the preloader at 1.3 seconds and MainMenu by 1.5 seconds.
        Run("wait 0.2");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void FirstRunSetsUpThePlayerAndCountsEveryMenuStart()
    {
        Load("MainMenu");
        Assert.Equal(new[] { 1, 1, 1 }, new[] { Pref("FIRSTTIME"), Pref("MUSIC"), Pref("SOUND") });
        Assert.Equal("MP5", PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"));
        Assert.Equal("AS50", PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"));
        Assert.Equal(1, Pref("PRIMARYWEAPON"));
        Assert.Equal(6, Pref("SECONDARYWEAPON"));
        // The first run writes 40 keys ending in LEVEL, the weapon upgrade levels, with burst
        // starting at 0 for the MP5 and 1 for the MSR.
        Assert.Equal(40, PlayerPrefs.prefs.Keys.Count(key => key.EndsWith("LEVEL")));
        Assert.Equal(0, Pref("MP5BURSTLEVEL"));
        Assert.Equal(1, Pref("MSRBURSTLEVEL"));
        Assert.True(Active("firstTimePanel"));
        Assert.Equal(1, Pref("COUNT"));
        Load("MainMenu");
        // Every MainMenu load adds one to COUNT, and the first-time panel shows only on the first.
        Assert.Equal(2, Pref("COUNT"));
        Assert.False(Active("firstTimePanel"));
        Assert.True(Active("mainMenuPanel"));
    }

    [Fact]
    public void WelcomeRewardAddsTheStartingAmounts()
    {
        Menu();
        // The starting amounts are 200 cash, 20 gold, 5 grenades, 5 health kits and 80 energy.
        Assert.Equal(new[] { 200, 20, 5, 5, 80 }, new[] { Pref("CASH"), Pref("GOLD"), Pref("GRENADE"), Pref("HEALTHKIT"), Pref("ENERGY") });
        Assert.True(Active("mainMenuPanel"));
        Assert.False(Active("firstTimePanel"));
        Assert.Equal(new[] { "200", "20", "80" }, new[] { Text("cashText"), Text("goldText"), Text("energyText") });
    }

    // The offer shows at the start where COUNT reaches 11, only while a gun is locked.
    [Theory]
    [InlineData(10, 0, 1, true)]
    [InlineData(10, 1, 0, true)]
    [InlineData(10, 1, 1, false)]
    [InlineData(9, 0, 0, false)]
    public void BundleOfferAtTheEleventhStartWhileAGunIsLocked(int count, int mk16, int dragonOv, bool offered)
    {
        Menu();
        PlayerPrefs.SetInt("COUNT", count);
        PlayerPrefs.SetInt("MK16", mk16);
        PlayerPrefs.SetInt("DragonOv", dragonOv);
        Load("MainMenu");
        Assert.Equal(offered, Active("megaPackPanel"));
        // The character model is hidden while the offer panel is open and comes back when it
        // closes.
        Assert.Equal(!offered, Active("character"));
        // Example: COUNT 10 becomes 11 on load; with MK16 or DragonOv still 0, the offer shows and
        // COUNT is reset to 0. From 9 it only rises to 10.
        Assert.Equal(offered ? 0 : count + 1, Pref("COUNT"));
        Run("call MainMenuManager _CloseMegaPackPanel");
        Assert.False(Active("megaPackPanel"));
        Assert.True(Active("character"));
    }

    [Fact]
    public void MusicAndSoundSwitchOffAndStayOffAtTheNextStart()
    {
        Menu();
        Run("call MainMenuManager _SettingButton");
        Assert.True(Active("settingPanel"));
        // The argument names the off button being toggled; music off mutes the BackgroundMusic
        // source and stores 0.
        Run("call MainMenuManager _MusicButton musicOFFButton");
        Assert.Equal(0, Pref("MUSIC"));
        Assert.True(Obj("BackgroundMusic").GetComponent<AudioSource>().mute);
        // With sound turned off, the button presses that follow write no "Sound:" log line.
        Assert.DoesNotContain("Sound:", Output("call MainMenuManager _SoundButton soundOFFButton", "call MainMenuManager _SettingButton"));
        Assert.Equal(0, Pref("SOUND"));
        Load("MainMenu");
        // The next menu start reads the stored 0 values and shows both off buttons with the music
        // still muted.
        Assert.True(Active("musicOFFButton"));
        Assert.True(Active("soundOFFButton"));
        Assert.True(Obj("BackgroundMusic").GetComponent<AudioSource>().mute);
        Run("call MainMenuManager _MusicButton musicOFFButton");
        Assert.Equal(1, Pref("MUSIC"));
        Assert.False(Obj("BackgroundMusic").GetComponent<AudioSource>().mute);
        // Turning sound back on plays the button clip right away.
        Assert.Contains("Sound: buttonAudioClip", Output("call MainMenuManager _SoundButton soundOFFButton"));
        Assert.Equal(1, Pref("SOUND"));
    }

    [Fact]
    public void RateMorePrivacyAndQuit()
    {
        Menu();
        // The rate link is built from Application.identifier.
        Assert.Contains("https://play.google.com/store/apps/details?id=" + Application.identifier, Output("call MainMenuManager _RateButton"));
        Assert.Contains("Ad: more games", Output("call MainMenuManager _MoreButton"));
        Assert.Contains("Ad: privacy policy", Output("call MainMenuManager _PrivacyButton"));
        Run("call MainMenuManager _QuitButton");
        Assert.True(Active("quitPanel"));
        bool quit = false;
        // Yes is checked through the Application.quitting event.
        Application.quitting += () => quit = true;
        Run("call MainMenuManager _YesButton");
        Assert.True(quit);
    }

    // A shop opens over the panel and stops its manager until the shop closes.
    [Theory]
    [InlineData("_WeaponShopButton", "weaponShopPanel", "_CashShopButton", "cashShopPanel", "_BackFromCashShopButton", true)]
    [InlineData("_WeaponShopButton", "weaponShopPanel", "_EnergyShopButton", "energyShopPanel", "_BackFromEnergyShopButton", true)]
    [InlineData("_PlayButton", "levelSelectionPanel", "_GoldShopButton", "goldShopPanel", "_BackFromGoldShopButton", false)]
    public void CurrencyShopsOpenOverThePanelAndPauseItsManager(string open, string panel, string shop, string shopPanel, string back, bool paused)
    {
        Menu();
        Run("call MainMenuManager " + open, "call MainMenuManager " + shop);
        Assert.True(Active(panel) && Active(shopPanel));
        // The weapon shop's manager is turned off while a cash or energy shop covers it, but the
        // level map's manager stays on under the gold shop.
        Assert.Equal(!paused, Obj(panel).GetComponent<Behaviour>().enabled);
        Run("call MainMenuManager " + back);
        Assert.False(Active(shopPanel));
        Assert.True(Active(panel) && Obj(panel).GetComponent<Behaviour>().enabled);
    }

    [Fact]
    public void ShopsPauseUpgradeAndMissionScreensAndGoldClosesEnergyToo()
    {
        Menu();
        Run("call MainMenuManager _PlayButton", "call LevelSelectionManager _LevelButton 1", "call MainMenuManager _EnergyShopButton", "call MainMenuManager _GoldShopButton");
        Assert.False(Get<MissionSelectionManager>().enabled);
        Run("call MainMenuManager _BackFromGoldShopButton");
        // Closing the gold shop also closes the energy shop under it and turns the mission manager
        // back on.
        Assert.False(Active("goldShopPanel") || Active("energyShopPanel"));
        Assert.True(Get<MissionSelectionManager>().enabled);
        Run("call MissionSelectionManager _UpgradePrimaryWeaponButton", "call MainMenuManager _CashShopButton");
        Assert.False(Get<WeaponUpgradeManager>().enabled);
        Run("call MainMenuManager _BackFromCashShopButton");
        Assert.True(Get<WeaponUpgradeManager>().enabled);
    }

    [Fact]
    public void BuyEnergyWithGoldOrGoToTheGoldShop()
    {
        Menu();
        Run("call MainMenuManager _SettingButton", "call MainMenuManager _BuyEnergyButton");
        // Energy costs 15 gold for 50: gold 20 becomes 5 and energy 80 becomes 130.
        Assert.Equal(5, Pref("GOLD"));
        Assert.Equal(130, Pref("ENERGY"));
        Assert.True(Active("mainMenuPanel"));
        Run("call MainMenuManager _BuyEnergyButton");
        Assert.Equal(5, Pref("GOLD"));
        Assert.Equal(130, Pref("ENERGY"));
        // With 5 gold left the purchase fails, nothing changes and the gold shop opens.
        Assert.True(Active("goldShopPanel"));
    }

    [Theory]
    [InlineData("_FreeCashButton", "CASH", 250)]
    [InlineData("_FreeGoldButton", "GOLD", 30)]
    [InlineData("_FreeEnergyButton", "ENERGY", 90)]
    [InlineData("_FreeMK16Button", "MK16DAMAGELEVEL", 5)]
    [InlineData("_FreeDragonOvButton", "DragonOvRANGELEVEL", 5)]
    public void VideoRewardPaysWhatItsButtonAsked(string button, string key, int expected)
    {
        Menu();
        Assert.Contains("Ad: rewarded video", Output("call MainMenuManager " + button));
        // Worked: CASH 250 is 200 plus 50, GOLD 30 is 20 plus 10 and ENERGY 90 is 80 plus 10,
        // while the gun rewards set the level to 5.
        Assert.Equal(expected, Pref(key));
        Assert.Equal(Pref("CASH").ToString(), Text("cashText"));
    }

    [Fact]
    public void VideoRewardPaysOncePerFlag()
    {
        Menu();
        Run("call MainMenuManager _mega_packButton");
        Assert.Equal(new[] { 1, 1, 5, 5, 0 }, new[] { Pref("MK16"), Pref("DragonOv"), Pref("MK16BULLETSLEVEL"), Pref("DragonOvDAMAGELEVEL"), Pref("MK16BURSTLEVEL") });
        Run("call MainMenuManager _FreeCashButton", "call MainMenuManager _FreeGoldButton");
        // Each free button, pressed after the mega pack, still pays only its own amount.
        Assert.Equal(250, Pref("CASH"));
        Assert.Equal(30, Pref("GOLD"));
    }

    // The store answers not paid: nothing is granted and each failure is logged.
    [Fact]
    public void UnpaidPurchasesGrantNothing()
    {
        Menu();
        Run("call MainMenuManager _WeaponShopButton");
        string output = Output("call MainMenuManager _CashBundle01", "call MainMenuManager _CashBundle02", "call MainMenuManager _CashBundle03",
            "call MainMenuManager _GoldBundle01", "call MainMenuManager _GoldBundle02", "call MainMenuManager _GoldBundle03",
            "call WeaponShopManager PurchaseUnlockMK16", "call WeaponShopManager PurchaseUnlockDragonOv");
        // Splitting on "failed" gives one more piece than there are matches, so 8 means one
        // failure for each of the eight purchases.
        Assert.Equal(8, output.Split("failed").Length - 1);
        Assert.Equal(new[] { 200, 20, 0, 0 }, new[] { Pref("CASH"), Pref("GOLD"), Pref("MK16"), Pref("DragonOv") });
        // The unowned gun's buy button stays shown.
        Assert.True(Active("assualtBuyButton[3]"));
    }

    // Set paid by the test itself, each product's grant is made.
    [Theory]
    [InlineData("MainMenuManager _CashBundle01", "CASH", 1200)]
    [InlineData("MainMenuManager _CashBundle02", "CASH", 5200)]
    [InlineData("MainMenuManager _CashBundle03", "CASH", 10200)]
    [InlineData("MainMenuManager _GoldBundle01", "GOLD", 120)]
    [InlineData("MainMenuManager _GoldBundle02", "GOLD", 520)]
    [InlineData("MainMenuManager _GoldBundle03", "GOLD", 1020)]
    [InlineData("WeaponShopManager PurchaseUnlockMK16", "MK16", 1)]
    public void PaidPurchaseGrantsItsProduct(string call, string key, int expected)
    {
        Menu();
        UnityEngine.Purchasing.Store.paid = true;
        Run("call MainMenuManager _WeaponShopButton", "call " + call);
        // Each bundle is added to the start: 1000, 5000 or 10000 cash on 200, and 100, 500 or 1000
        // gold on 20.
        Assert.Equal(expected, Pref(key));
        Assert.Equal(new[] { Pref("CASH").ToString(), Pref("GOLD").ToString() }, new[] { Text("cashText"), Text("goldText") });
    }

    [Fact]
    public void PaidUnlockShowsTheGunOwnedInTheShop()
    {
        Menu();
        UnityEngine.Purchasing.Store.paid = true;
        Run("call MainMenuManager _WeaponShopButton", "call WeaponShopManager PurchaseUnlockDragonOv");
        Assert.Equal(new[] { 5, 5, 5, 1 }, new[] { Pref("DragonOvDAMAGELEVEL"), Pref("DragonOvBULLETSLEVEL"), Pref("DragonOvRANGELEVEL"), Pref("DragonOvBURSTLEVEL") });
        // After the unlock, the shop hides the gun's buy button and shows its equip button.
        Assert.False(Active("sniperBuyButton[2]"));
        Assert.True(Active("sniperEquipButton[3]"));
    }

    [Theory]
    [InlineData("_PlayButton", "levelSelectionPanel")]
    [InlineData("_WeaponShopButton", "weaponShopPanel")]
    [InlineData("_DailyBonusButton", "dailyRewardPanel")]
    [InlineData("_SpinWheelButton", "spinWheelPanel")]
    [InlineData("_BackToMainMenu", "mainMenuPanel")]
    public void MenuButtonsLeaveJustTheirPanelOpen(string button, string panel)
    {
        Menu();
        Run("call MainMenuManager _SettingButton", "call MainMenuManager " + button);
        string[] panels = { "mainMenuPanel", "settingPanel", "weaponShopPanel", "dailyRewardPanel", "spinWheelPanel", "levelSelectionPanel" };
        // Settings is opened first so that each button must close it, leaving only the named one
        // of the six panels active.
        Assert.Equal(new[] { panel }, panels.Where(Active));
    }
}
