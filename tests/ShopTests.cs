/*
 * Drives the example's weapon shop, upgrade screen and spin wheel through text commands, starting
 * every test from the rewarded main menu that Play.Menu builds. Each test seeds PlayerPrefs, runs
 * `call` and `wait` commands, then checks which objects are active, what the prefs hold and what
 * the texts show. The welcome reward's amounts are the baselines behind the grenade, gold, cash
 * and energy figures below.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Jobs 20 to 27: the weapon shop, the upgrade screen and the spin wheel.
public class ShopTests : Play
{
    /// <summary>
    /// Owning MK16 hides its buy button at rifle index 3 and shows its equip button at index 4.
    /// Equip buttons sit one index above buy buttons, so equip slot 0 matches no shop gun. Slot 0
    /// shows as equipped on the rifle tab because no primary is set, and KSR29 marks sniper slot 2.
    /// Each tab button shows its own panel and pressed state and hides the others.
    /// </summary>
    [Fact]
    public void ShopOpensOnTheRifleTabWithButtonsFromThePrefs()
    {
        Menu();
        PlayerPrefs.SetInt("MK16", 1);
        PlayerPrefs.SetString("SECONDARYEQUIPPEDWEAPON", "KSR29");
        Run("call MainMenuManager _WeaponShopButton");
        Assert.True(Active("assualtGunPanel") && Active("assualtGunPressedButton"));
        Assert.False(Active("sniperGunPanel") || Active("elitePackagePanel"));
        Assert.True(Active("assualtBuyButton[0]") && !Active("assualtEquipButton[1]"));
        Assert.True(!Active("assualtBuyButton[3]") && Active("assualtEquipButton[4]"));
        Assert.True(Active("assualtEquippedButton[0]") && Active("sniperEquippedButton[2]"));
        Run("call WeaponShopManager _SniperButton");
        Assert.True(Active("sniperGunPanel") && Active("sniperGunPressedButton") && !Active("assualtGunPanel") && !Active("assualtGunPressedButton"));
        Run("call WeaponShopManager _ElitePackageButton");
        Assert.True(Active("elitePackagePanel") && Active("elitePackagePressedButton") && !Active("sniperGunPanel"));
        Run("call WeaponShopManager _AssualtButton");
        Assert.True(Active("assualtGunPanel") && !Active("elitePackagePanel"));
    }

    // Enough currency buys the gun; short, that currency's shop opens and nothing is spent.
    [Theory]
    [InlineData("AK47", "CASH", 1500, "assualtBuyButton[0]", "assualtEquipButton[1]")]
    [InlineData("M4", "GOLD", 120, "assualtBuyButton[1]", "assualtEquipButton[2]")]
    [InlineData("C46", "CASH", 3000, "assualtBuyButton[2]", "assualtEquipButton[3]")]
    [InlineData("MK16", "GOLD", 180, "assualtBuyButton[3]", "assualtEquipButton[4]")]
    [InlineData("S32A", "CASH", 2500, "sniperBuyButton[0]", "sniperEquipButton[1]")]
    [InlineData("KSR29", "GOLD", 150, "sniperBuyButton[1]", "sniperEquipButton[2]")]
    [InlineData("DragonOv", "CASH", 4000, "sniperBuyButton[2]", "sniperEquipButton[3]")]
    [InlineData("MSR", "GOLD", 220, "sniperBuyButton[3]", "sniperEquipButton[4]")]
    public void BuyAGunForItsPrice(string gun, string currency, int price, string buyButton, string equipButton)
    {
        // Worked case for AK47: 1499 cash fails, the gun stays at 0 and the cash shop opens. Then
        // 1501 buys it, leaving 1, which also appears in cashText.
        Menu();
        PlayerPrefs.SetInt(currency, price - 1);
        Run("call MainMenuManager _WeaponShopButton", "call WeaponShopManager _BuyButton " + gun);
        Assert.Equal(0, Pref(gun));
        Assert.Equal(price - 1, Pref(currency));
        Assert.True(Active(currency == "CASH" ? "cashShopPanel" : "goldShopPanel"));
        PlayerPrefs.SetInt(currency, price + 1);
        Run("call WeaponShopManager _BuyButton " + gun);
        Assert.Equal(1, Pref(gun));
        Assert.Equal(1, Pref(currency));
        Assert.Equal("1", Text(currency == "CASH" ? "cashText" : "goldText"));
        Assert.True(!Active(buyButton) && Active(equipButton));
    }

    [Fact]
    public void EquipByNameAndByNumber()
    {
        Menu();
        // MK16 is rifle slot 4 and MSR is sniper slot 4, so exactly those two equipped markers end
        // up active, in that order.
        Run("call MainMenuManager _WeaponShopButton", "call WeaponShopManager _EquipButton MK16", "call WeaponShopManager _EquipButton MSR");
        Assert.Equal("MK16", PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"));
        Assert.Equal("MSR", PlayerPrefs.GetString("SECONDARYEQUIPPEDWEAPON"));
        Assert.Equal(new[] { "assualtEquippedButton[4]", "sniperEquippedButton[4]" }, GameObject.all.Where(go => go.name.Contains("EquippedButton[") && go.activeSelf).Select(go => go.name));
        // Number 5 lands in PRIMARYWEAPON and 10 in SECONDARYWEAPON.
        Run("call WeaponShopManager _EquipButton 5", "call WeaponShopManager _EquipButton 10");
        Assert.Equal(new[] { 5, 10 }, new[] { Pref("PRIMARYWEAPON"), Pref("SECONDARYWEAPON") });
        // Neither 11 nor the name Knife changes either number. Equipping by number also leaves the
        // name held in PRIMARYEQUIPPEDWEAPON alone.
        Run("call WeaponShopManager _EquipButton 11", "call WeaponShopManager _EquipButton Knife");
        Assert.Equal(new[] { 5, 10 }, new[] { Pref("PRIMARYWEAPON"), Pref("SECONDARYWEAPON") });
        Assert.Equal("MK16", PlayerPrefs.GetString("PRIMARYEQUIPPEDWEAPON"));
    }

    [Theory]
    [InlineData("_BuyElitePackageButton", 120, 10, "AK47", "S32A")]
    [InlineData("_BuyLuxuryPackageButton", 300, 30, "C46", "MSR")]
    public void PackagesGrantItemsAndGunsForGold(string button, int price, int items, string rifle, string sniper)
    {
        // The welcome reward's 5 grenades are the starting count. With one gold short, nothing is
        // granted and the gold shop opens.
        Menu();
        PlayerPrefs.SetInt("GOLD", price - 1);
        Run("call MainMenuManager _WeaponShopButton", "call WeaponShopManager " + button);
        Assert.Equal(new[] { price - 1, 5, 0 }, new[] { Pref("GOLD"), Pref("GRENADE"), Pref(rifle) });
        Assert.True(Active("goldShopPanel"));
        // The exact price is enough here. For the luxury package, 300 gold goes to 0, and grenades
        // and kits both go from 5 to 35.
        PlayerPrefs.SetInt("GOLD", price);
        Run("call WeaponShopManager " + button);
        Assert.Equal(new[] { 0, 5 + items, 5 + items, 1, 1 }, new[] { Pref("GOLD"), Pref("GRENADE"), Pref("HEALTHKIT"), Pref(rifle), Pref(sniper) });
        Assert.Equal("0", Text("goldText"));
    }

    [Fact]
    public void UpgradeScreenShowsTheWeaponAndItsLevels()
    {
        // With no prefs set, damage and bullets show level 1 and burst shows 0. Only the range
        // level comes from the pref seeded here.
        Menu();
        PlayerPrefs.SetInt("AK47RANGELEVEL", 4);
        Run("call MainMenuManager _WeaponShopButton", "call WeaponShopManager _UpgradeButton AK47");
        Assert.False(Active("weaponShopPanel"));
        Assert.True(Active("weaponUpgradePanel"));
        Assert.Equal(new[] { "AK47", "1", "0", "1", "4" }, new[] { "weaponNameText", "damageLevelText", "burstLevelText", "bulletsLevelText", "rangeLevelText" }.Select(Text));
    }

    // Every slot of the wheel holds the same prize, so whichever is drawn pays it.
    [Theory]
    [InlineData(1, "energyPanel", "ENERGY", 85)]
    [InlineData(4, "goldPanel", "GOLD", 25)]
    [InlineData(7, "cashPanel", "CASH", 400)]
    [InlineData(8, "grenadePanel", "GRENADE", 6)]
    public void FreeSpinShowsThePrizeAndCollectPaysIt(int prize, string panel, string key, int paid)
    {
        Menu();
        Run("call MainMenuManager _SpinWheelButton");
        Assert.Equal("00:00:00", Text("timeText"));
        // Filling all eight slots with the same prize makes the drawn slot irrelevant.
        Get<SpinWheelManager>().prize = Enumerable.Repeat(prize, 8).ToList();
        // At 4.5 seconds the wheel is still turning, yet the 12-hour countdown has already
        // started.
        Run("call SpinWheelManager _FreeButton", "wait 4.5");
        Assert.False(Active("rewardPanel"));
        // SPINTIME keeps whole seconds, so the real clock may have passed one more.
        Assert.Contains(Text("timeText"), new[] { "11:59:59", "11:59:58" });
        Run("wait 0.6");
        // After 5.1 seconds the wheel stops on a multiple of 45 degrees, one of the eight
        // 45-degree slots.
        Assert.Equal(0, Obj("spinWheelPanel").transform.eulerAngles.z % 45, 3);
        Assert.True(Active("rewardPanel") && Active(panel));
        // Only the prize's own panel is shown among the four.
        Assert.Equal(new[] { panel }, new[] { "energyPanel", "goldPanel", "cashPanel", "grenadePanel" }.Where(Active));
        Run("call SpinWheelManager _CollectButton");
        // Paid amounts are the welcome baseline plus the prize. Energy goes 80+5, gold 20+5, cash
        // 200+200 and grenades 5+1.
        Assert.Equal(paid, Pref(key));
        Assert.False(Active("rewardPanel"));
        // The free spin is already used, so a second press brings no reward even after 6 seconds.
        Run("call SpinWheelManager _FreeButton", "wait 6");
        Assert.False(Active("rewardPanel"));
    }

    // The free spin comes back 12 hours after the last; until then the time left counts down,
    // a second further on where the real clock has passed one since SPINTIME was saved.
    [Theory]
    [InlineData(13, 0, 0, 1, "00:00:00", "00:00:00")]
    [InlineData(2, 10, 5, 0, "09:49:54", "09:49:53")]
    public void FreeSpinReturnsAfterTwelveHours(int hours, int minutes, int seconds, int free, string time, string secondLater)
    {
        Menu();
        // FIRSTTIMESPIN set to 1 makes the wheel read the saved SPINTIME rather than treat this as
        // the first spin.
        PlayerPrefs.SetInt("FIRSTTIMESPIN", 1);
        PlayerPrefs.SetString("SPINTIME", DateTime.Now.Subtract(new TimeSpan(hours, minutes, seconds)).ToString());
        // The `wait 0` runs one frame before FREESPIN and the timer text are checked.
        Run("call MainMenuManager _SpinWheelButton", "wait 0");
        // 13 hours is past the 12-hour wait, so the spin is free and the timer reads zeros. At
        // 2:10:05 the spin is still not free.
        Assert.Equal(free, Pref("FREESPIN"));
        Assert.Contains(Text("timeText"), new[] { time, secondLater });
    }

    [Fact]
    public void PaidSpinCostsTenGoldOrOpensTheGoldShop()
    {
        Menu();
        PlayerPrefs.SetInt("GOLD", 19);
        // The first press costs 10 of the 19 gold. The second press, made at once, costs nothing,
        // so gold stays at 9.
        Run("call MainMenuManager _SpinWheelButton", "call SpinWheelManager _SpinButton", "call SpinWheelManager _SpinButton");
        Assert.Equal(9, Pref("GOLD"));
        Assert.Equal("9", Text("goldText"));
        Run("wait 5.1");
        Assert.True(Active("rewardPanel"));
        // With 9 gold, under the 10 a spin costs, the press spends nothing and opens the gold
        // shop.
        Run("call SpinWheelManager _SpinButton");
        Assert.Equal(9, Pref("GOLD"));
        Assert.True(Active("goldShopPanel"));
    }
}
