/*
 * Checks the menu scene through Program's command words: panels shown or hidden, prices, locks,
 * stored PlayerPrefs values, timed messages and printed ads and links. A test that depends on
 * stored values writes them first and calls Program.Load(0) again, so the menu reads them in its
 * start frame. Waits count 0.02-second frames, so pairs such as 1.9 and 2.1 bracket a timed
 * change.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene {

	/// <summary>
	/// xUnit creates a new instance for each test, so each test begins with a freshly loaded menu.
	/// </summary>
	public MenuTests () { Program.Load (0); }

	[Fact]
	public void MenuOpensWithScoreLocksSoundAndTweens ()
	{
		Assert.Equal ("0", Text ("Score"));
		Assert.True (GameObject.Find ("Camera").GetComponent<AudioListener> ().enabled);
		Do ("wait 1.8");
		// The last argument is a precision in decimal places: the Title must be at y 3 to one
		// decimal. Cashbtn's x scale must differ from 1 at two decimals, so its tween is still
		// running.
		Assert.Equal (3, GameObject.Find ("Title").transform.position.y, 1);
		Assert.NotEqual (1, GameObject.Find ("Cashbtn").transform.localScale.x, 2);
		Do ("click Setting", "click play", "click vehicleselect");
		Assert.Equal ("SoundOn", GameObject.Find ("Soundbtn").GetComponent<Image> ().sprite.name);
		Assert.False (Shown ("Lock1"));
		// With the default unlock, Lock1 is hidden and the Level2 button is disabled.
		Assert.False (GameObject.Find ("Level2").GetComponent<Button> ().enabled);
	}

	[Fact]
	public void StoredZeroUnlockIsRaisedAndHigherUnlocksOpenTheirButtons ()
	{
		PlayerPrefs.SetInt ("Levelunlocked", 0);
		Program.Load (0);
		// A stored 0 is raised to 1 when the menu starts.
		Assert.Equal (1, PlayerPrefs.GetInt ("Levelunlocked"));
		PlayerPrefs.SetInt ("Levelunlocked", 3);
		Program.Load (0);
		Do ("click play", "click vehicleselect");
		// With Levelunlocked at 3, Lock3 is hidden and Lock4 stays.
		Assert.False (Shown ("Lock3"));
		Assert.True (Shown ("Lock4"));
	}

	[Fact]
	public void LevelPageIsPickedFromSelectedLevel ()
	{
		// Level 7 opens LevelPage1, because 7 / 5 = 1 with five buttons to a page.
		PlayerPrefs.SetInt ("Selectedlevel", 7);
		Program.Load (0);
		Do ("click play", "click vehicleselect");
		Assert.True (Shown ("LevelPage1"));
	}

	[Fact]
	public void VehiclesAreBrowsedRoundBothEndsWithTheirStatus ()
	{
		Do ("click play");
		Assert.True (Shown ("Selectbtn"));
		// Going back from vehicle 0 wraps to vehicle 2, priced 1500. Two steps forward give 0 and
		// then 1.
		Do ("click PreviousVehicle");
		Assert.Equal ("1500", Text ("Price"));
		Assert.False (Shown ("Vehicle0"));
		Do ("click NextVehicle", "click NextVehicle");
		Assert.True (Shown ("Vehicle1"));
		// Vehicle 1 is not owned, so the select button is hidden.
		Assert.False (Shown ("Selectbtn"));
	}

	[Fact]
	public void BuyingTakesThePriceOrShowsTheErrorForTwoSeconds ()
	{
		// Vehicle 1 costs 500 with a score of 0, so the error appears. It goes away between 1.9
		// and 2.1 seconds.
		Do ("click play", "click NextVehicle", "click buyvhicle", "wait 1.9");
		Assert.True (Shown ("Errortext"));
		Do ("wait 0.2");
		Assert.False (Shown ("Errortext"));
		Do ("click buyvhicle", "click charactererrorclose");
		Assert.False (Shown ("Errortext"));
		// With 600 the purchase succeeds, and 600 - 500 leaves the 100 checked below.
		PlayerPrefs.SetInt ("Score", 600);
		Do ("click buyvhicle", "click vehicleselect", "click backlevel");
		Assert.True (Shown ("Selectbtn"));
		Do ("click backvehicle");
		Assert.Equal ("100", Text ("Score"));
	}

	[Fact]
	public void SelectingAVehicleSavesItAndOpensTheLevelPageWithAnAd ()
	{
		Do ("click play", "click NextVehicle", "click vehicleselect");
		Assert.Equal (1, PlayerPrefs.GetInt ("Vehicle"));
		Assert.True (Shown ("LevelPage0"));
		Assert.False (Shown ("VehiclePanel"));
		Assert.Contains ("Interstitial", Printed ());
	}

	[Fact]
	public void LevelPagesWrapRoundBothEnds ()
	{
		Do ("click play", "click vehicleselect", "click PreviousLevel");
		Assert.True (Shown ("LevelPage2"));
		Do ("click NextLevel");
		Assert.True (Shown ("LevelPage0"));
		Assert.False (Shown ("LevelPage2"));
	}

	[Fact]
	public void LevelButtonStoresTheLevelAndLoadsTheGame ()
	{
		GameObject loading = GameObject.Find ("Mainmenu").GetComponent<Mainmenu> ().Panels [3];
		// The extra word is passed as the int argument 1 to Levelbtn.
		Do ("click play", "click vehicleselect", "click Levelbtn 1", "wait 0.1");
		Assert.Equal (1, PlayerPrefs.GetInt ("Selectedlevel"));
		Assert.True (loading.activeSelf);
		Assert.True (Shown ("GameController"));
		Program.Load (0);
		Do ("click Selectlevel", "wait 0.1");
		Assert.True (Shown ("GameController"));
	}

	[Fact]
	public void BackButtonsGoBackOnePanel ()
	{
		Do ("click play", "click vehicleselect", "click backlevel");
		Assert.True (Shown ("VehiclePanel"));
		Assert.False (Shown ("LevelPanel"));
		Do ("click backvehicle");
		Assert.True (Shown ("MainPanel"));
		Assert.False (Shown ("VehiclePanel"));
	}

	[Fact]
	public void ControlsAreStoredAndSettingsCloseASecondLater ()
	{
		Do ("click Setting", "click controlsaccel");
		Assert.Equal (1, PlayerPrefs.GetInt ("Controls"));
		Assert.True (Shown ("SettingPanel"));
		Do ("wait 1", "click Setting", "click controlssteer");
		// The default of 5 shows that a 0 was really stored, not missing.
		Assert.Equal (0, PlayerPrefs.GetInt ("Controls", 5));
		Do ("click backSetting");
		Assert.False (Shown ("SettingPanel"));
	}

	[Fact]
	public void SoundTurnsSoundAndMusicOffAndOnTogetherAndSilencesTheClick ()
	{
		Do ("click Setting", "click Sound");
		Assert.Equal (0, PlayerPrefs.GetInt ("Music", 1));
		Assert.False (Shown ("Music"));
		Assert.False (GameObject.Find ("Camera").GetComponent<AudioListener> ().enabled);
		Assert.Equal ("SoundOff", GameObject.Find ("Soundbtn").GetComponent<Image> ().sprite.name);
		Do ("wait 1");
		Assert.False (Shown ("SettingPanel"));
		// Clears the output gathered so far, so only the next commands' prints are checked.
		Printed ();
		Do ("click Leaderboard", "click Setting", "click Sound");
		Assert.DoesNotContain ("played", Printed ());
		Assert.True (Shown ("Music"));
		Do ("click Leaderboard");
		// With sound back on, the click sound plays again.
		Assert.Contains ("Click played", Printed ());
	}

	[Fact]
	public void OnlyAFinishedVideoAddsThreeHundred ()
	{
		// Skipped and failed videos add nothing. Only Finished adds 300.
		Do ("click Watchvideo", "video Skipped", "click Watchvideo", "video Failed");
		Assert.Equal ("0", Text ("Score"));
		Do ("click Watchvideo", "video Finished");
		Assert.Equal ("300", Text ("Score"));
	}

	[Fact]
	public void StorePagesOpen ()
	{
		Do ("click More", "click Rateus");
		// Both store links are built from the AccountName and PackageName set in
		// Program.MenuScene.
		Assert.Contains ("Open https://play.google.com/store/apps/developer?id=TankStudio", Printed ());
		Do ("click Rateus");
		Assert.Contains ("Open https://play.google.com/store/apps/details?id=com.tankstudio.tankbattle", Printed ());
	}

	[Fact]
	public void EscapeTogglesTheExitPromptAndYesQuits ()
	{
		// Each Escape toggles the exit prompt. Choosing no closes it, and yes quits, which clears
		// Engine.running.
		Do ("key Escape");
		Assert.True (Shown ("ExitPanel"));
		Do ("key Escape");
		Assert.False (Shown ("ExitPanel"));
		Do ("key Escape", "click noexit", "click yesexit");
		Assert.False (Shown ("ExitPanel"));
		Assert.False (Engine.running);
	}
}
