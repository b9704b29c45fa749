/*
 * Runs the weapon shop screen. It switches between the assault, sniper and package tabs and keeps
 * each weapon's buy, equip and equipped buttons in step with values saved in PlayerPrefs. A weapon
 * counts as owned when its name key holds 1. Balances are kept under CASH and GOLD, and the chosen
 * weapons under PRIMARYEQUIPPEDWEAPON and SECONDARYEQUIPPEDWEAPON. InitWeapons rebuilds the button
 * states from those keys when the panel is enabled and after package or in-app purchases, while
 * the buy and equip handlers update keys and buttons directly. A purchase the player cannot afford
 * opens the matching currency shop through MainMenuManager instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class WeaponShopManager : MonoBehaviour
{

    public GameObject weaponShopPanel;
    public GameObject weaponUpgradePanel;
    /// <summary>
    /// Highlighted versions of the three tab buttons; the tab handlers turn exactly one of them on
    /// to mark the open tab.
    /// </summary>
    public GameObject assualtGunPressedButton, sniperGunPressedButton, elitePackagePressedButton;
    public GameObject assualtGunPanel, sniperGunPanel, elitePackagePanel;
    /// <summary>
    /// Equip and equipped arrays are indexed by weapon slot 0 to 4, where slot 0 is the default MP5
    /// or AS50. Buy arrays have no entry for that default, so buy index i belongs to the same
    /// weapon as equip index i + 1.
    /// </summary>
    public GameObject[] assualtBuyButton, assualtEquipButton, assualtEquippedButton, sniperBuyButton, sniperEquipButton, sniperEquippedButton;
    static Dictionary<string, int> weaponUpgradeCost;
    static Dictionary<string, int> weaponAttributes;

    /// <summary>
    /// Each time the shop opens it starts on the assault tab, then resyncs every button with the
    /// saved state.
    /// </summary>
    private void OnEnable()
    {
        // ShowPanel hides all three tab panels first, so this leaves only the assault panel
        // visible.
        ShowPanel(assualtGunPanel);
        assualtGunPressedButton.SetActive(true);
        sniperGunPressedButton.SetActive(false);
        elitePackagePressedButton.SetActive(false);
        // Runs after the tab is set so the button states reflect the saved data even if it changed
        // while the shop was closed.
        InitWeapons();
    }

    private void OnDisable()
    {
        assualtGunPanel.SetActive(false);
        sniperGunPanel.SetActive(false);
    }

    /// <summary>
    /// The three panels are turned off before the target is turned on. That order is what lets the
    /// target be one of the three without being hidden again.
    /// </summary>
    void ShowPanel(GameObject panelToShow)
    {
        assualtGunPanel.SetActive(false);
        sniperGunPanel.SetActive(false);
        elitePackagePanel.SetActive(false);
        panelToShow.SetActive(true);
    }

    /// <summary>
    /// Clears every assault equipped marker so that the caller can mark a single one and no two
    /// primaries appear equipped at once.
    /// </summary>
    void HideAllAssualtEquippedButtons()
    {
        foreach (GameObject btn in assualtEquippedButton)
        {
            btn.SetActive(false);
        }
    }

    /// <summary>
    /// Sniper counterpart of the helper above, keeping at most one secondary marked as equipped.
    /// </summary>
    void HideAllSniperEquippedButtons()
    {
        foreach (GameObject btn in sniperEquippedButton)
        {
            btn.SetActive(false);
        }
    }

    /// <summary>
    /// Rebuilds all button states from PlayerPrefs. It first marks the equipped primary and
    /// secondary, then sets the buy and equip buttons for each weapon that must be bought.
    /// </summary>
    void InitWeapons()
    {
        // An unset key or a name not listed here matches no case. The equipped markers are then
        // left exactly as they already are.
        switch (PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"))
        {
            case "MP5":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[0].SetActive(true);
                break;
            case "AK47":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[1].SetActive(true);
                break;
            case "M4":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[2].SetActive(true);
                break;
            case "C46":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[3].SetActive(true);
                break;
            case "MK16":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[4].SetActive(true);
                break;
        }


        // Same mapping for the secondary slot, using sniper slot indices 0 to 4.
        switch (PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"))
        {
            case "AS50":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[0].SetActive(true);
                break;
            case "S32A":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[1].SetActive(true);
                break;
            case "KSR29":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[2].SetActive(true);
                break;
            case "DragonOv":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[3].SetActive(true);
                break;
            case "MSR":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[4].SetActive(true);
                break;
        }

        // Ownership is the int 1 stored under the weapon name. For AK47, equip slot 1 pairs with
        // buy slot 0. Owned hides the buy button and shows equip; any other value shows buy and
        // hides equip.
        if(PlayerPrefs.GetInt("AK47") == 1)
        {
            assualtBuyButton[0].SetActive(false);
            assualtEquipButton[1].SetActive(true);
        }
        else
        {
            assualtBuyButton[0].SetActive(true);
            assualtEquipButton[1].SetActive(false);
        }

        if (PlayerPrefs.GetInt("M4") == 1)
        {
            assualtBuyButton[1].SetActive(false);
            assualtEquipButton[2].SetActive(true);
        }
        else
        {
            assualtBuyButton[1].SetActive(true);
            assualtEquipButton[2].SetActive(false);
        }

        if (PlayerPrefs.GetInt("C46") == 1)
        {
            assualtBuyButton[2].SetActive(false);
            assualtEquipButton[3].SetActive(true);
        }
        else
        {
            assualtBuyButton[2].SetActive(true);
            assualtEquipButton[3].SetActive(false);
        }

        if (PlayerPrefs.GetInt("MK16") == 1)
        {
            assualtBuyButton[3].SetActive(false);
            assualtEquipButton[4].SetActive(true);
        }
        else
        {
            assualtBuyButton[3].SetActive(true);
            assualtEquipButton[4].SetActive(false);
        }

        // Sniper weapons follow the same buy-index-plus-one rule. For example, S32A uses
        // sniperBuyButton[0] and sniperEquipButton[1].
        if (PlayerPrefs.GetInt("S32A") == 1)
        {
            sniperBuyButton[0].SetActive(false);
            sniperEquipButton[1].SetActive(true);
        }
        else
        {
            sniperBuyButton[0].SetActive(true);
            sniperEquipButton[1].SetActive(false);
        }

        if (PlayerPrefs.GetInt("KSR29") == 1)
        {
            sniperBuyButton[1].SetActive(false);
            sniperEquipButton[2].SetActive(true);
        }
        else
        {
            sniperBuyButton[1].SetActive(true);
            sniperEquipButton[2].SetActive(false);
        }

        if (PlayerPrefs.GetInt("DragonOv") == 1)
        {
            sniperBuyButton[2].SetActive(false);
            sniperEquipButton[3].SetActive(true);
        }
        else
        {
            sniperBuyButton[2].SetActive(true);
            sniperEquipButton[3].SetActive(false);
        }

        if (PlayerPrefs.GetInt("MSR") == 1)
        {
            sniperBuyButton[3].SetActive(false);
            sniperEquipButton[4].SetActive(true);
        }
        else
        {
            sniperBuyButton[3].SetActive(true);
            sniperEquipButton[4].SetActive(false);
        }
    }

    public void _AssualtButton()
    {
        // Every tab handler plays the click sound, swaps the panel and moves the highlight, so the
        // highlighted tab always matches the visible panel.
        MusicController.Instance.PlayButtonSound();
        ShowPanel(assualtGunPanel);
        assualtGunPressedButton.SetActive(true);
        sniperGunPressedButton.SetActive(false);
        elitePackagePressedButton.SetActive(false);
    }

    public void _SniperButton()
    {
        MusicController.Instance.PlayButtonSound();
        ShowPanel(sniperGunPanel);
        assualtGunPressedButton.SetActive(false);
        sniperGunPressedButton.SetActive(true);
        elitePackagePressedButton.SetActive(false);
    }

    public void _ElitePackageButton()
    {
        MusicController.Instance.PlayButtonSound();
        ShowPanel(elitePackagePanel);
        assualtGunPressedButton.SetActive(false);
        sniperGunPressedButton.SetActive(false);
        elitePackagePressedButton.SetActive(true);
    }

    /// <summary>
    /// Receives the weapon name from the button that was pressed.
    /// </summary>
    public void _UpgradeButton(string weaponName)
    {
        MusicController.Instance.PlayButtonSound();
        // The chosen name is saved before the panels swap, so it is already stored when the
        // upgrade panel becomes active.
        PlayerPrefs.SetString("SELECTEDWEAPONFORUPGRADE", weaponName);
        weaponShopPanel.SetActive(false);
        weaponUpgradePanel.SetActive(true);
    }

    /// <summary>
    /// The name is matched against a fixed price list. Cash prices are AK47 1500, C46 3000, S32A
    /// 2500 and DragonOv 4000. Gold prices are M4 120, MK16 180, KSR29 150 and MSR 220. An unknown
    /// name only plays the click sound.
    /// </summary>
    public void _BuyButton(string weaponName)
    {
        MusicController.Instance.PlayButtonSound();
        switch (weaponName)
        {
            case "AK47":
                // Worked case: with CASH at 2000, the check passes, the AK47 flag becomes 1 and
                // CASH drops to 500. With CASH at 1000, nothing is written and the cash shop opens
                // instead.
                if (PlayerPrefs.GetInt("CASH") >= 1500)
                {
                    // The ownership flag is set before the balance is reduced. Both are plain
                    // PlayerPrefs writes with no rollback between them.
                    PlayerPrefs.SetInt("AK47", 1);
                    PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") - 1500);
                    // Called only after CASH has been rewritten, so the menu refresh runs on the
                    // new balance.
                    MainMenuManager.Instance.UpdateText();
                    // Swaps the buttons at once, matching what InitWeapons would produce for an
                    // owned AK47 without rereading every key.
                    assualtBuyButton[0].SetActive(false);
                    assualtEquipButton[1].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._CashShopButton();
                }
                break;
            case "M4":
                // Gold-priced weapons check and debit GOLD instead, and send the player to the
                // gold shop when it runs short.
                if (PlayerPrefs.GetInt("GOLD") >= 120)
                {
                    PlayerPrefs.SetInt("M4", 1);
                    PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 120);
                    MainMenuManager.Instance.UpdateText();
                    assualtBuyButton[1].SetActive(false);
                    assualtEquipButton[2].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._GoldShopButton();
                }
                break;
            case "C46":
                if (PlayerPrefs.GetInt("CASH") >= 3000)
                {
                    PlayerPrefs.SetInt("C46", 1);
                    PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") - 3000);
                    MainMenuManager.Instance.UpdateText();
                    assualtBuyButton[2].SetActive(false);
                    assualtEquipButton[3].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._CashShopButton();
                }
                break;
            case "MK16":
                if (PlayerPrefs.GetInt("GOLD") >= 180)
                {
                    PlayerPrefs.SetInt("MK16", 1);
                    PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 180);
                    MainMenuManager.Instance.UpdateText();
                    assualtBuyButton[3].SetActive(false);
                    assualtEquipButton[4].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._GoldShopButton();
                }
                break;
            case "S32A":
                if (PlayerPrefs.GetInt("CASH") >= 2500)
                {
                    PlayerPrefs.SetInt("S32A", 1);
                    PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") - 2500);
                    MainMenuManager.Instance.UpdateText();
                    sniperBuyButton[0].SetActive(false);
                    sniperEquipButton[1].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._CashShopButton();
                }
                break;
            case "KSR29":
                if (PlayerPrefs.GetInt("GOLD") >= 150)
                {
                    PlayerPrefs.SetInt("KSR29", 1);
                    PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 150);
                    MainMenuManager.Instance.UpdateText();
                    sniperBuyButton[1].SetActive(false);
                    sniperEquipButton[2].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._GoldShopButton();
                }
                break;
            case "DragonOv":
                if (PlayerPrefs.GetInt("CASH") >= 4000)
                {
                    PlayerPrefs.SetInt("DragonOv", 1);
                    PlayerPrefs.SetInt("CASH", PlayerPrefs.GetInt("CASH") - 4000);
                    MainMenuManager.Instance.UpdateText();
                    sniperBuyButton[2].SetActive(false);
                    sniperEquipButton[3].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._CashShopButton();
                }
                break;
            case "MSR":
                if (PlayerPrefs.GetInt("GOLD") >= 220)
                {
                    PlayerPrefs.SetInt("MSR", 1);
                    PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 220);
                    MainMenuManager.Instance.UpdateText();
                    sniperBuyButton[3].SetActive(false);
                    sniperEquipButton[4].SetActive(true);
                }
                else
                {
                    MainMenuManager.Instance._GoldShopButton();
                }
                break;
        }
    }

    /// <summary>
    /// Marks the named weapon as equipped and saves it as the current primary or secondary. Assault
    /// names write the primary key and sniper names write the secondary key. Ownership is not
    /// checked here; equip buttons for unbought weapons are kept hidden by InitWeapons and
    /// _BuyButton.
    /// </summary>
    public void _EquipButton(string weaponName)
    {
        MusicController.Instance.PlayButtonSound();
        switch (weaponName)
        {
            case "MP5":
                // Clearing all markers first keeps a single equipped indicator per category,
                // whichever one was lit before.
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[0].SetActive(true);
                PlayerPrefs.SetString("PRIMARYEQUIPPEDWEAPON", weaponName);
                break;
            case "AK47":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[1].SetActive(true);
                PlayerPrefs.SetString("PRIMARYEQUIPPEDWEAPON", weaponName);
                break;
            case "M4":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[2].SetActive(true);
                PlayerPrefs.SetString("PRIMARYEQUIPPEDWEAPON", weaponName);
                break;
            case "C46":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[3].SetActive(true);
                PlayerPrefs.SetString("PRIMARYEQUIPPEDWEAPON", weaponName);
                break;
            case "MK16":
                HideAllAssualtEquippedButtons();
                assualtEquippedButton[4].SetActive(true);
                PlayerPrefs.SetString("PRIMARYEQUIPPEDWEAPON", weaponName);
                break;
            // AS50 sits at sniper slot 0 and, like MP5, has no buy button, so it can always be
            // equipped.
            case "AS50":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[0].SetActive(true);
                PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", weaponName);
                break;
            case "S32A":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[1].SetActive(true);
                PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", weaponName);
                break;
            case "KSR29":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[2].SetActive(true);
                PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", weaponName);
                break;
            case "DragonOv":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[3].SetActive(true);
                PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", weaponName);
                break;
            case "MSR":
                HideAllSniperEquippedButtons();
                sniperEquippedButton[4].SetActive(true);
                PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", weaponName);
                break;
        }
    }

    /// <summary>
    /// Numeric variant with no click sound and no button changes. Numbers 1 to 5 go to
    /// PRIMARYWEAPON and 6 to 10 go to SECONDARYWEAPON. The number is stored unchanged, so 7 is
    /// saved as 7, not as 2. Any other number writes nothing.
    /// </summary>
    public void _EquipButton(int weaponNumber)
    {
        switch (weaponNumber)
        {
            case 1:
                PlayerPrefs.SetInt("PRIMARYWEAPON", weaponNumber);
                break;
            case 2:
                PlayerPrefs.SetInt("PRIMARYWEAPON", weaponNumber);
                break;
            case 3:
                PlayerPrefs.SetInt("PRIMARYWEAPON", weaponNumber);
                break;
            case 4:
                PlayerPrefs.SetInt("PRIMARYWEAPON", weaponNumber);
                break;
            case 5:
                PlayerPrefs.SetInt("PRIMARYWEAPON", weaponNumber);
                break;
            case 6:
                PlayerPrefs.SetInt("SECONDARYWEAPON", weaponNumber);
                break;
            case 7:
                PlayerPrefs.SetInt("SECONDARYWEAPON", weaponNumber);
                break;
            case 8:
                PlayerPrefs.SetInt("SECONDARYWEAPON", weaponNumber);
                break;
            case 9:
                PlayerPrefs.SetInt("SECONDARYWEAPON", weaponNumber);
                break;
            case 10:
                PlayerPrefs.SetInt("SECONDARYWEAPON", weaponNumber);
                break;
        }
    }

    /// <summary>
    /// Elite package: for 120 gold it adds 10 grenades and 10 health kits and unlocks AK47 and
    /// S32A. Buying it again still charges 120 and adds 10 of each, while the two flags simply stay
    /// at 1.
    /// </summary>
    public void _BuyElitePackageButton()
    {
        MusicController.Instance.PlayButtonSound();
        if (PlayerPrefs.GetInt("GOLD") >= 120)
        {
            PlayerPrefs.SetInt("GRENADE", PlayerPrefs.GetInt("GRENADE") + 10);
            PlayerPrefs.SetInt("HEALTHKIT", PlayerPrefs.GetInt("HEALTHKIT") + 10);
            // Setting the flags and then calling InitWeapons turns those weapons' buy buttons into
            // equip buttons in one pass. The equipped choices are not changed.
            PlayerPrefs.SetInt("AK47", 1);
            PlayerPrefs.SetInt("S32A", 1);
            InitWeapons();
            // The gold deduction and the menu refresh come after the unlocks. The refresh
            // therefore runs once everything for the package has been written.
            PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 120);
            MainMenuManager.Instance.UpdateText();
        }
        else
        {
            MainMenuManager.Instance._GoldShopButton();
        }
    }

    /// <summary>
    /// Luxury package: for 300 gold it adds 30 grenades and 30 health kits and unlocks C46 and MSR.
    /// It follows the same write order as the elite package.
    /// </summary>
    public void _BuyLuxuryPackageButton()
    {
        MusicController.Instance.PlayButtonSound();
        // Worked case: with GOLD at 350, the check passes and GOLD ends at 50. At 299 it fails and
        // the gold shop opens without any change.
        if (PlayerPrefs.GetInt("GOLD") >= 300)
        {
            PlayerPrefs.SetInt("GRENADE", PlayerPrefs.GetInt("GRENADE") + 30);
            PlayerPrefs.SetInt("HEALTHKIT", PlayerPrefs.GetInt("HEALTHKIT") + 30);
            PlayerPrefs.SetInt("C46", 1);
            PlayerPrefs.SetInt("MSR", 1);
            InitWeapons();
            PlayerPrefs.SetInt("GOLD", PlayerPrefs.GetInt("GOLD") - 300);
            MainMenuManager.Instance.UpdateText();
        }
        else
        {
            MainMenuManager.Instance._GoldShopButton();
        }
    }


    /// <summary>
    /// Passes the MK16 purchase to IAPManager, then rereads the ownership flags as soon as that
    /// call returns. The MK16 buttons change here only if its flag is already 1 at that point.
    /// </summary>
    public void PurchaseUnlockMK16()
    {
        IAPManager.Instance.PurchaseUnlockMK16();
        InitWeapons();
    }

    /// <summary>
    /// Same flow for DragonOv: the purchase request goes through IAPManager, followed by an
    /// immediate resync of all weapon buttons from PlayerPrefs.
    /// </summary>
    public void PurchaseUnlockDragonOv()
    {
        IAPManager.Instance.PurchaseUnlockDragonOv();
        InitWeapons();
    }
}
