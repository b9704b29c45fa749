/*
 * Drives the mission briefing panel: when it is shown it reads the selected level from
 * PlayerPrefs, writes that level's objectives, turns on the models of the equipped primary and
 * secondary weapons and shows the grenade and health kit counts. PlayerPrefs holds all the shared
 * state; each button handler reads or writes it and then redraws with InitMissions, InitWeapons or
 * UpdateText. On level 2 and level 5 a one-time promotion panel comes first, and the normal setup
 * waits until _FreeButton or _CloseButton dismisses it. Other buttons buy consumables, swap
 * weapons, open the shop or upgrade panels, or spend energy to move on to the loading panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MissionSelectionManager : MonoBehaviour {

    /// <summary>
    /// The five panels that ShowPanel switches between; after each call here exactly one of them is
    /// left active.
    /// </summary>
    public GameObject levelSelectionPanel;
    public GameObject missionSelectionPanel;
    public GameObject weaponShopPanel;
    public GameObject weaponUpgradePanel;
    public GameObject loadingPanel;
    /// <summary>
    /// Shown by OnEnable in place of the briefing the first time level 2 or level 5 is opened;
    /// _FreeButton and _CloseButton tell the two apart by which one is active.
    /// </summary>
    public GameObject assualtPromotionPanel;
    public GameObject sniperPromotionPanel;

    public Text missionNumberText;
    public Text firstObjectiveText;
    public Text secondObjectiveText;
    public Text thirdObjectiveText;
    public Text selectedWeaponText;

    /// <summary>
    /// Shown for 0.5 seconds by LoadLoadingPanel before the loading panel opens.
    /// </summary>
    public GameObject energyAnim;

    public Text grenadeAmountText;
    public Text healthKitAmountText;

    /// <summary>
    /// InitWeapons indexes both arrays by fixed weapon names at slots 0 to 9, in the same order for
    /// both, so an array needs at least ten entries for every name it can match.
    /// </summary>
    public GameObject[] primaryWeapons;
    public GameObject[] secondaryWeapons;

    bool isSwitched = false;//false = primary, true = secondary

    //Assualt Promotion wepaons
    static Dictionary<string, int> assultPromotionGunLevel = new Dictionary<string, int>()
    {
        {"MK16DAMAGELEVEL",5},      {"MK16BULLETSLEVEL",5},     {"MK16RANGELEVEL",5},
    };

    //Sniper Promotion Weapons
    static Dictionary<string, int> sniperPromotionGunLevel = new Dictionary<string, int>()
    {
        {"DragonOvDAMAGELEVEL",5},         {"DragonOvBULLETSLEVEL",5},       {"DragonOvRANGELEVEL",5},
    };


    void OnEnable()         //Codes executed when the panel is shown
    {

        // Level 2 and level 5 each keep a promotion flag: 0 means never shown, 1 means shown, and
        // 2 means accepted through _FreeButton. Only 0 brings up the panel, so it appears once.
        if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(2))
        {
            if (PlayerPrefs.GetInt("ASSUALTPROMOTION").Equals(0))
            {
                PlayerPrefs.SetInt("ASSUALTPROMOTION", 1);      //Show promotion just in the first time entering the level, and set the promotion shown;
                // The models are hidden and the briefing is left unfilled while the promotion
                // panel is up; _FreeButton or _CloseButton makes the three setup calls afterwards.
                foreach (GameObject weapon in primaryWeapons)
                {
                    weapon.SetActive(false);
                }
                foreach (GameObject weapon in secondaryWeapons)
                {
                    weapon.SetActive(false);
                }
                assualtPromotionPanel.SetActive(true);
            }
            else
            {
                InitMissions();
                InitWeapons();
                UpdateText();
            }
        }
        else if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(5))
        {
            if (PlayerPrefs.GetInt("SNIPERPROMOTION").Equals(0))
            {
                PlayerPrefs.SetInt("SNIPERPROMOTION", 1);       //Show promotion just in the first time entering the level, and set the promotion shown;
                foreach (GameObject weapon in primaryWeapons)
                {
                    weapon.SetActive(false);
                }
                foreach (GameObject weapon in secondaryWeapons)
                {
                    weapon.SetActive(false);
                }
                sniperPromotionPanel.SetActive(true);
            }
            else
            {
                InitMissions();
                InitWeapons();
                UpdateText();
            }
        }
        else
        {
            // Every other level index goes straight to the briefing, including 0, which GetInt
            // returns when no level was stored.
            InitMissions();
            InitWeapons();              //Initialize the illustration of weapon 
            UpdateText();
        }
        
    }

    /// <summary>
    /// Hides every model so that none stays visible over the next panel; InitWeapons turns the
    /// right ones back on at the next OnEnable.
    /// </summary>
    void OnDisable()        //Codes executed when the panel is hidden
    {
        //Disable all weapon model
        foreach (GameObject weapon in primaryWeapons)
        {
            weapon.SetActive(false);
        }
        foreach (GameObject weapon in secondaryWeapons)
        {
            weapon.SetActive(false);
        }
    }

    /// <summary>
    /// Keys that were never written read as 0, so a new player sees 0 for both counts.
    /// </summary>
    void UpdateText()           //Update number of grenadeAmountText & healthKitAmountText
    {
        grenadeAmountText.text = PlayerPrefs.GetInt("GRENADE").ToString();
        healthKitAmountText.text = PlayerPrefs.GetInt("HEALTHKIT").ToString();
    }

        /// <summary>
        /// Each list is fully hidden first and then at most one model is enabled by name, so each
        /// list ends with zero or one active model. An empty or unknown name leaves that list fully
        /// hidden. Example: a PRIMARYEQUIPPEDWEAPON of "C46" enables primaryWeapons[3] only.
        /// </summary>
        void InitWeapons()      //Choose the type of weapons that player is equipped
    {

        //Primary
        foreach (GameObject weapon in primaryWeapons)
        {
            weapon.SetActive(false);
        }

        switch (PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"))
        {
            case "MP5":
                primaryWeapons[0].SetActive(true);
                break;
            case "AK47":
                primaryWeapons[1].SetActive(true);
                break;
            case "M4":
                primaryWeapons[2].SetActive(true);
                break;
            case "C46":
                primaryWeapons[3].SetActive(true);
                break;
            case "MK16":
                primaryWeapons[4].SetActive(true);
                break;
            case "AS50":
                primaryWeapons[5].SetActive(true);
                break;
            case "S32A":
                primaryWeapons[6].SetActive(true);
                break;
            case "KSR29":
                primaryWeapons[7].SetActive(true);
                break;
            case "DragonOv":
                primaryWeapons[8].SetActive(true);
                break;
            case "MSR":
                primaryWeapons[9].SetActive(true);
                break;
        }

        //Secondary
        foreach (GameObject weapon in secondaryWeapons)
        {
            weapon.SetActive(false);
        }

        // Uses the same name-to-slot table as the primary list, applied to secondaryWeapons.
        switch (PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"))
        {
            case "MP5":
                secondaryWeapons[0].SetActive(true);
                break;
            case "AK47":
                secondaryWeapons[1].SetActive(true);
                break;
            case "M4":
                secondaryWeapons[2].SetActive(true);
                break;
            case "C46":
                secondaryWeapons[3].SetActive(true);
                break;
            case "MK16":
                secondaryWeapons[4].SetActive(true);
                break;
            case "AS50":
                secondaryWeapons[5].SetActive(true);
                break;
            case "S32A":
                secondaryWeapons[6].SetActive(true);
                break;
            case "KSR29":
                secondaryWeapons[7].SetActive(true);
                break;
            case "DragonOv":
                secondaryWeapons[8].SetActive(true);
                break;
            case "MSR":
                secondaryWeapons[9].SetActive(true);
                break;
        }
    }

    /// <summary>
    /// The header appends the level index to a fixed label, so index 7 gives that label followed by
    /// 7. The first objective is the same for every level. The second and third come from the
    /// switch, which covers indexes 1 to 30 only; any other index leaves those two texts unchanged.
    /// </summary>
    void InitMissions()     //Illustration of the condition of missions
    {
        missionNumberText.text = "任务 " + PlayerPrefs.GetInt("SELECTEDLEVELINDEX");
        firstObjectiveText.text = "任务成功";

        switch (PlayerPrefs.GetInt("SELECTEDLEVELINDEX"))
        {
            case 1:
                secondObjectiveText.text = "目标时间: 4:30";
                thirdObjectiveText.text = "结束时剩余 60% 血量";
                break;
            case 2:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "3 个爆头";
                break;
            case 3:
                secondObjectiveText.text = "目标时间: 3:30";
                thirdObjectiveText.text = "4 个爆头";
                break;
            case 4:
                secondObjectiveText.text = "目标时间: 3:00";
                thirdObjectiveText.text = "结束时剩余 55% 血量";
                break;
            case 5:
                secondObjectiveText.text = "结束时剩余 50% 血量";
                thirdObjectiveText.text = "4 个爆头";
                break;
            case 6:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "4 个爆头";
                break;
            case 7:
                secondObjectiveText.text = "目标时间: 2:30";
                thirdObjectiveText.text = "结束时剩余 60% 血量";
                break;
            case 8:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "5 个爆头";
                break;
            case 9:
                secondObjectiveText.text = "目标时间: 2:30";
                thirdObjectiveText.text = "5 个爆头";
                break;
            case 10:
                secondObjectiveText.text = "结束时剩余 60% 血量";
                thirdObjectiveText.text = "5 个爆头";
                break;
            case 11:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "结束时剩余 40% 血量";
                break;
            case 12:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "5 个爆头";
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
                thirdObjectiveText.text = "5 个爆头";
                break;
            case 16:
                secondObjectiveText.text = "目标时间->3:00";
                thirdObjectiveText.text = "结束时剩余 40% 血量";
                break;
            case 17:
                secondObjectiveText.text = "5 个爆头";
                thirdObjectiveText.text = "结束时剩余 35% 血量";
                break;
            case 18:
                secondObjectiveText.text = "目标时间->02:30";
                thirdObjectiveText.text = "5 个爆头";
                break;
            case 19:
                secondObjectiveText.text = "目标时间->02:00";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 20:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "4 个爆头";
                break;
            case 21:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "5 个爆头";
                break;
            case 22:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 23:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "6 个爆头";
                break;
            case 24:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 25:
                secondObjectiveText.text = "目标时间->2:00";
                thirdObjectiveText.text = "6 个爆头";
                break;
            case 26:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "结束时剩余 30% 血量";
                break;
            case 27:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "7 个爆头";
                break;
            case 28:
                secondObjectiveText.text = "目标时间->2:30";
                thirdObjectiveText.text = "结束时剩余 20% 血量";
                break;
            case 29:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "8 个爆头";
                break;
            case 30:
                secondObjectiveText.text = "目标时间->3:30";
                thirdObjectiveText.text = "结束时剩余 20% 血量";
                break;
        }

    }

    /// <summary>
    /// Hides all five panels before enabling the target, so the target stays on even when it is one
    /// of the five.
    /// </summary>
    void ShowPanel(GameObject panelToShow)
    {
        levelSelectionPanel.SetActive(false);
        missionSelectionPanel.SetActive(false);
        weaponShopPanel.SetActive(false);
        weaponUpgradePanel.SetActive(false);
        loadingPanel.SetActive(false);

        panelToShow.SetActive(true);
    }

    /// <summary>
    /// Started by _StartButton after the energy has been taken. The animation plays for 0.5
    /// seconds, then the briefing gives way to the loading panel.
    /// </summary>
    IEnumerator LoadLoadingPanel()
    {
        energyAnim.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        energyAnim.SetActive(false);

        ShowPanel(loadingPanel);
    }

    //Button Events
    public void _StartButton()
    {
        MusicController.Instance.PlayButtonSound();

        // Starting costs 5 energy. With less than 5, or while the energy animation of a start
        // still plays, the button only plays its sound and nothing else happens.
        if (PlayerPrefs.GetInt("ENERGY") >= 5 && !energyAnim.activeSelf)
        {
            PlayerPrefs.SetInt("ENERGY", PlayerPrefs.GetInt("ENERGY") - 5);
            MainMenuManager.Instance.UpdateText();
            StartCoroutine(LoadLoadingPanel());
        }
    }

    /// <summary>
    /// Swaps both the weapon names and the PRIMARYWEAPON and SECONDARYWEAPON integers through
    /// temporaries, so each stored pair moves together. Example: primary "AK47" and secondary "MSR"
    /// become primary "MSR", shown as primaryWeapons[9], and secondary "AK47", shown as
    /// secondaryWeapons[1].
    /// </summary>
    public void _SwitchButton()
    {
        MusicController.Instance.PlayButtonSound();

        string weaponName;
        int weaponIndex;

        weaponName = PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON");
        PlayerPrefs.SetString("PRIMARYEQUIPPEDWEAPON", PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"));
        PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", weaponName);

        weaponIndex = PlayerPrefs.GetInt("PRIMARYWEAPON");
        PlayerPrefs.SetInt("PRIMARYWEAPON", PlayerPrefs.GetInt("SECONDARYWEAPON"));
        PlayerPrefs.SetInt("SECONDARYWEAPON", weaponIndex);

        // isSwitched is not stored in PlayerPrefs, so the label follows presses only for this
        // component's lifetime, while the swap itself is kept.
        if (isSwitched == false) {isSwitched = true; selectedWeaponText.text = "Secondary";}
        else {isSwitched = false; selectedWeaponText.text = "Primary";}

        // Redraws both model lists from the swapped names.
        InitWeapons();

    }

    /// <summary>
    /// Stores which weapon the upgrade panel should work on before ShowPanel opens it.
    /// </summary>
    public void _UpgradePrimaryWeaponButton()
    {
        MusicController.Instance.PlayButtonSound();
        PlayerPrefs.SetString("SELECTEDWEAPONFORUPGRADE", PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"));

        ShowPanel(weaponUpgradePanel);
    }

    /// <summary>
    /// Works like the primary handler but passes the secondary weapon's name.
    /// </summary>
    public void _UpgradeSecondaryWeaponButton()//Upgrade secondary weapon
    {
        PlayerPrefs.SetString("SELECTEDWEAPONFORUPGRADE", PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"));

        ShowPanel(weaponUpgradePanel);
    }

    public void _BuyGrenadeButton()
    {
        MusicController.Instance.PlayButtonSound();

        // A grenade costs 300 cash. With 350 the player ends with 50 cash and one more grenade;
        // with less than 300 the cash shop opens and nothing is taken.
        if (PlayerPrefs.GetInt("CASH") >= 300)
        {
            PlayerPrefs.SetInt("GRENADE", PlayerPrefs.GetInt("GRENADE") + 1);
            PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") - 300);
            // Refreshes the shared currency display and then this panel's counts.
            MainMenuManager.Instance.UpdateText();
            UpdateText();
        }

        else
        {
            MainMenuManager.Instance._CashShopButton();
        }
    }

    public void _BuyHealthKitButton()
    {
        MusicController.Instance.PlayButtonSound();

        // A health kit costs 30 gold. With less than 30 the gold shop opens instead and nothing
        // changes.
        if (PlayerPrefs.GetInt("GOLD") >= 30)
        {
            PlayerPrefs.SetInt("HEALTHKIT", PlayerPrefs.GetInt("HEALTHKIT") + 1);
            PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 30);
            MainMenuManager.Instance.UpdateText();
            UpdateText();
        }

        else
        {
            MainMenuManager.Instance._GoldShopButton();
        }
    }

    public void _WeaponShopButton()
    {
        MusicController.Instance.PlayButtonSound();

        ShowPanel(weaponShopPanel);
    }

    public void _BackToLevelSelection()     //Return to the level selection panel and show a advertisment
    {
        AdvertisingSystem.ADShowCpVideoAd();
        MusicController.Instance.PlayButtonSound();

        ShowPanel(levelSelectionPanel);
    }

    //Function of Promotion (AssualtPromotion && SniperPromotion)
    public void _FreeButton()
    {
        MusicController.Instance.PlayButtonSound();

        // Tells the promotion apart by whether the level 2 panel is active; in every other case
        // the level 5 branch runs.
        if (assualtPromotionPanel.activeSelf)
        {
            // The current primary name and integer are copied to the PREVIOUS keys before MK16
            // replaces them. Its three upgrade levels are then set to 5 and the flag becomes 2, so
            // OnEnable will not offer it again.
            PlayerPrefs.SetString("PREVIOUSPRIMARYEQUIPPEDWEAPON", PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"));
            PlayerPrefs.SetInt("PREVIOUSPRIMARYWEAPON", PlayerPrefs.GetInt("PRIMARYWEAPON"));
            PlayerPrefs.SetString("PRIMARYEQUIPPEDWEAPON", "MK16");
            PlayerPrefs.SetInt("PRIMARYWEAPON", 5);
            PlayerPrefs.SetInt("MK16DAMAGELEVEL", 5);
            PlayerPrefs.SetInt("MK16BULLETSLEVEL", 5);
            PlayerPrefs.SetInt("MK16RANGELEVEL", 5);
            PlayerPrefs.SetInt("ASSUALTPROMOTION", 2);
            assualtPromotionPanel.SetActive(false);
        }
        else
        {
            // Mirrors the branch above for the secondary slot, using DragonOv and the level 5
            // flag.
            PlayerPrefs.SetString("PREVIOUSSECONDARYEQUIPPEDWEAPON", PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"));
            PlayerPrefs.SetInt("PREVIOUSSECONDARYWEAPON", PlayerPrefs.GetInt("SECONDARYWEAPON"));
            PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", "DragonOv");
            PlayerPrefs.SetInt("SECONDARYWEAPON", 9);
            PlayerPrefs.SetInt("DragonOvDAMAGELEVEL", 5);
            PlayerPrefs.SetInt("DragonOvBULLETSLEVEL", 5);
            PlayerPrefs.SetInt("DragonOvRANGELEVEL", 5);
            PlayerPrefs.SetInt("SNIPERPROMOTION", 2);
            sniperPromotionPanel.SetActive(false);
        }

        // Runs the briefing setup that OnEnable skipped while the promotion panel was up.
        InitMissions();
        InitWeapons();
        UpdateText();
    }

    public void _CloseButton()
    {
        MusicController.Instance.PlayButtonSound();

        // Declining only hides the panel. The flag stays at the 1 that OnEnable wrote, so the
        // offer does not come back.
        if (assualtPromotionPanel.activeSelf)
        {
            assualtPromotionPanel.SetActive(false);
        }
        else
        {
            sniperPromotionPanel.SetActive(false);
        }
        // Runs the same setup as _FreeButton, this time with the equipped weapons left unchanged.
        InitMissions();
        InitWeapons();
        UpdateText();
    }
}
