/*
 * Runs one level of a shooter scene. On start it reads the selected level index from PlayerPrefs
 * and uses it to pick the time limit, spawn point, enemy spawner, enemy count, fog, skybox,
 * environment and objective labels. Public members let callers count kills and headshots, redraw
 * health and toggle the scope overlay, mostly through the static Instance, while Update runs the
 * level timer down during play. When the kill count reaches the enemy total, a coroutine scores
 * stars from two per-level goals, adds cash and gold, unlocks the next level and freezes time
 * behind the complete panel. Button handlers pause, resume, heal, buy and load scenes, resetting
 * Time.timeScale before each load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;

/// <summary>
/// Holds the per-level state that the scoring coroutine reads at the end: the timer, the kill and
/// headshot counts, and the pause, fail and complete flags. It also holds references to every UI
/// element it drives.
/// </summary>
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Assigned by MakeSingleton in Awake. Unity's null check treats a destroyed object as null, so
    /// once an earlier GameManager has been destroyed, a new one takes this slot instead of
    /// destroying itself.
    /// </summary>
    public static GameManager Instance;
    /// <summary>
    /// Parent UI object that ShowPanel hides along with the overlay panels; within this class only
    /// _ResumeButton switches it back on.
    /// </summary>
    public GameObject uiCanvas;
    /// <summary>
    /// Shown by _ResumeButton. It is not in ShowPanel's hide list, so showing another panel leaves
    /// its active state as it was.
    /// </summary>
    public GameObject gamePlayPanel;
    /// <summary>
    /// Overlay panels that ShowPanel switches between. Each of these is hidden before the requested
    /// panel is shown, so at most one of them is active right after a call.
    /// </summary>
    public GameObject pausePanel;
    public GameObject levelCompletePanel;
    public GameObject levelFailPanel;
    public GameObject loadingPanel;

    /// <summary>
    /// One-time offer panels shown at the end of ShowLevelComplete, depending on the
    /// ASSUALTPROMOTION and SNIPERPROMOTION PlayerPrefs values; _CloseButton hides both.
    /// </summary>
    public GameObject assualtPromotionPanel;
    public GameObject sniperPromotionPanel;

    /// <summary>
    /// Star icons that SetOneStar, SetTwoStars and SetThreeStars switch on cumulatively; this class
    /// never switches them off.
    /// </summary>
    public GameObject star_1;
    public GameObject star_2;
    public GameObject star_3;

    /// <summary>
    /// Enabled by ShowHeadShotText; this class never hides it again.
    /// </summary>
    public GameObject headShotText;

    /// <summary>
    /// Supplies hitPoints and maximumHitPoints for scoring and healing, is moved to the level's
    /// spawn point in InitLevel, and reports the current weapon number when the scope opens.
    /// </summary>
    public FPSPlayer player;

    /// <summary>
    /// The kill counter reads killed/total, e.g. 3/8. The kit and grenade labels mirror the
    /// HEALTHKIT and GRENADE PlayerPrefs counts and change only when UpdateText runs.
    /// </summary>
    public Text enemyKilledText;
    public Text healthKitAmountText;
    public Text grenadeAmountText;

    /// <summary>
    /// Filled once by InitMissions. The first label always reads the same line; the second and
    /// third describe the level's two bonus goals that ShowLevelComplete later checks.
    /// </summary>
    public Text firstObjectiveText;
    public Text secondObjectiveText;
    public Text thirdObjectiveText;

    /// <summary>
    /// Set to the fixed reward amounts in each ShowLevelComplete case; in every case these strings
    /// must equal the amounts added to CASH and GOLD.
    /// </summary>
    public Text cashRewardText;
    public Text goldRewardText;

    /// <summary>
    /// Filled image whose fillAmount is hit points divided by 100, so 100 hit points is a full bar.
    /// </summary>
    public Image healthFillImage;

    /// <summary>
    /// Full-screen scope overlay shown while aiming; scopeSprite is the image whose sprite
    /// EnableScopeImage swaps for each weapon.
    /// </summary>
    public Image scopeImage;
    public Image scopeSprite;

    /// <summary>
    /// Indexed 0 to 4 for weapons 6 to 10 in EnableScopeImage, so it needs at least five entries.
    /// </summary>
    public Sprite[] scopeSprites;

    /// <summary>
    /// Objects hidden while the scope overlay is up and all re-enabled when it closes.
    /// </summary>
    public GameObject[] scopes;

    /// <summary>
    /// InitLevel reads only indices 0, 1 and 2, so at least three materials are needed.
    /// </summary>
    public Material[] skyboxMaterials;

    /// <summary>
    /// Environment roots indexed 0 to 6 by InitLevel. Exactly one is enabled for each level from 1
    /// to 30, and the rest keep their scene state.
    /// </summary>
    public GameObject[] environments;

    /// <summary>
    /// Indexed by level minus one, so levels 1 to 30 need 30 entries; level 30 reads index 29.
    /// </summary>
    public GameObject[] playerSpawnPoints;

    /// <summary>
    /// Uses the same indexing as playerSpawnPoints: level n enables spawner n-1, and that is the
    /// only spawner switched on here.
    /// </summary>
    public GameObject[] enemySpawners;

    /// <summary>
    /// Headshot count tested by the bonus goals; this class never increments it, so it changes only
    /// through this public field.
    /// </summary>
    [HideInInspector]
    public int headShots;
    /// <summary>
    /// Kills needed to finish, set per level in InitLevel. It stays 0 for an index outside 1 to 30,
    /// and then the first OnEnemyKilled call completes the level.
    /// </summary>
    [HideInInspector]
    public int totalEnemies;
    /// <summary>
    /// Kills so far; within this class only OnEnemyKilled increments it.
    /// </summary>
    [HideInInspector]
    public int enemyKilled;

    /// <summary>
    /// Time limit in seconds from InitTime; it is read only once, to seed remainingTime.
    /// </summary>
    private float totalTime;
    /// <summary>
    /// Counts down in Update. The star checks treat remainingTime &gt;= 0 as finishing within the
    /// limit. Once the value drops below zero, Update stops subtracting, so it stays just under
    /// zero.
    /// </summary>
    private float remainingTime;

    /// <summary>
    /// Each of these three flags stops the countdown in Update. isLevelPause is cleared by
    /// _ResumeButton; the other two stay set for the rest of the scene.
    /// </summary>
    private bool isLevelPause;
    private bool isLevelComplete;
    private bool isLevelFail;
    
    /// <summary>
    /// Scratch color that ColorUtility.TryParseHtmlString fills in InitLevel before it is assigned
    /// as the fog color.
    /// </summary>
    Color newColor;

    /// <summary>
    /// Set true by OnEnemyKilled on the call that records the last kill; this class never resets
    /// it.
    /// </summary>
    [HideInInspector]
    public bool activateBulletTime;

    /// <summary>
    /// Copy of SELECTEDLEVELINDEX that InitLevel uses both for its switch and for the spawn
    /// indices.
    /// </summary>
    int currentLevel;
    #region Start
    /// <summary>
    /// Awake runs before any Start in the scene, so Instance is set before other scripts' Start
    /// methods can read it.
    /// </summary>
    void Awake()
    {
        MakeSingleton();
    }

    /// <summary>
    /// Order matters here. InitTime seeds remainingTime before Update's first countdown, and
    /// InitLevel sets totalEnemies before UpdateText first shows the 0/N kill counter. The start
    /// event is logged last, after setup.
    /// </summary>
    void Start()
    {
        // Reset before InitLevel can overwrite it through TryParseHtmlString's out parameter.
        newColor = new Color();

        InitTime();
        InitLevel();
        InitMissions();
        UpdateText();
        LevelEvent("LevelStart");
    }

    void Update()
    {
        // The flags stop the countdown as soon as the level ends or pauses, even while
        // Time.timeScale is still 1, as during the two-second wait in ShowLevelComplete or the
        // half-second wait in ShowLevelFail.
        if (remainingTime >= 0 && !isLevelFail && !isLevelComplete && !isLevelPause)
        {
            // Subtracts scaled frame time. At 60 fps with a 100 second limit, this removes about
            // 0.0167 per frame, and the last subtraction leaves the value slightly below 0.
            remainingTime -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Keeps the first GameManager. A later one destroys its whole GameObject, not just this
    /// component, so any other components on that object go with it.
    /// </summary>
    void MakeSingleton()
    {
        if (Instance != null)
        {
            // Destroy is deferred to the end of the frame, so the duplicate still finishes this
            // Awake call.
            Destroy(gameObject);
        }
        else
        {
            Instance = this;
        }
    }

    /// <summary>
    /// Sends an analytics custom event whose name joins the app version, the label and the selected
    /// level, separated by underscores; for level 4 the name ends in _LevelComplete_4. No parameter
    /// dictionary is passed, so everything is carried in the name.
    /// </summary>
    void LevelEvent(string value)
    {
        Analytics.CustomEvent(Application.version + "_" + value + "_" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX"));
    }

    #endregion Start

    #region Panels

    /// <summary>
    /// Shows one panel after hiding uiCanvas and the five overlay panels. gamePlayPanel is not
    /// hidden here, and uiCanvas stays off unless the caller turns it back on afterwards, as
    /// _ResumeButton does.
    /// </summary>
    void ShowPanel(GameObject panelToShow)
    {
        uiCanvas.SetActive(false);
        pausePanel.SetActive(false);
        levelCompletePanel.SetActive(false);
        levelFailPanel.SetActive(false);
        loadingPanel.SetActive(false);

        // Runs after the hides, so passing one of the hidden panels still leaves it visible.
        panelToShow.SetActive(true);
    }

    #endregion Panels

    #region Scope

    /// <summary>
    /// Opens the scope overlay, hides every object in scopes, and picks the overlay sprite from the
    /// player's current weapon number. Weapons 6 to 10 map to scopeSprites 0 to 4, so weapon 8 uses
    /// scopeSprites[2]. Any other weapon number matches no case and keeps the sprite from the
    /// previous call.
    /// </summary>
    public void EnableScopeImage()
    {
        scopeImage.gameObject.SetActive(true);

        foreach (GameObject go in scopes)
        {
            go.SetActive(false);
        }

        // currentWeapon is read from the player's weapon component each time the scope opens, so
        // switching weapons between aims picks up the new sprite.
        switch (player.PlayerWeaponsComponent.currentWeapon)
        {
            case 6:
                scopeSprite.sprite = scopeSprites[0];
                break;
            case 7:
                scopeSprite.sprite = scopeSprites[1];
                break;
            case 8:
                scopeSprite.sprite = scopeSprites[2];
                break;
            case 9:
                scopeSprite.sprite = scopeSprites[3];
                break;
            case 10:
                scopeSprite.sprite = scopeSprites[4];
                break;
        }
    }

    /// <summary>
    /// Closes the scope overlay and switches every object in scopes back on, whether or not it was
    /// active before EnableScopeImage ran.
    /// </summary>
    public void DiableScopeImage()
    {
        scopeImage.gameObject.SetActive(false);

        foreach (GameObject go in scopes)
        {
            go.SetActive(true);
        }
    }
    #endregion Scope

    #region InitMissions

    /// <summary>
    /// Looks up the level's time limit in seconds, then starts the countdown from it; level 5 gets
    /// 300 and level 12 gets 510. An index outside 1 to 30 leaves totalTime at 0, so remainingTime
    /// starts at 0 and goes below zero after the first counted frame.
    /// </summary>
    void InitTime()
    {
        switch (PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {
            // Levels 1 to 7 rise from 100 seconds, through 120 and 180, and then by 60 seconds
            // each up to 420.
            case 1:
                totalTime = 100f;
                break;
            case 2:
                totalTime = 120f;
                break;
            case 3:
                totalTime = 180f;
                break;
            case 4:
                totalTime = 240f;
                break;
            case 5:
                totalTime = 300f;
                break;
            case 6:
                totalTime = 360f;
                break;
            case 7:
                totalTime = 420f;
                break;
            // Levels 8, 9 and 10 share 480 seconds.
            case 8:
                totalTime = 480f;
                break;
            case 9:
                totalTime = 480f;
                break;
            case 10:
                totalTime = 480f;
                break;
            // From level 11 to level 28, the limit grows by 10 seconds per level, from 500 up to
            // 670.
            case 11:
                totalTime = 500f;
                break;
            case 12:
                totalTime = 510f;
                break;
            case 13:
                totalTime = 520f;
                break;
            case 14:
                totalTime = 530f;
                break;
            case 15:
                totalTime = 540f;
                break;
            case 16:
                totalTime = 550f;
                break;
            case 17:
                totalTime = 560f;
                break;
            case 18:
                totalTime = 570f;
                break;
            case 19:
                totalTime = 580f;
                break;
            case 20:
                totalTime = 590f;
                break;
            case 21:
                totalTime = 600f;
                break;
            case 22:
                totalTime = 610f;
                break;
            case 23:
                totalTime = 620f;
                break;
            case 24:
                totalTime = 630f;
                break;
            case 25:
                totalTime = 640f;
                break;
            case 26:
                totalTime = 650f;
                break;
            case 27:
                totalTime = 660f;
                break;
            case 28:
                totalTime = 670f;
                break;
            // Levels 29 and 30 share 700 seconds, the largest limit.
            case 29:
                totalTime = 700f;
                break;
            case 30:
                totalTime = 700f;
                break;
        }

        // Copied once here, so the countdown always starts from the full limit of the chosen case.
        remainingTime = totalTime;
    }

    /// <summary>
    /// Places the player, enables the level's enemy spawner, sets totalEnemies, and applies fog,
    /// skybox and one environment. The 30 cases fall into seven environment groups, and each group
    /// shares its fog settings, skybox and environment index. The cases are ordered by group, not
    /// by level number. An index outside 1 to 30 matches no case, so the player stays where the
    /// scene put it and totalEnemies stays 0.
    /// </summary>
    void InitLevel()
    {
        currentLevel = PlayerPrefs.GetInt("SELECTEDLEVELINDEX");

        switch (currentLevel)
        {
            // Environment 0 group, levels 2, 8, 15 and 22: fog on with this group's color, skybox
            // 0, and enemy counts 8, 12, 13 and 21.
            case 2:
                // Level n uses spawn point and spawner n-1, so level 2 uses index 1. The player is
                // moved by setting transform.position directly.
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 8;
                // TryParseHtmlString writes the parsed color into newColor, which is then assigned
                // to the fog. Its bool result is not used.
                ColorUtility.TryParseHtmlString("#1C1A17FF", out newColor);
                // Only fog on/off and color are set here. Fog density keeps the scene's value,
                // unlike in the environment 2 group.
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[0].SetActive(true);
                break;
            case 8:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 12;
                ColorUtility.TryParseHtmlString("#1C1A17FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[0].SetActive(true);
                break;
            case 15:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 13;
                ColorUtility.TryParseHtmlString("#1C1A17FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[0].SetActive(true);
                break;
            case 22:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 21;
                ColorUtility.TryParseHtmlString("#1C1A17FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[0].SetActive(true);
                break;
            // Environment 1 group, levels 1, 9, 16 and 23: fog on with a second color and skybox
            // 1, the only group that uses it. Enemy counts are 6, 12, 15 and 18.
            case 1:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 6;
                ColorUtility.TryParseHtmlString("#585858FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[1];
                environments[1].SetActive(true);
                break;
            case 9:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 12;
                ColorUtility.TryParseHtmlString("#585858FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[1];
                environments[1].SetActive(true);
                break;
            case 16:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 15;
                ColorUtility.TryParseHtmlString("#585858FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[1];
                environments[1].SetActive(true);
                break;
            case 23:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 18;
                ColorUtility.TryParseHtmlString("#585858FF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[1];
                environments[1].SetActive(true);
                break;
            // Environment 2 group, levels 3, 10, 17 and 24: fog with a third color and skybox 2.
            // Enemy counts are 8, 12, 18 and 8.
            case 3:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 8;
                ColorUtility.TryParseHtmlString("#FFFFFFFF", out newColor);
                RenderSettings.fog = true;
                // This group is the only one that sets fogDensity; every other group keeps the
                // density configured in the scene.
                RenderSettings.fogDensity = 0.02f;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[2].SetActive(true);
                break;
            case 10:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 12;
                ColorUtility.TryParseHtmlString("#FFFFFFFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogDensity = 0.02f;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[2].SetActive(true);
                break;
            case 17:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 18;
                ColorUtility.TryParseHtmlString("#FFFFFFFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogDensity = 0.02f;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[2].SetActive(true);
                break;
            case 24:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 8;
                ColorUtility.TryParseHtmlString("#FFFFFFFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogDensity = 0.02f;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[2].SetActive(true);
                break;
            // Environment 3 group, levels 4, 11, 18 and 25: fog with a fourth color and skybox 0.
            // Enemy counts are 8, 13, 14 and 15.
            case 4:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 8;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[3].SetActive(true);
                break;
            case 11:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 13;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[3].SetActive(true);
                break;
            case 18:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 14;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[3].SetActive(true);
                break;
            case 25:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 15;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[3].SetActive(true);
                break;
            // Environment 4 group, levels 5, 12, 19 and 26: the same fog color as the environment
            // 3 group, but with skybox 2. Enemy counts are 8, 13, 15 and 25, the last being the
            // second largest.
            case 5:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 8;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[4].SetActive(true);
                break;
            case 12:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 13;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[4].SetActive(true);
                break;
            case 19:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 15;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[4].SetActive(true);
                break;
            case 26:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 25;
                ColorUtility.TryParseHtmlString("#1F221CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[2];
                environments[4].SetActive(true);
                break;
            // Environment 5 group, levels 6, 13, 20, 27 and 29: fog with a fifth color and skybox
            // 0; it is one of two groups with five levels. Enemy counts are 8, 13, 19, 18 and 24.
            case 6:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 8;
                ColorUtility.TryParseHtmlString("#41606CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[5].SetActive(true);
                break;
            case 13:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 13;
                ColorUtility.TryParseHtmlString("#41606CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[5].SetActive(true);
                break;
            case 20:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 19;
                ColorUtility.TryParseHtmlString("#41606CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[5].SetActive(true);
                break;
            case 27:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 18;
                ColorUtility.TryParseHtmlString("#41606CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[5].SetActive(true);
                break;
            case 29:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 24;
                ColorUtility.TryParseHtmlString("#41606CFF", out newColor);
                RenderSettings.fog = true;
                RenderSettings.fogColor = newColor;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[5].SetActive(true);
                break;
            // Environment 6 group, levels 7, 14, 21, 28 and 30: fog switched off, so no color is
            // parsed and newColor keeps its Start value. Skybox 0 is used, and enemy counts are
            // 10, 16, 21, 24 and 27; level 30's 27 is the largest.
            case 7:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 10;
                RenderSettings.fog = false;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[6].SetActive(true);
                break;
            case 14:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 16;
                RenderSettings.fog = false;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[6].SetActive(true);
                break;
            case 21:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 21;
                RenderSettings.fog = false;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[6].SetActive(true);
                break;
            case 28:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 24;
                RenderSettings.fog = false;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[6].SetActive(true);
                break;
            case 30:
                player.transform.position = playerSpawnPoints[currentLevel - 1].transform.position;
                enemySpawners[currentLevel - 1].gameObject.SetActive(true);
                totalEnemies = 27;
                RenderSettings.fog = false;
                RenderSettings.skybox = skyboxMaterials[0];
                environments[6].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Writes the objective labels. The first always reads the same line; the second and third name
    /// the level's two bonus goals, each a target time, a health percentage left at the end, or a
    /// headshot count. An index outside 1 to 30 leaves the second and third labels as the scene set
    /// them.
    /// </summary>
    void InitMissions()
    {
        firstObjectiveText.text = "任务完成";

        switch (PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {
            // ShowLevelComplete never reads these strings. A time goal is checked as remainingTime
            // >= 0 against InitTime's limit, and a health goal compares hitPoints with the plain
            // number, e.g. at least 60 for the 60% label.
            case 1:
                secondObjectiveText.text = "目标时间: 4:30";
                thirdObjectiveText.text = "结束时剩余 60% 血量";
                break;
            case 2:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "3 个爆头"; //3 Headshot
                break;
            case 3:
                secondObjectiveText.text = "目标时间: 3:30";
                thirdObjectiveText.text = "4 个爆头"; //4 Headshot
                break;
            case 4:
                secondObjectiveText.text = "目标时间: 3:00";
                thirdObjectiveText.text = "结束时剩余 55% 血量";
                break;
            case 5:
                secondObjectiveText.text = "结束时剩余 50% 血量";
                thirdObjectiveText.text = "4 个爆头"; //4 Headshot
                break;
            case 6:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "4 个爆头"; //4 Headshot
                break;
            case 7:
                secondObjectiveText.text = "目标时间: 2:30";
                thirdObjectiveText.text = "结束时剩余 60% 血量";
                break;
            case 8:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "5 个爆头"; //5 Headshot
                break;
            case 9:
                secondObjectiveText.text = "目标时间: 2:30";
                thirdObjectiveText.text = "5 个爆头"; //5 Headshot
                break;
            case 10:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "5 个爆头"; //5 Headshot
                break;
            // From level 11 on, the time labels use an arrow separator instead of a colon; both
            // are plain display text.
            case 11:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "结束时剩余 40% 血量";
                break;
            case 12:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "5 个爆头"; //5 Headshot
                break;
            case 13:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "结束时剩余 40% 血量";
                break;
            case 14:
                secondObjectiveText.text = "目标时间->4:00";
                thirdObjectiveText.text = "结束时剩余 40% 血量";
                break;
            case 15:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "5 个爆头"; //5 Headshot
                break;
            case 16:
                secondObjectiveText.text = "目标时间->3:00";
                thirdObjectiveText.text = "结束时剩余 40% 血量";
                break;
            case 17:
                // Level 17 is the only level whose second label holds the headshot goal; the
                // scoring checks do not depend on label order.
                secondObjectiveText.text = "5 个爆头"; //5 Headshot
                thirdObjectiveText.text = "结束时剩余 35% 血量";
                break;
            case 18:
                secondObjectiveText.text = "目标时间->02:30";
                thirdObjectiveText.text = "5 个爆头"; //5 Headshot
                break;
            case 19:
                secondObjectiveText.text = "目标时间->02:00";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 20:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "4 个爆头"; //4 Headshot
                break;
            case 21:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "5 个爆头"; //5 Headshot
                break;
            case 22:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 23:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "6 个爆头"; //6 Headshot
                break;
            case 24:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 25:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "6 个爆头"; //6 Headshot
                break;
            case 26:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 27:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "7 个爆头"; //7 Headshot
                break;
            case 28:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "结束时剩余 20% 血量";
                break;
            case 29:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "8 个爆头"; //8 Headshot
                break;
            case 30:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "结束时剩余 20% 血量";
                break;
        }
    }
    #endregion  InitMissions

    #region UpdateText

    /// <summary>
    /// Refreshes the kill counter and the kit and grenade counts. PlayerPrefs.GetInt returns 0 for
    /// a key never written, so a new player sees 0 kits and 0 grenades. Call it after any change to
    /// enemyKilled, HEALTHKIT or GRENADE, because the labels do not update by themselves.
    /// </summary>
    public void UpdateText()
    {
        // With 8 enemies and 3 killed, this shows 3/8.
        enemyKilledText.text = enemyKilled.ToString() + "/" + totalEnemies.ToString();
        healthKitAmountText.text = PlayerPrefs.GetInt("HEALTHKIT").ToString();
        grenadeAmountText.text = PlayerPrefs.GetInt("GRENADE").ToString();
    }

    /// <summary>
    /// Maps hit points to the bar as a fraction of 100, so 55 hit points fills 0.55 of it. The
    /// divisor is fixed at 100 and does not use maximumHitPoints.
    /// </summary>
    public void UpdatePlayerHealth(float hitPoints)
    {
        healthFillImage.fillAmount = hitPoints / 100f;
    }
    #endregion  UpdateText

    #region HeadShotText

    /// <summary>
    /// Only switches the label on; the headShots count is not changed here.
    /// </summary>
    public void ShowHeadShotText()
    {
        headShotText.SetActive(true);
    }

    #endregion

    #region OnLevelComplete

    /// <summary>
    /// Counts one kill. The check runs before the increment, so it fires on the call that takes the
    /// count to the total. With 8 enemies and 7 killed, 8 - 7 = 1 sets activateBulletTime,
    /// enemyKilled becomes 8, and the completion coroutine starts.
    /// </summary>
    public void OnEnemyKilled()
    {
        if ((totalEnemies - enemyKilled) == 1)
        {
            activateBulletTime = true;
        }

        enemyKilled++;
        // Refreshed before the completion check, so the final count such as 8/8 is already shown
        // when scoring begins.
        UpdateText();

        // Using >= instead of == also completes the level when totalEnemies is 0, which happens
        // for an index that InitLevel did not handle.
        if (enemyKilled >= totalEnemies)
        {
            StartCoroutine(ShowLevelComplete());
        }
    }

    /// <summary>
    /// Scores a finished level. For levels 1 to 30 it checks two goals drawn from time, health and
    /// headshots. Both met gives 3 stars; one met gives 2, or 3 if 3 were already saved. None met
    /// keeps a saved 3 or 2, else gives 1, so the saved rating never drops. It then adds the
    /// level's cash and gold, unlocks the next level, waits, shows the complete panel and any
    /// promotion, and freezes time.
    /// </summary>
    IEnumerator ShowLevelComplete()
    {
        // Logged first, so the event is sent even for an index that no case below handles.
        LevelEvent("LevelComplete");
        // Set before scoring, so Update stops changing remainingTime while the goals are read and
        // during the later wait.
        isLevelComplete = true;
        
        switch(PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {
            // Level 1 goals: finish within the 100 second limit with at least 60 hit points. Saved
            // stars live under LEVEL-1STAR, and a missing key reads as 0, so a first clear with
            // neither goal met gives 1 star. This level pays 150 cash and 5 gold.
            case 1:
                if (remainingTime >= 0 && player.hitPoints >= 60)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 60)
                {
                    // One goal met: a saved 3 is kept, otherwise 2 is written. If 1 star was saved
                    // and only the health goal is met, the rating becomes 2.
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    // Neither goal met: a better saved rating is written again unchanged instead
                    // of being lowered.
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    // Reached only when no goal is met and the saved rating is 0 or 1.
                    SetOneStar();
                }

                // The reward is added on every clear, replays included, whatever the star count.
                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 150);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 5);
                // Display strings that must match the amounts added just above.
                cashRewardText.text = "150";
                goldRewardText.text = "5";
                break;
            // Level 2 goals: at least 3 headshots and at least 60 hit points. Star rules are the
            // same as level 1, and it pays 170 cash and 7 gold.
            case 2:
                if (headShots >= 3 && player.hitPoints >= 60)
                {
                    SetThreeStars();                    
                }
                else if (headShots >= 3 || player.hitPoints >= 60)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 170);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 7);
                cashRewardText.text = "170";
                goldRewardText.text = "7";
                break;
            // Level 3 goals: at least 4 headshots and finishing within 180 seconds. It pays 150
            // cash and 10 gold; from this level on, gold rises with each level.
            case 3:
                if (headShots >= 4 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (headShots >= 4 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 150);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 10);
                cashRewardText.text = "150";
                goldRewardText.text = "10";
                break;
            // Level 4 goals: at least 55 hit points and finishing within 240 seconds. It pays 170
            // cash and 12 gold.
            case 4:
                if ((player.hitPoints >= 55) && (remainingTime >= 0))
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 55 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 170);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 12);
                cashRewardText.text = "170";
                goldRewardText.text = "12";
                break;
            // Level 5 goals: at least 50 hit points and at least 4 headshots. It pays 200 cash and
            // 14 gold; from here to level 28, cash rises by 10 per level.
            case 5:
                if (player.hitPoints >= 50 && headShots >= 4)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 50 || headShots >= 4)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 200);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 14);
                cashRewardText.text = "200";
                goldRewardText.text = "14";
                break;
            // Level 6 goals: at least 60 hit points and at least 4 headshots. It pays 210 cash and
            // 16 gold.
            case 6:
                if (player.hitPoints >= 60 && headShots >= 4)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || headShots >= 4)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 210);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 16);
                cashRewardText.text = "210";
                goldRewardText.text = "16";
                break;
            // Level 7 goals: at least 60 hit points and finishing within 420 seconds. It pays 220
            // cash and 18 gold.
            case 7:
                if (player.hitPoints >= 60 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 220);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 18);
                cashRewardText.text = "220";
                goldRewardText.text = "18";
                break;
            // Level 8 goals: at least 60 hit points and at least 5 headshots. It pays 230 cash and
            // 20 gold.
            case 8:
                if (player.hitPoints >= 60 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 230);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 20);
                cashRewardText.text = "230";
                goldRewardText.text = "20";
                break;
            // Level 9 goals: finishing within 480 seconds and at least 5 headshots. It pays 240
            // cash and 21 gold; gold steps by 1 only from level 8 to 10.
            case 9:
                if (remainingTime >= 0 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 240);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 21);
                cashRewardText.text = "240";
                goldRewardText.text = "21";
                break;
            // Level 10 goals: at least 60 hit points and at least 5 headshots. It pays 250 cash
            // and 22 gold.
            case 10:
                if (player.hitPoints >= 60 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 60 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 250);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 22);
                cashRewardText.text = "250";
                goldRewardText.text = "22";
                break;
            // Level 11 goals: at least 40 hit points and finishing within 500 seconds. It pays 260
            // cash and 24 gold; gold goes back to steps of 2 from here to level 29.
            case 11:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 260);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 24);
                cashRewardText.text = "260";
                goldRewardText.text = "24";
                break;
            // Level 12 goals: at least 5 headshots and finishing within 510 seconds. It pays 270
            // cash and 26 gold.
            case 12:
                if (headShots >= 5 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (headShots >= 5 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 270);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 26);
                cashRewardText.text = "270";
                goldRewardText.text = "26";
                break;
            // Level 13 goals: at least 40 hit points and finishing within 520 seconds. It pays 280
            // cash and 28 gold.
            case 13:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 280);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 28);
                cashRewardText.text = "280";
                goldRewardText.text = "28";
                break;
            // Level 14 goals: at least 40 hit points and finishing within 530 seconds. It pays 290
            // cash and 30 gold.
            case 14:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 290);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 30);
                cashRewardText.text = "290";
                goldRewardText.text = "30";
                break;
            // Level 15 goals: at least 5 headshots and finishing within 540 seconds. It pays 300
            // cash and 32 gold.
            case 15:
                if (headShots >= 5 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (headShots >= 5 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 300);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 32);
                cashRewardText.text = "300";
                goldRewardText.text = "32";
                break;
            // Level 16 goals: at least 40 hit points and finishing within 550 seconds. It pays 310
            // cash and 34 gold.
            case 16:
                if (player.hitPoints >= 40 && remainingTime >= 0)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 40 || remainingTime >= 0)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 310);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 34);
                cashRewardText.text = "310";
                goldRewardText.text = "34";
                break;
            // Level 17 goals: at least 35 hit points and at least 5 headshots, the last level with
            // no time goal. It pays 320 cash and 36 gold.
            case 17:
                if (player.hitPoints >= 35 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (player.hitPoints >= 35 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 320);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 36);
                cashRewardText.text = "320";
                goldRewardText.text = "36";
                break;
            // Level 18 goals: finishing within 570 seconds and at least 5 headshots. It pays 330
            // cash and 38 gold; from here on, every level has a time goal.
            case 18:
                if (remainingTime >= 0 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 330);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 38);
                cashRewardText.text = "330";
                goldRewardText.text = "38";
                break;
            // Level 19 goals: finishing within 580 seconds with at least 30 hit points. It pays
            // 340 cash and 40 gold.
            case 19:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 340);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 40);
                cashRewardText.text = "340";
                goldRewardText.text = "40";
                break;
            // Level 20 goals: finishing within 590 seconds and at least 4 headshots. It pays 350
            // cash and 42 gold.
            case 20:
                if (remainingTime >= 0 && headShots >= 4)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 4)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 350);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 42);
                cashRewardText.text = "350";
                goldRewardText.text = "42";
                break;
            // Level 21 goals: finishing within 600 seconds and at least 5 headshots. It pays 360
            // cash and 44 gold.
            case 21:
                if (remainingTime >= 0 && headShots >= 5)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 5)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 360);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 44);
                cashRewardText.text = "360";
                goldRewardText.text = "44";
                break;
            // Level 22 goals: finishing within 610 seconds with at least 30 hit points. It pays
            // 370 cash and 46 gold.
            case 22:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 370);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 46);
                cashRewardText.text = "370";
                goldRewardText.text = "46";
                break;
            // Level 23 goals: finishing within 620 seconds and at least 6 headshots. It pays 380
            // cash and 48 gold.
            case 23:
                if (remainingTime >= 0 && headShots >= 6)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 6)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 380);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 48);
                cashRewardText.text = "380";
                goldRewardText.text = "48";
                break;
            // Level 24 goals: finishing within 630 seconds with at least 30 hit points. It pays
            // 390 cash and 50 gold.
            case 24:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 390);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 50);
                cashRewardText.text = "390";
                goldRewardText.text = "50";
                break;
            // Level 25 goals: finishing within 640 seconds and at least 6 headshots. It pays 400
            // cash and 52 gold.
            case 25:
                if (remainingTime >= 0 && headShots >= 6)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 6)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 400);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 52);
                cashRewardText.text = "400";
                goldRewardText.text = "52";
                break;
            // Level 26 goals: finishing within 650 seconds with at least 30 hit points. It pays
            // 410 cash and 54 gold.
            case 26:
                if (remainingTime >= 0 && player.hitPoints >= 30)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 30)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 410);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 54);
                cashRewardText.text = "410";
                goldRewardText.text = "54";
                break;
            // Level 27 goals: finishing within 660 seconds and at least 7 headshots. It pays 420
            // cash and 56 gold.
            case 27:
                if (remainingTime >= 0 && headShots >= 7)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 7)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 420);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 56);
                cashRewardText.text = "420";
                goldRewardText.text = "56";
                break;
            // Level 28 goals: finishing within 670 seconds with at least 20 hit points. It pays
            // 430 cash and 58 gold.
            case 28:
                if (remainingTime >= 0 && player.hitPoints >= 20)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 20)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 430);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 58);
                cashRewardText.text = "430";
                goldRewardText.text = "58";
                break;
            // Level 29 goals: finishing within 700 seconds and at least 8 headshots, the highest
            // headshot goal. It pays 450 cash and 60 gold, a 20 cash step instead of 10.
            case 29:
                if (remainingTime >= 0 && headShots >= 8)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || headShots >= 8)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 450);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 60);
                cashRewardText.text = "450";
                goldRewardText.text = "60";
                break;
            // Level 30 goals: finishing within 700 seconds with at least 20 hit points. It pays
            // the largest reward, 500 cash and 70 gold.
            case 30:
                if (remainingTime >= 0 && player.hitPoints >= 20)
                {
                    SetThreeStars();
                }
                else if (remainingTime >= 0 || player.hitPoints >= 20)
                {
                    if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                    {
                        SetThreeStars();
                    }
                    else
                    {
                        SetTwoStars();
                    }
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(3))
                {
                    SetThreeStars();
                }
                else if (PlayerPrefs.GetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR").Equals(2))
                {
                    SetTwoStars();
                }
                else
                {
                    SetOneStar();
                }

                PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") + 500);
                PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") + 70);
                cashRewardText.text = "500";
                goldRewardText.text = "70";
                break;
        }

        // Unlocks the next level by writing 1 under LEVEL- plus the next index, so LEVEL-8 is
        // written after level 7 and LEVEL-31 after level 30. This runs for every index, even one
        // that no case handled.
        PlayerPrefs.SetInt("LEVEL-" + (PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + 1), 1);

        // WaitForSeconds uses scaled time, which is still 1 here, so the scene keeps running for
        // two seconds before the panel appears.
        yield return new WaitForSeconds(2f);
        // ShowPanel also hides uiCanvas, so the gameplay UI disappears behind the complete panel.
        ShowPanel(levelCompletePanel);

        // Each promotion shows at most once, because a stored value of 2 is changed to 3 when its
        // panel appears. The assault offer needs level 2 and the sniper offer needs level 5. The
        // sniper branch is reached only when the assault condition fails.
        if(PlayerPrefs.GetInt("ASSUALTPROMOTION").Equals(2) && PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(2))
        {
            PlayerPrefs.SetInt("ASSUALTPROMOTION", 3);
            assualtPromotionPanel.SetActive(true);
        }
        else if(PlayerPrefs.GetInt("SNIPERPROMOTION").Equals(2))
        {
            if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(5))
            {
                PlayerPrefs.SetInt("SNIPERPROMOTION", 3);
                sniperPromotionPanel.SetActive(true);
            }
        }

        // Freezes the game after the panels are set. The restart, quit and next buttons set the
        // scale back to 1 before loading.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Each star setter writes its rating under LEVEL-&lt;n&gt;STAR, e.g. LEVEL-5STAR, and switches
    /// on that many icons. ShowLevelComplete calls exactly one of them for each handled level.
    /// </summary>
    void SetOneStar()
    {
        PlayerPrefs.SetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR", 1);
        star_1.SetActive(true);
    }

    /// <summary>
    /// Writes 2 and lights the first two icons.
    /// </summary>
    void SetTwoStars()
    {
        PlayerPrefs.SetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR", 2);
        star_1.SetActive(true);
        star_2.SetActive(true);
    }

    /// <summary>
    /// Writes 3 and lights all three icons.
    /// </summary>
    void SetThreeStars()
    {
        PlayerPrefs.SetInt("LEVEL-" + PlayerPrefs.GetInt("SELECTEDLEVELINDEX") + "STAR", 3);
        star_1.SetActive(true);
        star_2.SetActive(true);
        star_3.SetActive(true);
    }
    #endregion OnLevelComplete

    #region LevelFail
    /// <summary>
    /// Fails the level; it is public so a caller can start it with StartCoroutine. isLevelFail
    /// stops the countdown at once. After half a second of scaled time, the fail panel replaces the
    /// others and time freezes. No stars, rewards or unlocks are written.
    /// </summary>
    public IEnumerator ShowLevelFail()
    {
        isLevelFail = true;
        // Runs only while Time.timeScale is above 0, because the wait uses scaled time.
        yield return new WaitForSeconds(0.5f);
        ShowPanel(levelFailPanel);
        Time.timeScale = 0f;
    }
    #endregion LevelFail

    #region Buttons

    /// <summary>
    /// Starts loading the scene asynchronously, shows a native ad and the loading panel, then
    /// yields each frame until the load finishes. Callers set Time.timeScale to 1 first, because
    /// the scale is global and would otherwise carry over into the loaded scene.
    /// </summary>
    IEnumerator ShowLoading(string sceneName)
    {
        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        AdvertisingSystem.ADShowNative();
        ShowPanel(loadingPanel);

        while (!operation.isDone)
        {
            // Maps load progress onto 0 to 1, because progress stops at 0.9 until activation; for
            // example, 0.45 becomes 0.5.
            float progress = Mathf.Clamp01(operation.progress / 0.9f);
            yield return null;
        }
    }

    /// <summary>
    /// Pauses the level. isLevelPause stops the countdown, and the pause panel replaces the others.
    /// </summary>
    public void _PauseButton()
    {
        AdvertisingSystem.ADShowNative();
        isLevelPause = true;
        ShowPanel(pausePanel);
        //Stop level cycle.
        Time.timeScale = 0f;
    }

    /// <summary>
    /// Undoes the pause. It restores time, clears the flag, shows the gameplay panel and only then
    /// re-enables uiCanvas, which ShowPanel has just hidden; swapping those two calls would leave
    /// the canvas off.
    /// </summary>
    public void _ResumeButton()
    {
        Time.timeScale = 1f;
        MusicController.Instance.PlayButtonSound();
        isLevelPause = false;
        ShowPanel(gamePlayPanel);
        uiCanvas.SetActive(true);
    }

    /// <summary>
    /// Reloads the active scene by name, so the level starts over with fresh objects; unlike the
    /// other buttons, it plays no click sound.
    /// </summary>
    public void _RestartButton()
    {
        Time.timeScale = 1f;
        StartCoroutine(ShowLoading(SceneManager.GetActiveScene().name));
    }

    /// <summary>
    /// Returns to the scene named MainMenu after restoring time and playing the click.
    /// </summary>
    public void _QuitButton()
    {
        Time.timeScale = 1f;
        MusicController.Instance.PlayButtonSound();
        StartCoroutine(ShowLoading("MainMenu"));
    }

    /// <summary>
    /// Works like _QuitButton, but first shows a native ad and sets NEXTBUTTONPRESSED to 1 in
    /// PlayerPrefs.
    /// </summary>
    public void _NextButton()
    {
        AdvertisingSystem.ADShowNative();
        Time.timeScale = 1f;
        MusicController.Instance.PlayButtonSound();
        PlayerPrefs.SetInt("NEXTBUTTONPRESSED", 1);
        StartCoroutine(ShowLoading("MainMenu"));
    }
    
    /// <summary>
    /// Uses one health kit only when at least one is stored. It decrements HEALTHKIT, restores
    /// maximumHitPoints, redraws the bar and refreshes the kit count. With zero kits, only the
    /// click sound plays.
    /// </summary>
    public void _HealthKitButton()
    {
        MusicController.Instance.PlayButtonSound();
        if (PlayerPrefs.GetInt("HEALTHKIT") > 0)
        {
            PlayerPrefs.SetInt("HEALTHKIT", PlayerPrefs.GetInt("HEALTHKIT") - 1);
            player.hitPoints = player.maximumHitPoints;
            // Passing maximumHitPoints through the fixed divisor of 100 means a maximum above 100
            // still fills the bar completely.
            UpdatePlayerHealth(player.hitPoints);
            UpdateText();
        }
    }

    /// <summary>
    /// Hides both promotion panels together, whichever one was shown.
    /// </summary>
    public void _CloseButton()
    {
        MusicController.Instance.PlayButtonSound();
        assualtPromotionPanel.SetActive(false);
        sniperPromotionPanel.SetActive(false);
    }

    /// <summary>
    /// Both purchase buttons play the click and pass the purchase to IAPManager's singleton;
    /// nothing here checks the result.
    /// </summary>
    public void PurchaseUnlockMK16()
    {
        MusicController.Instance.PlayButtonSound();
        IAPManager.Instance.PurchaseUnlockMK16();
    }

    public void PurchaseUnlockDragonOv()
    {
        MusicController.Instance.PlayButtonSound();
        IAPManager.Instance.PurchaseUnlockDragonOv();
    }
    #endregion Buttons
}
