/*
 * Drives the main menu scene. It shows one menu panel at a time, lays shop panels over the current
 * one, and keeps the player's progress, settings and currencies in PlayerPrefs. Start runs once
 * per scene load: it counts launches for the mega pack offer, picks the opening panel and seeds
 * defaults on a fresh install. It then applies the music and sound settings and restores any saved
 * equipped weapons. Button handlers change panels, start ads or purchases, and update PlayerPrefs.
 * The Free* buttons only set a flag; VideoReward later pays out whatever flags are set and clears
 * them.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuManager : MonoBehaviour
{
	/// <summary>
	/// Static handle to the first menu manager created; Awake destroys any later copy's GameObject.
	/// </summary>
	public static MainMenuManager Instance;

	/// <summary>
	/// ShowPanel toggles all of these except megaPackPanel, which only Start and
	/// _CloseMegaPackPanel change.
	/// </summary>
	public GameObject firstTimePanel;
	public GameObject mainMenuPanel;
	public GameObject settingPanel;
	public GameObject quitPanel;
	public GameObject cashShopPanel;
	public GameObject goldShopPanel;
	public GameObject energyShopPanel;
	public GameObject weaponShopPanel;
	public GameObject weaponUpgradePanel;
	public GameObject missionSelectionPanel;
	public GameObject dailyRewardPanel;
	public GameObject spinWheelPanel;
	public GameObject levelSelectionPanel;
	public GameObject megaPackPanel;

	/// <summary>
	/// Hidden while a shop overlay or the mega pack panel is open, and shown again when returning
	/// to the main menu.
	/// </summary>
	public GameObject character;

	/// <summary>
	/// The active state of each OFF button is the toggle state: visible means that channel is off.
	/// </summary>
	public GameObject musicOFFButton;
	public GameObject soundOFFButton;

	public Text cashText;
	public Text goldText;
	public Text energyText;

	/// <summary>
	/// Found by name in Awake and muted or unmuted by the music setting.
	/// </summary>
	AudioSource backgroundMusic;

	/// <summary>
	/// Reward flags set by the Free* buttons before an ad and read and cleared by VideoReward, so a
	/// payout matches the button that asked for it.
	/// </summary>
	[HideInInspector]
	public bool freeCash;

	[HideInInspector]
	public bool freeGold;

	[HideInInspector]
	public bool freeMK16;

	[HideInInspector]
	public bool freeDragonOv;

	[HideInInspector]
	public bool mega_pack;

	[HideInInspector]
	public bool freeEnergy;

	void Awake (){
	
		// Keeps the first instance as Instance; a duplicate destroys its own GameObject.
		if (Instance != null)
		{
			Destroy(gameObject);

		}
		else
		{
		  Instance = this;
		}
		// Needs a scene object named BackgroundMusic with an AudioSource, or this lookup fails.
		backgroundMusic = GameObject.Find ("BackgroundMusic").GetComponent<AudioSource> ();
	}

	void Start ()
	{
		
		// PlayerPrefs.GetInt returns 0 for a missing key, so the first launch stores 1. Example: a
		// stored 10 becomes 11 here and triggers the check below.
		PlayerPrefs.SetInt ("COUNT", PlayerPrefs.GetInt("COUNT") + 1);

		if (PlayerPrefs.GetInt("COUNT").Equals (11)) {
			
			// The offer only appears when MK16 or DragonOv is still locked, and COUNT only resets
			// then. Once both are owned, COUNT climbs past 11 and this branch no longer runs.
			if (PlayerPrefs.GetInt ("MK16").Equals (0) || PlayerPrefs.GetInt ("DragonOv").Equals (0)) {

				PlayerPrefs.SetInt ("COUNT", 0);

				character.SetActive (false);
				// ShowPanel never touches megaPackPanel, so the offer stays on top of whichever
				// panel is chosen next until _CloseMegaPackPanel hides it.
				megaPackPanel.SetActive (true);
			}
		
		}

		// A stored flag of 1 opens level selection instead of the main menu. It is cleared right
		// away so only this one load is affected.
		if (PlayerPrefs.GetInt ("NEXTBUTTONPRESSED").Equals (1)) {
		
			PlayerPrefs.SetInt ("NEXTBUTTONPRESSED", 0);

			ShowPanel (levelSelectionPanel);

		} else {
		
			ShowPanel (mainMenuPanel);
		}

		// Shows the stored currency values before any first-time rewards are collected.
		UpdateText ();

		// FIRSTTIME reads 0 only on a fresh install. This block seeds every default once and then
		// sets the flag.
		if (PlayerPrefs.GetInt ("FIRSTTIME").Equals (0)) {

			PlayerPrefs.SetInt ("FIRSTTIME", 1);

			// Both default to on, which the music and sound checks below apply on this same run.
			PlayerPrefs.SetInt ("MUSIC", 1);
			PlayerPrefs.SetInt ("SOUND", 1);

			PlayerPrefs.SetString ("PRIMARYEQUIPPEDWEAPON", "MP5");
			PlayerPrefs.SetString ("SECONDARYEQUIPPEDWEAPON", "AS50");

			// These integers are stored alongside the equipped weapon names. Both pairs are
			// overwritten by the restore steps at the end of Start.
			PlayerPrefs.SetInt ("PRIMARYWEAPON", 1);
			PlayerPrefs.SetInt ("SECONDARYWEAPON", 6);


			// Every weapon starts at level 1 for damage, bullets and range. Burst starts at 0 for
			// MP5, AK47, M4, C46 and MK16, and at 1 for the rest.
			PlayerPrefs.SetInt ("MP5DAMAGELEVEL", 1); PlayerPrefs.SetInt ("MP5BURSTLEVEL", 0); PlayerPrefs.SetInt ("MP5BULLETSLEVEL", 1); PlayerPrefs.SetInt ("MP5RANGELEVEL", 1);
			PlayerPrefs.SetInt ("AK47DAMAGELEVEL", 1); PlayerPrefs.SetInt ("AK47BURSTLEVEL", 0); PlayerPrefs.SetInt ("AK47BULLETSLEVEL", 1); PlayerPrefs.SetInt ("AK47RANGELEVEL", 1);
			PlayerPrefs.SetInt ("M4DAMAGELEVEL", 1); PlayerPrefs.SetInt ("M4BURSTLEVEL", 0); PlayerPrefs.SetInt ("M4BULLETSLEVEL", 1); PlayerPrefs.SetInt ("M4RANGELEVEL", 1);
			PlayerPrefs.SetInt ("C46DAMAGELEVEL", 1); PlayerPrefs.SetInt ("C46BURSTLEVEL", 0); PlayerPrefs.SetInt ("C46BULLETSLEVEL", 1); PlayerPrefs.SetInt ("C46RANGELEVEL", 1);
			PlayerPrefs.SetInt ("MK16DAMAGELEVEL", 1); PlayerPrefs.SetInt ("MK16BURSTLEVEL", 0); PlayerPrefs.SetInt ("MK16BULLETSLEVEL", 1); PlayerPrefs.SetInt ("MK16RANGELEVEL", 1);
			PlayerPrefs.SetInt ("AS50DAMAGELEVEL", 1); PlayerPrefs.SetInt ("AS50BURSTLEVEL", 1); PlayerPrefs.SetInt ("AS50BULLETSLEVEL", 1); PlayerPrefs.SetInt ("AS50RANGELEVEL", 1);
			PlayerPrefs.SetInt ("S32ADAMAGELEVEL", 1); PlayerPrefs.SetInt ("S32ABURSTLEVEL", 1); PlayerPrefs.SetInt ("S32ABULLETSLEVEL", 1); PlayerPrefs.SetInt ("S32ARANGELEVEL", 1);
			PlayerPrefs.SetInt ("KSR29DAMAGELEVEL", 1); PlayerPrefs.SetInt ("KSR29BURSTLEVEL", 1); PlayerPrefs.SetInt ("KSR29BULLETSLEVEL", 1); PlayerPrefs.SetInt ("KSR29RANGELEVEL", 1);
			PlayerPrefs.SetInt ("DragonOvDAMAGELEVEL", 1); PlayerPrefs.SetInt ("DragonOvBURSTLEVEL", 1); PlayerPrefs.SetInt ("DragonOvBULLETSLEVEL", 1); PlayerPrefs.SetInt ("DragonOvRANGELEVEL", 1);
			PlayerPrefs.SetInt ("MSRDAMAGELEVEL", 1); PlayerPrefs.SetInt ("MSRBURSTLEVEL", 1); PlayerPrefs.SetInt ("MSRBULLETSLEVEL", 1); PlayerPrefs.SetInt ("MSRRANGELEVEL", 1);

			// Runs after the earlier ShowPanel call, so a fresh install opens on the first-time
			// panel.
			ShowPanel (firstTimePanel);
		}

		// Music On Off Panel
		if (PlayerPrefs.GetInt ("MUSIC").Equals (1)) {
			musicOFFButton.SetActive (false);
			backgroundMusic.mute = false;
		} else {
			musicOFFButton.SetActive (true);
			backgroundMusic.mute = true;
		}

		// Sound On Off Panel
		if (PlayerPrefs.GetInt ("SOUND").Equals (1)) {
			soundOFFButton.SetActive (false);
		} else {
			soundOFFButton.SetActive (true);
		}
			

		// Each saved PREVIOUS* key replaces its current entry and is then deleted, so the restore
		// happens at most once per saved value.
		if (PlayerPrefs.HasKey ("PREVIOUSPRIMARYEQUIPPEDWEAPON")) {
		
			PlayerPrefs.SetString ("PRIMARYEQUIPPEDWEAPON", PlayerPrefs.GetString ("PREVIOUSPRIMARYEQUIPPEDWEAPON"));
			PlayerPrefs.DeleteKey ("PREVIOUSPRIMARYEQUIPPEDWEAPON");
		}
		if (PlayerPrefs.HasKey ("PREVIOUSPRIMARYWEAPON")) {
		
			PlayerPrefs.SetInt ("PRIMARYWEAPON", PlayerPrefs.GetInt ("PREVIOUSPRIMARYWEAPON"));
			PlayerPrefs.DeleteKey ("PREVIOUSPRIMARYWEAPON");
		}

		if (PlayerPrefs.HasKey ("PREVIOUSSECONDARYEQUIPPEDWEAPON")) {
		
			PlayerPrefs.SetString ("SECONDARYEQUIPPEDWEAPON", PlayerPrefs.GetString ("PREVIOUSSECONDARYEQUIPPEDWEAPON"));
			PlayerPrefs.DeleteKey ("PREVIOUSSECONDARYEQUIPPEDWEAPON");
		}
		if (PlayerPrefs.HasKey ("PREVIOUSSECONDARYWEAPON")) {
		
			PlayerPrefs.SetInt ("SECONDARYWEAPON", PlayerPrefs.GetInt ("PREVIOUSSECONDARYWEAPON"));
			PlayerPrefs.DeleteKey ("PREVIOUSSECONDARYWEAPON");
		}

	}

	/// <summary>
	/// Hides the thirteen panels listed here and then activates panelToShow. Passing a panel that
	/// is not in the list would leave it shown alongside the others.
	/// </summary>
	void ShowPanel (GameObject panelToShow)
	{
		mainMenuPanel.SetActive (false);
		firstTimePanel.SetActive (false);
		settingPanel.SetActive (false);
		quitPanel.SetActive (false);

		cashShopPanel.SetActive (false);
		goldShopPanel.SetActive (false);
		energyShopPanel.SetActive (false);

		weaponShopPanel.SetActive (false);

		dailyRewardPanel.SetActive (false);
		spinWheelPanel.SetActive (false);
		levelSelectionPanel.SetActive (false);

		weaponUpgradePanel.SetActive (false);
		missionSelectionPanel.SetActive (false);

		panelToShow.SetActive (true);
	}

	public void UpdateText (){
	
		// Missing keys read as 0, so a new player sees 0 in all three fields.
		cashText.text = PlayerPrefs.GetInt ("CASH").ToString ();
		goldText.text = PlayerPrefs.GetInt ("GOLD").ToString ();
		energyText.text = PlayerPrefs.GetInt ("ENERGY").ToString ();
	}

	// First Time Reward Button...
	public void _CollectFirstTimeRewardButton () 
	{
		MusicController.Instance.PlayBonusSound ();
		ShowPanel (mainMenuPanel);

		// Adds to existing balances rather than setting them. Example: 0 cash becomes 200, 0
		// energy becomes 80.
		PlayerPrefs.SetInt ("CASH", PlayerPrefs.GetInt("CASH") + 200);
		PlayerPrefs.SetInt ("GOLD", PlayerPrefs.GetInt("GOLD") + 20);
		PlayerPrefs.SetInt ("GRENADE", PlayerPrefs.GetInt("GRENADE") + 5);
		PlayerPrefs.SetInt ("HEALTHKIT", PlayerPrefs.GetInt("HEALTHKIT") + 5);
		PlayerPrefs.SetInt ("ENERGY", PlayerPrefs.GetInt("ENERGY") + 80);

		// Grenade and health kit counts are not shown on the menu, so only cash, gold and energy
		// refresh.
		UpdateText ();
		
	}

	// Play Button...
	public void _PlayButton () 
	{
		MusicController.Instance.PlayButtonSound ();
		ShowPanel (levelSelectionPanel);
		AdvertisingSystem.ADShowNative ();
	}

	// Rate Button...
	public void _RateButton () 
	{
		// Opens the store listing built from the app's own identifier.
		Application.OpenURL("https://play.google.com/store/apps/details?id=" + Application.identifier);
	}

	// Share Button...
	public void _ShareButton () 
	{
	}

	// More Button...
	public void _MoreButton () 
	{
		AdvertisingSystem.ADShowMoreExciting ();
	}

	// Setting Button...
	public void _SettingButton () 
	{
		AdvertisingSystem.ADShowNative ();
		MusicController.Instance.PlayButtonSound ();
		ShowPanel (settingPanel);
	}

	// Music Button...
	public void _MusicButton (GameObject musicOFFButton) 
	{
		// The click sound plays first, so it is heard before the music is muted.
		MusicController.Instance.PlayButtonSound ();

		// The parameter hides the field of the same name; its current visibility decides the
		// direction. Visible means music is off, so a click turns music back on.
		if (!musicOFFButton.activeSelf) {
			PlayerPrefs.SetInt ("MUSIC", 0);
			musicOFFButton.SetActive (true);
			backgroundMusic.mute = true;
		} else {
			PlayerPrefs.SetInt ("MUSIC", 1);
			musicOFFButton.SetActive (false);
			backgroundMusic.mute = false;
		}

	}

	// Sound Button...
	public void _SoundButton (GameObject soundOFFButton) 
	{
		// Only saves the setting and flips the button. No audio source is muted here.
		if (!soundOFFButton.activeSelf) {
			PlayerPrefs.SetInt ("SOUND", 0);
			soundOFFButton.SetActive (true);
		} else {
			PlayerPrefs.SetInt ("SOUND", 1);
			soundOFFButton.SetActive (false);
		}

		MusicController.Instance.PlayButtonSound ();
	}

	// Privacy Button...
	public void _PrivacyButton () 
	{
		// The platform action is left entirely to AdvertisingSystem.
		AdvertisingSystem.YinSiZhengCe ();
	}

	// Quit Button...
	public void _QuitButton () 
	{
		AdvertisingSystem.ADShowNative ();
		MusicController.Instance.PlayButtonSound ();
		ShowPanel (quitPanel);
	}


	// Yes Button...
	public void _YesButton () 
	{
		Application.Quit();
	}


	// Cash Shop Button...
	public void _CashShopButton () 
	{
		AdvertisingSystem.ADShowCpVideoAd ();
		MusicController.Instance.PlayButtonSound ();

		// Shops open as overlays without ShowPanel, so the panel underneath stays active. Its
		// manager component is disabled while the shop covers it.
		if (weaponShopPanel.activeInHierarchy) {
		
			weaponShopPanel.GetComponent<WeaponShopManager> ().enabled = false;
		}
		if (weaponUpgradePanel.activeInHierarchy) {

			weaponUpgradePanel.GetComponent<WeaponUpgradeManager> ().enabled = false;
		}
		if (missionSelectionPanel.activeInHierarchy) {

			missionSelectionPanel.GetComponent<MissionSelectionManager> ().enabled = false;
		}

		// Activated directly instead of through ShowPanel, so the underlying panel remains and the
		// Back handlers can detect it.
		character.SetActive (false);
		cashShopPanel.SetActive (true);
	}

	// Gold Shop Button...
	public void _GoldShopButton () 
	{
		
		AdvertisingSystem.ADShowCpVideoAd ();
		MusicController.Instance.PlayButtonSound ();

		if (weaponShopPanel.activeInHierarchy) {

			weaponShopPanel.GetComponent<WeaponShopManager> ().enabled = false;
		}
		if (weaponUpgradePanel.activeInHierarchy) {

			weaponUpgradePanel.GetComponent<WeaponUpgradeManager> ().enabled = false;
		}
		if (missionSelectionPanel.activeInHierarchy) {

			missionSelectionPanel.GetComponent<MissionSelectionManager> ().enabled = false;
		}

		character.SetActive (false);
		goldShopPanel.SetActive (true);
	}

	// Energy Shop Button...
	public void _EnergyShopButton () 
	{
		
		AdvertisingSystem.ADShowCpVideoAd ();
		MusicController.Instance.PlayButtonSound ();

		if (weaponShopPanel.activeInHierarchy) {

			weaponShopPanel.GetComponent<WeaponShopManager> ().enabled = false;
		}
		if (weaponUpgradePanel.activeInHierarchy) {

			weaponUpgradePanel.GetComponent<WeaponUpgradeManager> ().enabled = false;
		}
		if (missionSelectionPanel.activeInHierarchy) {

			missionSelectionPanel.GetComponent<MissionSelectionManager> ().enabled = false;
		}

		character.SetActive (false);
		energyShopPanel.SetActive (true);
	}
	// Back From Cash Shop Button...
	public void _BackFromCashShopButton () 
	{
		
		// Finds which panel lies under the overlay by checking each one. It shows the ad and
		// re-enables the manager for that panel, and restores the character only over the main
		// menu. Normally ShowPanel leaves a single panel active, so one ad call results.
		if (mainMenuPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			character.SetActive (true);
		}
		if (spinWheelPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
		}
		if (levelSelectionPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
		}
		if (weaponShopPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			weaponShopPanel.GetComponent<WeaponShopManager> ().enabled = true;
		}
		if (weaponUpgradePanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			weaponUpgradePanel.GetComponent<WeaponUpgradeManager> ().enabled = true;
		}
		if (missionSelectionPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			missionSelectionPanel.GetComponent<MissionSelectionManager> ().enabled = true;
		}

		cashShopPanel.SetActive (false);

	}

	public void _BackFromGoldShopButton () 
	{
		if (mainMenuPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			character.SetActive (true);
		}
		if (spinWheelPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
		}
		if (levelSelectionPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
		}
		if (weaponShopPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			weaponShopPanel.GetComponent<WeaponShopManager> ().enabled = true;
		}
		if (weaponUpgradePanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			weaponUpgradePanel.GetComponent<WeaponUpgradeManager> ().enabled = true;
		}
		if (missionSelectionPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			missionSelectionPanel.GetComponent<MissionSelectionManager> ().enabled = true;
		}

		// Also closes the energy shop. _BuyEnergyButton opens the gold shop on top of it when gold
		// is short, and closing here returns both layers at once.
		goldShopPanel.SetActive (false);
		energyShopPanel.SetActive (false);

	}

	public void _BackFromEnergyShopButton () 
	{
		if (mainMenuPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			character.SetActive (true);
		}
		if (spinWheelPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
		}
		if (levelSelectionPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
		}
		if (weaponShopPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			weaponShopPanel.GetComponent<WeaponShopManager> ().enabled = true;
		}
		if (weaponUpgradePanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			weaponUpgradePanel.GetComponent<WeaponUpgradeManager> ().enabled = true;
		}
		if (missionSelectionPanel.activeInHierarchy) {

			AdvertisingSystem.ADShowCpVideoAd ();
			missionSelectionPanel.GetComponent<MissionSelectionManager> ().enabled = true;
		}

		// Leaves any gold shop opened from it active.
		energyShopPanel.SetActive (false);

	}

	// Weapon Shop Button...
	public void _WeaponShopButton () 
	{
		
		AdvertisingSystem.ADShowNative ();
		MusicController.Instance.PlayButtonSound ();
		ShowPanel (weaponShopPanel);
	}

	// Daily Bonus Button...
	public void _DailyBonusButton () 
	{
		AdvertisingSystem.ADShowNative ();
		MusicController.Instance.PlayButtonSound ();
		ShowPanel (dailyRewardPanel);
	}

	// Spin Wheel Button...
	public void _SpinWheelButton () 
	{
		MusicController.Instance.PlayButtonSound ();
		ShowPanel (spinWheelPanel);
		AdvertisingSystem.ADShowNative ();

	}

	// Back To Main Menu (Generic)...
	public void _BackToMainMenu () 
	{
		// ShowPanel also hides any open shop overlay, because the shop panels are in its list.
		AdvertisingSystem.ADShowCpVideoAd ();

		MusicController.Instance.PlayButtonSound ();
		character.SetActive (true);
		ShowPanel (mainMenuPanel);
	}


	// Video Ad Buttons...
	public void _FreeCashButton () {
		// The flag must be set before the ad is requested so that VideoReward knows which reward
		// to grant.
		MusicController.Instance.PlayButtonSound ();
		freeCash = true;
		AdvertisingSystem.ADShowAward ();
	}

	public void _FreeGoldButton () {

		MusicController.Instance.PlayButtonSound ();
		freeGold = true;
		AdvertisingSystem.ADShowAward ();
	}

	public void _FreeEnergyButton () {

		MusicController.Instance.PlayButtonSound ();
		freeEnergy = true;
		AdvertisingSystem.ADShowAward ();
	}

	public void _FreeMK16Button () {
		MusicController.Instance.PlayButtonSound ();
		freeMK16 = true;
		AdvertisingSystem.ADShowAward ();
	}

	public void _FreeDragonOvButton () {
		MusicController.Instance.PlayButtonSound ();
		freeDragonOv = true;
		AdvertisingSystem.ADShowAward ();
	}

	public void _mega_packButton () {
		MusicController.Instance.PlayButtonSound ();
		mega_pack = true;
		AdvertisingSystem.ADShowAward ();
	}
		
	/// <summary>
	/// Grants a reward for every flag that is set, so several Free* presses before one call pay out
	/// together. Each flag is cleared so a repeat call grants nothing.
	/// </summary>
	void VideoReward () {
		Debug.Log ("Video completed.");
		if (freeCash) {

			freeCash = false;
			// Fixed amounts: 50 cash here, 10 gold and 10 energy below.
			PlayerPrefs.SetInt ("CASH", PlayerPrefs.GetInt ("CASH") + 50);
		}

		if (freeGold) {

			freeGold = false;
			PlayerPrefs.SetInt ("GOLD", PlayerPrefs.GetInt ("GOLD") + 10);

		}

		if (freeEnergy) {

			freeEnergy = false;
			PlayerPrefs.SetInt ("ENERGY", PlayerPrefs.GetInt ("ENERGY") + 10);

		}

		if (freeMK16) {

			freeMK16 = false;
			// Unlocks MK16 and raises damage, bullets and range to 5. Burst level is left as it
			// was.
			PlayerPrefs.SetInt ("MK16", 1);

			PlayerPrefs.SetInt ("MK16DAMAGELEVEL", 5); PlayerPrefs.SetInt ("MK16BULLETSLEVEL", 5); PlayerPrefs.SetInt ("MK16RANGELEVEL", 5);


		}

		if (freeDragonOv) {

			freeDragonOv = false;
			PlayerPrefs.SetInt ("DragonOv", 1);

			PlayerPrefs.SetInt ("DragonOvDAMAGELEVEL", 5); PlayerPrefs.SetInt ("DragonOvBULLETSLEVEL", 5); PlayerPrefs.SetInt ("DragonOvRANGELEVEL", 5);

		}

		// Grants the MK16 and DragonOv unlocks together, with the same levels as their single
		// rewards.
		if (mega_pack) {

			mega_pack = false;

			PlayerPrefs.SetInt ("MK16", 1);

			PlayerPrefs.SetInt ("MK16DAMAGELEVEL", 5); PlayerPrefs.SetInt ("MK16BULLETSLEVEL", 5); PlayerPrefs.SetInt ("MK16RANGELEVEL", 5);

			PlayerPrefs.SetInt ("DragonOv", 1);

			PlayerPrefs.SetInt ("DragonOvDAMAGELEVEL", 5); PlayerPrefs.SetInt ("DragonOvBULLETSLEVEL", 5); PlayerPrefs.SetInt ("DragonOvRANGELEVEL", 5);

		}

		// Only cash, gold and energy are displayed, so the unlocks change nothing visible here.
		UpdateText ();
	}

	public void _BuyEnergyButton () {
		// Costs 15 gold for 50 energy. Example: 20 gold leaves 5 and adds 50 energy. With 14 gold
		// the gold shop opens instead.
		if (PlayerPrefs.GetInt ("GOLD") >= 15) {

			MusicController.Instance.PlayBonusSound ();

			PlayerPrefs.SetInt ("GOLD", PlayerPrefs.GetInt ("GOLD") - 15);
			PlayerPrefs.SetInt ("ENERGY", PlayerPrefs.GetInt ("ENERGY") + 50);
			UpdateText ();
			// Returns to the main menu, which also hides the energy shop through ShowPanel.
			_BackToMainMenu ();
		} else {

			// The gold shop opens on top of the energy shop, which stays open underneath.
			_GoldShopButton ();

		}
	}

	public void _CloseMegaPackPanel () {
	
		megaPackPanel.SetActive (false);
		// Restores the character that Start hid when it showed the offer.
		character.SetActive (true);
	
	}

	// Cash Button...
	public void _CashBundle01 () {
		MusicController.Instance.PlayButtonSound();
		// Plays the click and hands the purchase to the IAPManager singleton. The other bundle
		// buttons follow the same pattern.
		IAPManager.Instance.PurchaseCashBundle01();
	}

	public void _CashBundle02 () {
		MusicController.Instance.PlayButtonSound();
		IAPManager.Instance.PurchaseCashBundle02();
	}

	public void _CashBundle03 () {
		MusicController.Instance.PlayButtonSound();
		IAPManager.Instance.PurchaseCashBundle03();
	}

	// Gold Button...
	public void _GoldBundle01 () {
		MusicController.Instance.PlayButtonSound();
		IAPManager.Instance.PurchaseGoldBundle01();
	}

	public void _GoldBundle02 () {
		MusicController.Instance.PlayButtonSound();
		IAPManager.Instance.PurchaseGoldBundle02();
	}

	public void _GoldBundle03 () {
		MusicController.Instance.PlayButtonSound();
		IAPManager.Instance.PurchaseGoldBundle03();
	}

	// Unlock All Levels...
	public void _UnlockAllLevels () {
		MusicController.Instance.PlayButtonSound();
	}

	// Mega Pack...
	public void _MegaPack () {
		MusicController.Instance.PlayButtonSound();
	}
}
