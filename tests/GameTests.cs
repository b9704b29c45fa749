/*
 * Plays the level scene through the Play helpers. Each test sets up a level, drives it with
 * "call", "set" and "wait" command strings, and then checks UI objects, PlayerPrefs keys and
 * Unity's global render and time settings. Several tests follow one chain: a kill count fills the
 * enemy counter and saves the reward and star prefs, and the panels show after a timed delay.
 * KillAll drives every level completion, so the enemy total a level reports decides how many calls
 * finish it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Jobs 28 to 34: the level in play.
public class GameTests : Play
{
    /// <summary>
    /// Sends OnEnemyKilled the given number of times in one Run, so passing a level's total enemy
    /// count completes that level.
    /// </summary>
    static void KillAll(int enemies)
    {
        Run(Enumerable.Repeat("call GameManager OnEnemyKilled", enemies).ToArray());
    }

    [Fact]
    public void LevelStartSetsUpTheLevel()
    {
        Menu();
        // The selected level index must be stored before the Game scene loads, or the level setup
        // would read whatever index was stored last.
        PlayerPrefs.SetInt("SELECTEDLEVELINDEX", 1);
        SceneManager.LoadScene("Game");
        // Captures the log across two frames of waiting, so the start event is seen once the level
        // has finished setting up.
        Assert.Contains("Analytics: 1.0_LevelStart_1", Output("wait 0", "wait 0"));
        GameManager game = Get<GameManager>();
        Assert.Equal(Obj("playerSpawnPoints[0]").transform.position, Obj("Player").transform.position);
        Assert.True(Active("enemySpawners[0]") && Active("environments[1]"));
        Assert.True(RenderSettings.fog);
        // Fog is compared channel by channel as hex bytes over 255, so 0x58 gives 88/255 for each
        // of red, green and blue.
        Assert.Equal(new Color(0x58 / 255f, 0x58 / 255f, 0x58 / 255f, 1), RenderSettings.fogColor);
        Assert.Same(game.skyboxMaterials[1], RenderSettings.skybox);
        Assert.Equal("0/6", Text("enemyKilledText"));
        Assert.Equal("目标时间: 4:30", Text("secondObjectiveText"));
        Assert.Equal("5", Text("healthKitAmountText"));
        // Level 1 opens on its cut scene with play and crosshair hidden, and skipping the cut
        // scene swaps all three.
        Assert.True(Active("cutScene") && !Active("gamePlay") && !Active("crossHair"));
        Run("call GamePlayController _SkipButton");
        Assert.True(!Active("cutScene") && Active("gamePlay") && Active("crossHair"));
    }

    [Fact]
    public void LevelTwoStartsInPlayWithItsOwnSpawnAndFog()
    {
        Level(2);
        Assert.True(Active("gamePlay") && !Active("cutScene"));
        Assert.Equal(Obj("playerSpawnPoints[1]").transform.position, Obj("Player").transform.position);
        Assert.Equal("0/8", Text("enemyKilledText"));
        Assert.Equal(new Color(0x1C / 255f, 0x1A / 255f, 0x17 / 255f, 1), RenderSettings.fogColor);
    }

    [Fact]
    public void KillingEveryEnemyCompletesTheLevel()
    {
        Level(1);
        KillAll(5);
        Assert.Equal("5/6", Text("enemyKilledText"));
        // After five of the six kills, bullet time is still off; only the last kill switches it
        // on.
        Assert.False(Get<GameManager>().activateBulletTime);
        Run("call GameManager OnEnemyKilled");
        Assert.True(Get<GameManager>().activateBulletTime);
        // CASH 350 is the 200 starting cash plus the 150 reward shown on screen, and GOLD 25 is 20
        // plus 5. LEVEL-2 set to 1 unlocks the next level, and three stars are stored.
        Assert.Equal(new[] { 350, 25, 1, 3 }, new[] { Pref("CASH"), Pref("GOLD"), Pref("LEVEL-2"), Pref("LEVEL-1STAR") });
        Assert.Equal(new[] { "150", "5" }, new[] { Text("cashRewardText"), Text("goldRewardText") });
        // The complete panel waits two seconds after the last kill, then hides the game canvas and
        // freezes time.
        Assert.False(Active("levelCompletePanel"));
        Run("wait 2");
        Assert.True(Active("levelCompletePanel") && Active("star_3") && !Active("uiCanvas"));
        Assert.Equal(0f, Time.timeScale);
    }

    // Both objectives give 3 stars; one gives 2 or keeps a stored 3; none keeps a stored 3 or 2,
    // else 1. The time objective is missed once the timer has run out (level 1: 100 s).
    [Theory]
    [InlineData(1, 60, 0, 0, 0, 3)]
    [InlineData(1, 59, 0, 0, 0, 2)]
    [InlineData(1, 59, 0, 0, 3, 3)]
    [InlineData(1, 60, 0, 101, 0, 2)]
    [InlineData(1, 59, 0, 101, 0, 1)]
    [InlineData(1, 59, 0, 101, 2, 2)]
    [InlineData(1, 59, 0, 101, 3, 3)]
    [InlineData(2, 59, 3, 0, 0, 2)]
    [InlineData(2, 60, 3, 0, 0, 3)]
    public void StarsFollowTheTwoObjectives(int level, int hitPoints, int headShots, int seconds, int stored, int stars)
    {
        Level(level);
        PlayerPrefs.SetInt("LEVEL-" + level + "STAR", stored);
        Run("wait " + seconds, "set FPSPlayer hitPoints " + hitPoints, "set GameManager headShots " + headShots);
        KillAll(Get<GameManager>().totalEnemies);
        // Example: the row 1, 59, 0, 101, 2 runs past level 1's timer and ends under 60 hit
        // points, so it meets neither objective and keeps the stored 2.
        Assert.Equal(stars, Pref("LEVEL-" + level + "STAR"));
        Run("wait 2");
        // The first star always shows; the second needs at least 2 stars and the third needs 3.
        Assert.Equal(new[] { true, stars > 1, stars > 2 }, new[] { "star_1", "star_2", "star_3" }.Select(Active));
    }

    // The purchase offer follows levels 2 and 5 once their promotion gun was accepted.
    [Theory]
    [InlineData(2, "ASSUALTPROMOTION", 2, "assualtPromotionPanel", true)]
    [InlineData(2, "ASSUALTPROMOTION", 1, "assualtPromotionPanel", false)]
    [InlineData(5, "SNIPERPROMOTION", 2, "sniperPromotionPanel", true)]
    public void PromotionOfferAfterLevelsTwoAndFive(int level, string flag, int value, string panel, bool offered)
    {
        Level(level);
        PlayerPrefs.SetInt(flag, value);
        // Eight kills, the total that level 2 shows as 0/8, end the level.
        KillAll(8);
        Run("wait 2");
        Assert.Equal(offered, Active(panel));
        // A flag of 2 marks an accepted promotion; showing the offer moves the flag to 3, and any
        // other value is left as it was.
        Assert.Equal(offered ? 3 : value, Pref(flag));
        Run("call GameManager _CloseButton");
        Assert.False(Active("assualtPromotionPanel") || Active("sniperPromotionPanel"));
    }

    [Fact]
    public void PurchaseInTheGameUnlocksOnlyWhenPaid()
    {
        Level(2);
        // The store answers not paid by default, so the unlock is only logged as failed and MK16
        // stays 0.
        Assert.Contains("Purchase of unlockmk16 failed", Output("call GameManager PurchaseUnlockMK16"));
        Assert.Equal(0, Pref("MK16"));
        UnityEngine.Purchasing.Store.paid = true;
        Run("call GameManager PurchaseUnlockMK16");
        // A paid unlock sets ownership and raises MK16DAMAGELEVEL to 5.
        Assert.Equal(new[] { 1, 5 }, new[] { Pref("MK16"), Pref("MK16DAMAGELEVEL") });
    }

    [Fact]
    public void PlayerDeathFailsTheLevel()
    {
        Level(1);
        Run("call GameManager ShowLevelFail");
        // The fail panel is not shown at once but half a second after the call.
        Assert.False(Active("levelFailPanel"));
        Run("wait 0.5");
        Assert.True(Active("levelFailPanel") && !Active("uiCanvas"));
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void PauseStopsTheTimerAndResumeGoesOn()
    {
        Level(1);
        Run("call GameManager _PauseButton");
        Assert.True(Active("pausePanel") && !Active("uiCanvas"));
        Assert.Equal(0f, Time.timeScale);
        // Waiting 101 seconds while paused is longer than level 1's 100-second timer. Three stars
        // after resuming show that the timer stood still while time was frozen.
        Run("wait 101", "call GameManager _ResumeButton");
        Assert.True(Active("gamePlayPanel") && Active("uiCanvas") && !Active("pausePanel"));
        Assert.Equal(1f, Time.timeScale);
        KillAll(6);
        Assert.Equal(3, Pref("LEVEL-1STAR"));
    }

    [Fact]
    public void RestartQuitAndNextLeaveTheLevel()
    {
        Level(1);
        GameManager first = Get<GameManager>();
        Run("call GameManager _PauseButton", "call GameManager _RestartButton");
        Assert.Equal("Game", SceneManager.GetActiveScene().name);
        // A restart loads the Game scene again, so GameManager.Instance must be a new object, and
        // time runs again at scale 1.
        Assert.NotSame(first, GameManager.Instance);
        Assert.Equal(1f, Time.timeScale);
        Run("call GameManager _QuitButton", "wait 0");
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.True(Active("mainMenuPanel"));
        PlayerPrefs.SetInt("SELECTEDLEVELINDEX", 1);
        Load("Game");
        Run("call GameManager _NextButton", "wait 0");
        Assert.True(Active("levelSelectionPanel") && !Active("mainMenuPanel"));
        // Next returns to the level map in the menu, and by then NEXTBUTTONPRESSED reads 0.
        Assert.Equal(0, Pref("NEXTBUTTONPRESSED"));
    }

    [Fact]
    public void HealthKitRestoresFullHealthWhileOneIsLeft()
    {
        Level(1);
        PlayerPrefs.SetInt("HEALTHKIT", 1);
        Run("set FPSPlayer hitPoints 45", "call GameManager UpdatePlayerHealth 45");
        // The fill is hit points over 100, so 45 hit points give 0.45, checked to three decimals.
        Assert.Equal(0.45f, Obj("healthFillImage").GetComponent<UnityEngine.UI.Image>().fillAmount, 3);
        Run("call GameManager _HealthKitButton");
        Assert.Equal(100f, Get<FPSPlayer>().hitPoints);
        Assert.Equal(1f, Obj("healthFillImage").GetComponent<UnityEngine.UI.Image>().fillAmount);
        Assert.Equal("0", Text("healthKitAmountText"));
        Run("set FPSPlayer hitPoints 45", "call GameManager _HealthKitButton");
        // With no kits left, the button leaves health at 45 and the stored count at 0.
        Assert.Equal(45f, Get<FPSPlayer>().hitPoints);
        Assert.Equal(0, Pref("HEALTHKIT"));
        Run("call GameManager ShowHeadShotText");
        Assert.True(Active("headShotText"));
    }

    // Weapons 6 to 10 each have a scope sprite; another weapon keeps the last one.
    [Theory]
    [InlineData(6, 0)]
    [InlineData(7, 1)]
    [InlineData(8, 2)]
    [InlineData(9, 3)]
    [InlineData(10, 4)]
    public void ScopeShowsTheSpriteOfTheWeapon(int weapon, int sprite)
    {
        Level(1);
        // Choosing weapon 3 after a scoped weapon must keep the sprite that weapon set; the sprite
        // index is the weapon number minus 6.
        Run("set PlayerWeapons currentWeapon " + weapon, "call GameManager EnableScopeImage", "set PlayerWeapons currentWeapon 3", "call GameManager EnableScopeImage");
        Assert.Same(Get<GameManager>().scopeSprites[sprite], Obj("scopeSprite").GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.True(Active("scopeImage") && !Active("scopes[0]"));
        Run("call GameManager DiableScopeImage");
        Assert.True(!Active("scopeImage") && Active("scopes[29]"));
    }

    [Fact]
    public void OneMusicControllerAcrossScenesSilentWhileSoundIsOff()
    {
        Level(1);
        MusicController music = MusicController.Instance;
        Assert.Equal("Sound: bonusAudioClip\nSound: powerUpAudioClip\nSound: headShotClip\n", Output("call MusicController PlayBonusSound", "call MusicController PlayPowerUpSound", "call MusicController PlayHeadShotSound").Replace("\r", ""));
        Run("call GameManager _QuitButton", "wait 0");
        // The controller survives the scene change as the same instance, and only one object with
        // its name exists afterwards.
        Assert.Same(music, MusicController.Instance);
        Assert.Single(GameObject.all, go => go.name == "MusicController");
        PlayerPrefs.SetInt("SOUND", 0);
        // With SOUND at 0, none of the play calls writes to the log.
        Assert.Equal("", Output("call MusicController PlayButtonSound", "call MusicController PlayHeadShotSound"));
    }

    [Fact]
    public void ParticlesRunOnRealTimeWhileTheGameIsFrozen()
    {
        Level(1);
        KillAll(6);
        Run("wait 2", "wait 0");
        Assert.Equal(0f, Time.timeScale);
        float time = Get<ParticleSystem>().time;
        Run("wait 1");
        // The particle system advances one second of real time over "wait 1" while timeScale is 0,
        // checked to two decimals.
        Assert.Equal(1f, Get<ParticleSystem>().time - time, 2);
    }
}
