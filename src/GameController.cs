/*
 * Runs one gameplay level. Start reads the saved vehicle and level from PlayerPrefs, activates
 * that level and spawns the vehicle; Update then checks every frame for failure, completion,
 * rewarded-video results and tutorial steps. Timed steps are chained through Invoke, so they
 * depend on Time.timeScale. Pause, Fail and Complete set it to 0, and each scene-leaving handler
 * sets it back to 1. Failbool, Enemycount and Tutorialreach are public values that Update reacts
 * to, and Destinationtrigger sets Tutorialreach through the static _instance. Completing a level
 * writes Score and Levelunlocked back to PlayerPrefs for the main menu.
 */
using UnityEngine; 
using UnityEngine.UI; 
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour { 

	public GameObject Controls;
	public GameObject[] Controlsitems;
	public GameObject[] Controlsanim;
	public GameObject[] Panels; 
	public GameObject[] Levels; 
	public GameObject[] Vehicles;
	public GameObject[] LevelStartPos;
	/// <summary>
	/// Respawn pose used after a rewarded video. Nothing in this class assigns it, so it holds
	/// whatever was set on the component.
	/// </summary>
	public Vector3 TankinstanciatePos; 
	public Quaternion TankinstanciateRot; 
	/// <summary>
	/// Indexed by Levelno: the level counts as complete once Enemycount reaches
	/// Totalenemies[Levelno].
	/// </summary>
	public int[] Totalenemies; 
	public int[] LevelsTime;
	public Text Timetext; 
	public Text Scoretext; 
	public Text EmemiesKilledtext; 
	public Text TotalScoretext; 
	public bool Failbool; 
	/// <summary>
	/// Counted down by scaled frame time in Update; nothing else in this class reads it.
	/// </summary>
	public float Gametime;

	public Text TutorialText;
	public Text VideoErrorText; 
	public int Enemycount; 
	public int Levelno;
	public int VehicleSelected;
	public GameObject RewardedBtn;

	/// <summary>
	/// Current tutorial step. Each Tutorialreach moves it on by one, and only the values 0 to 5
	/// show anything.
	/// </summary>
	int tutvalue;

	/// <summary>
	/// True from FreeLife until a failed result or Reinstanciate clears it. While it is true,
	/// Update polls rewardvdo and ignores Failbool.
	/// </summary>
	bool videocheck;
	bool completecheck;
	public bool Tutorialreach;

	/// <summary>
	/// Set in Start; Destinationtrigger reaches this level's controller through it.
	/// </summary>
	public static GameController _instance;

	void Start () { 
		Time.timeScale = 1f;
		Enemycount = 0; 
		_instance = this; 
		Failbool = false; 
		VehicleSelected = PlayerPrefs.GetInt("Vehicle",0); 
		Levelno = PlayerPrefs.GetInt("Selectedlevel"); 

		// The tutorial level starts with every control hidden; the tutorial steps reveal them one
		// at a time.
		if(Levelno == 0)
		{
			for (int i = 0; i <= Controlsitems.Length-1; i++) {
				Controlsitems [i].SetActive (false);
			}
		}

		Levels[Levelno].SetActive(true); 
		// LevelStartPos is indexed by level, like Levels, so each level has its own spawn marker.
		Instantiate (Vehicles[VehicleSelected], LevelStartPos[Levelno].transform.position,LevelStartPos[Levelno].transform.rotation); 
		// The HUD appears after 2 seconds of scaled time.
		Invoke ("mystart", 2f); 


	} 

	/// <summary>
	/// Runs 4 seconds after a rewarded respawn. Only then is videocheck cleared, so no Fail can be
	/// scheduled during that window.
	/// </summary>
	void Reinstanciate()
	{
		videocheck = false;
		Failbool = false; 
		Panels[0].SetActive(true); 
		Controls.SetActive(true); 
		Panels[3].SetActive(false); 
		Time.timeScale = 1f;
	}

	void Update ()
	{


		if (videocheck)
		{
			// A value of 1 is handled as a finished video (respawn and restore the HUD) and 2 as a
			// failed one (show an error and stop polling). Each branch resets the key to 0, so a
			// result is handled only once.
			if(PlayerPrefs.GetInt("rewardvdo") == 1)
			{

				// timeScale must return to 1 before the Invoke below, because Fail left it at 0
				// and Invoke timers do not advance at 0.
				Time.timeScale = 1f;
				Instantiate (Vehicles[VehicleSelected], TankinstanciatePos,TankinstanciateRot); 
				PlayerPrefs.SetInt("rewardvdo",0);
				Failbool = false; 
				Panels[0].SetActive(true); 
				Controls.SetActive(true); 
				Panels[3].SetActive(false); 
				print ("done " + Time.timeScale);
				VideoErrorText.gameObject.SetActive(false);
				Invoke("Reinstanciate",4f);

			} else if (PlayerPrefs.GetInt("rewardvdo") == 2) {
				videocheck = false;
				VideoErrorText.gameObject.SetActive (true);
				VideoErrorText.text = "Error : Video was Unable to complete Successfully.";
				PlayerPrefs.SetInt ("rewardvdo",0);
			}
		}		
		Gametime = Gametime - Time.deltaTime; 


		// Failbool is cleared right after scheduling, so Fail is invoked once per failure and not
		// on every frame.
		if (Failbool && videocheck == false) { 
			Invoke ("Fail", 1f); 			
			Failbool = false; 
		} 		

		// Stays true on every later frame, so completecheck lets Complete be invoked only once.
		if (Totalenemies [Levelno] <= Enemycount) { 
			Controls.SetActive (false); 
			if (!completecheck)
				Invoke ("Complete", 2f); 		
			completecheck = true;

		} 

		if(Levelno == 0)
		{
			// Tutorialreach is cleared first, so one trigger or timer advances exactly one step.
			// Example: reaching a destination at step 1 enables the turret control, and 10 seconds
			// later tuttritrue starts step 2; steps 3 and 4 then follow 5 seconds apart. Steps 0
			// and 5 schedule nothing, so the next step waits for another trigger.
			if (Tutorialreach) { 
				Tutorialreach = false;
				if (tutvalue == 0) { 
					TutorialText.text = "Turn your Tank using Joystick and move it to the destination mark.";	
					Controlsanim [1].SetActive (true);
					TutorialText.gameObject.SetActive (true);
					Invoke ("tutorialtextoff", 3);
				}
				else if (tutvalue == 1) { 
					Controlsitems [1].SetActive (true);
					Controlsitems [0].SetActive (false);
					TutorialText.text = "Turn your Tank's Turret by swiping on the screen right<-->left.";	
					Controlsanim [2].SetActive (true);
					TutorialText.gameObject.SetActive (true);
					Invoke ("tutorialtextoff", 3);

					Invoke("tuttritrue",10f);
				}
				else if (tutvalue == 2) { 
					TutorialText.text = "Turn your Tank's Turret up and down by swiping on the screen up and down.";	
					Controlsanim [3].SetActive (true);
					TutorialText.gameObject.SetActive (true);
					Invoke ("tutorialtextoff", 3);

					Invoke("tuttritrue",5f);
				}
				else if (tutvalue == 3) { 
					Controlsitems [2].SetActive (true);
					TutorialText.text = "Switch your weapon.";	
					Controlsanim [4].SetActive (true);
					TutorialText.gameObject.SetActive (true);
					Invoke ("tutorialtextoff", 3);

					Invoke("tuttritrue",5f);
				}
				else if (tutvalue == 4) { 
					Controlsitems [3].SetActive (true);
					TutorialText.text = "Switch your camera.";	
					Controlsanim [5].SetActive (true);
					TutorialText.gameObject.SetActive (true);
					Invoke ("tutorialtextoff", 3);

					Invoke("tuttritrue",5f);
				}
				else if (tutvalue == 5) { 
					Controlsitems [4].SetActive (true);
					TutorialText.text = "Destroy the Enemies Tank.";	
					Controlsanim [6].SetActive (true);
					TutorialText.gameObject.SetActive (true);
					Invoke ("tutorialtextoff", 3);

				}

				tutvalue = tutvalue + 1;

			}
		}
	} 

	void tuttritrue()
	{
		Tutorialreach = true;
	}

	/// <summary>
	/// Hides the tutorial text and every hint animation, whichever step turned them on.
	/// </summary>
	void tutorialtextoff()
	{
		TutorialText.gameObject.SetActive (false);

		for (int i = 0; i <= Controlsanim.Length-1; i++) {
			Controlsanim [i].SetActive (false);
		}


	}

	/// <summary>
	/// On level 0, Move1 follows 2 seconds later, which is 4 seconds after Start.
	/// </summary>
	void mystart ()
	{ 
		Panels[0].SetActive(true); 
		Controls.SetActive(true);
		if (Levelno == 0) {
			Invoke ("Move1", 2f); 				
		}
	} 


	void Move1()
	{
		Controlsitems [0].SetActive (true);

		TutorialText.text = "Move your Tank to the destination mark using Joystick .";	
		Controlsanim [0].SetActive (true);

		TutorialText.gameObject.SetActive (true);
		Invoke ("tutorialtextoff", 1.5f);
	}

	/// <summary>
	/// timeScale 0 also halts pending Invoke timers until Resume sets it back to 1.
	/// </summary>
	public void Pause ()
	{ 
		Time.timeScale = 0f; 
		Controls.SetActive(false); 
		Panels[1].SetActive(true); 
		Panels[0].SetActive(false);
	} 

	public void Resume ()
	{ 
		Time.timeScale = 1f; 
		Panels[0].SetActive(true); 
		Controls.SetActive(true); 
		Panels[1].SetActive(false); 
	} 

	/// <summary>
	/// timeScale is reset because it is global and carries into the loaded scene. Scene 1 is also
	/// the scene Mainmenu loads to start a level.
	/// </summary>
	public void Restart () 
	{ 
		for (int i = 0; i <= Levels.Length - 1; i++) { 
			Destroy (Levels [i]); 
		} 
		Time.timeScale = 1f; 
		Application.LoadLevel(1);
	} 

	public void MainMenu ()
	{ 
		Time.timeScale = 1f; 
		for (int i = 0; i <= Levels.Length - 1; i++) { 
			Destroy (Levels [i]); 
		} 
		Application.LoadLevel(0);
	} 

	public void Next ()
	{ 
		for (int i = 0; i <= Levels.Length - 1; i++) { 
			Destroy (Levels [i]); 
		} 
		Time.timeScale = 1f; 
		// Advances only while a later level exists. For example, with 5 Levels a Selectedlevel of
		// 4 stays 4, and the last level reloads.
		if (PlayerPrefs.GetInt ("Selectedlevel", 0) < Levels.Length - 1) { 
			PlayerPrefs.SetInt ("Selectedlevel", PlayerPrefs.GetInt ("Selectedlevel", 0) + 1); 
		} 

		Application.LoadLevel(1);

	} 
	public void FreeLife()
	{

		// The result arrives through the rewardvdo key, which Update polls while videocheck is
		// true.
		AdsTest.ShowUnityRewardedvideo ();
		videocheck = true;
	}



	public void Complete ()
	{ 
		Time.timeScale = 0f; 
		Panels[0].SetActive(false); 

		// The reward grows with the level: level 0 gives 250 and level 3 gives 1000.
		int x = (Levelno+1)*250;



		PlayerPrefs.SetInt("Score", PlayerPrefs.GetInt("Score") + x); 
		Scoretext.text = "" + x; 

		EmemiesKilledtext.text = Enemycount.ToString ();

		TotalScoretext.text = "" + PlayerPrefs.GetInt("Score",0);
		Panels[2].SetActive(true); 
		// The next level is unlocked only when the level just finished is the highest unlocked
		// one. Replaying an earlier level adds score but unlocks nothing.
		if (PlayerPrefs.GetInt("Selectedlevel", 0) == PlayerPrefs.GetInt("Levelunlocked")) { 
			PlayerPrefs.SetInt("Levelunlocked", PlayerPrefs.GetInt("Levelunlocked") + 1); 
		} 
		AdsTest._ShowAdmobIntertitial();
	}



	/// <summary>
	/// Scheduled by Update 1 second after Failbool is set. It shows the fail panel with the
	/// rewarded button, whose FreeLife path can respawn the vehicle.
	/// </summary>
	public void Fail ()
	{ 
		Failbool = false;
		RewardedBtn.SetActive (true);
		Panels[0].SetActive(false); 
		Controls.SetActive(false); 
		Time.timeScale = 0f; 
		Panels[3].SetActive(true); 

		AdsTest._ShowAdmobIntertitial();

	}
}
