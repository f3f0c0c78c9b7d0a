/*
 * Drives the game scene with Program's loader and command words, then checks what it shows, stores
 * in PlayerPrefs and prints. Each test stores Selectedlevel before loading scene 1, so the scene's
 * scripts see it in the start frame that Program.Load runs. Waits are game seconds rounded to
 * 0.02-second frames. A pair such as 1.9 and 2.1 brackets the moment a panel or hint should
 * appear.
 */
using UnityEngine;
using Xunit;

public class GameTests : Scene {

	static void Play (int level)
	{
		PlayerPrefs.SetInt ("Selectedlevel", level);
		Program.Load (1);
	}

	[Fact]
	public void LevelStartsWithTheSelectedVehicleAtItsStartThenShowsTheControls ()
	{
		PlayerPrefs.SetInt ("Vehicle", 2);
		Play (3);
		Assert.True (Shown ("Level3"));
		// Vehicle 2 is cloned at level 3's start marker, x = 20 * 3 = 60.
		Assert.Equal (60, GameObject.Find ("Tank2(Clone)").transform.position.x);
		Assert.False (Shown ("Controls"));
		Do ("wait 2.1");
		Assert.True (Shown ("GamePanel"));
		Assert.True (Shown ("Controlsitem0"));
		// Level 0, the tutorial level, keeps the controls hidden after the same wait.
		Play (0);
		Do ("wait 2.1");
		Assert.False (Shown ("Controlsitem0"));
	}

	[Fact]
	public void TutorialHintsFollowTheMarkersAndTimers ()
	{
		Play (0);
		Do ("wait 4.1");
		Assert.StartsWith ("Move your Tank", Text ("Tutorial"));
		Do ("enter Destination1");
		Assert.False (Shown ("Destination1"));
		Assert.True (Shown ("Controlsanim1"));
		Assert.StartsWith ("Turn your Tank using Joystick", Text ("Tutorial"));
		Do ("wait 3");
		Assert.False (Shown ("Tutorial"));
		Do ("enter Destination2");
		Assert.True (Shown ("Controlsitem1"));
		Do ("wait 25.2");
		Assert.Equal ("Destroy the Enemies Tank.", Text ("Tutorial"));
		Assert.True (Shown ("Controlsitem4"));
	}

	[Fact]
	public void MarkerIgnoresAnObjectNotTaggedPlayer ()
	{
		Play (0);
		// Destination2 is tagged Tutorialtri, not Player, so the marker stays and no hint follows.
		Do ("wait 4.1", "enter Destination1 Destination2", "wait 3");
		Assert.True (Shown ("Destination1"));
		Assert.False (Shown ("Tutorial"));
	}

	[Fact]
	public void PauseStopsTimeAndTimersUntilResume ()
	{
		Play (0);
		// Five seconds pass while paused, yet after Resume the controls still need another 4.1
		// seconds.
		Do ("click Pause", "wait 5");
		Assert.True (Shown ("PausePanel"));
		Assert.False (Shown ("GamePanel"));
		Do ("click Resume");
		Assert.False (Shown ("PausePanel"));
		Assert.False (Shown ("Controlsitem0"));
		Do ("wait 4.1");
		Assert.True (Shown ("Controlsitem0"));
	}

	[Fact]
	public void CompletingTheNewestLevelRewardsAndUnlocksTheNext ()
	{
		PlayerPrefs.SetInt ("Levelunlocked", 1);
		Play (1);
		// Level 1 lists 4 enemies (1 + 3). The complete panel must appear between 1.9 and 2.1
		// seconds.
		Do ("set GameController.Enemycount 4", "wait 1.9");
		Assert.False (Shown ("CompletePanel"));
		Do ("wait 0.2");
		Assert.Equal ("500", Text ("Reward"));
		Assert.Equal ("4", Text ("Killed"));
		Assert.Equal ("500", Text ("TotalScore"));
		// Finishing level 1 while Levelunlocked is 1 raises it to 2. Replaying level 0 below
		// leaves it alone.
		Assert.Equal (2, PlayerPrefs.GetInt ("Levelunlocked"));
		Assert.Contains ("Interstitial", Printed ());
		Do ("wait 1", "click Next");
		Assert.Equal (500, PlayerPrefs.GetInt ("Score"));
	}

	[Fact]
	public void ReplayingAnOlderLevelUnlocksNothing ()
	{
		PlayerPrefs.SetInt ("Levelunlocked", 2);
		Play (0);
		Do ("set GameController.Enemycount 3", "wait 2.1");
		Assert.Equal ("250", Text ("Reward"));
		Assert.Equal (2, PlayerPrefs.GetInt ("Levelunlocked"));
	}

	[Fact]
	public void FailingShowsTheFailPanelAndAFreeLifeResumesAtTheSavedPlace ()
	{
		Play (0);
		// "true" becomes a bool through Convert.ChangeType in the set command.
		Do ("set GameController.Failbool true", "wait 1.1");
		Assert.True (Shown ("RewardedBtn"));
		Assert.Equal (0, Time.timeScale);
		Assert.Contains ("Interstitial", Printed ());
		Do ("click FreeLife", "video Finished");
		Assert.True (Shown ("GamePanel"));
		Assert.False (Shown ("FailPanel"));
		// The free life places a new tank at TankinstanciatePos, x 40.
		Assert.Contains (Engine.Objects (), o => o.name == "Tank0(Clone)" && o.transform.position.x == 40);
		Do ("wait 4.1", "set GameController.Failbool true", "wait 1.1");
		Assert.True (Shown ("FailPanel"));
	}

	[Fact]
	public void AFailedOrSkippedVideoGivesNoLife ()
	{
		Play (0);
		Do ("set GameController.Failbool true", "wait 1.1", "click FreeLife", "video Skipped");
		Assert.Equal ("Error : Video was Unable to complete Successfully.", Text ("VideoError"));
		// A skipped video leaves exactly one tank clone.
		Assert.Single (Engine.Objects (), o => o.name == "Tank0(Clone)");
	}

	[Fact]
	public void NextRestartAndMainMenuLoadTheirScenesAndNextStopsAtTheLastLevel ()
	{
		// Next from 13 loads 14, and Restart keeps 14. Next on the last level leaves Selectedlevel
		// at 14.
		Play (13);
		Do ("click Next", "wait 2.1", "click Restart", "wait 0.1");
		Assert.True (Shown ("Level14"));
		Assert.False (Shown ("Controls"));
		Do ("click Next", "wait 0.1");
		Assert.Equal (14, PlayerPrefs.GetInt ("Selectedlevel"));
		Do ("click MainMenu", "wait 0.1");
		Assert.True (Shown ("Mainmenu"));
	}
}
