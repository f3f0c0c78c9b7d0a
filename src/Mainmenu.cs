/*
 * Drives the main menu: a chain of panels from title to vehicle selection to level selection, plus
 * settings and an exit prompt, each switched by public button handlers. Progress lives in
 * PlayerPrefs shared with gameplay. Score is spent on vehicles and topped up by rewarded videos;
 * Vehicle and Selectedlevel are written here and read when scene 1 loads; Levelunlocked decides
 * which level buttons are enabled. Vehicleindex and Levelindex track the vehicle and level page on
 * show, and the Next and Previous handlers wrap them around their arrays. Most handlers play the
 * click sound only while the Sound setting is 1.
 */
using UnityEngine; 
using UnityEngine.UI; 

public class Mainmenu : MonoBehaviour { 

	public GameObject[] Cams; 
	public GameObject Playbtn; 
	public GameObject Playbtnpos; 
	public GameObject Titlepos; 
	public GameObject Title;
	public GameObject Cashbtn;
	public GameObject[] Panels;
	public GameObject[] Vehicle; 
	public int[] vehicleprice;
	public GameObject[] Levels; 
	public GameObject[] levelobj;

	public GameObject Soundbtn;
	public GameObject Musicobj;

	public AudioSource Soundobj;

	public GameObject[] Buybtn;

	public Sprite[] onoff;
	public Text ScoreText; 
	public Text vehiclepricetxt;

	int Vehicleindex; 
	int Levelindex;

	public GameObject Errortext;

	public string AccountName;
	public string PackageName;

	void Start ()
	{ 
		// A stored 0 is raised to 1. When the key is absent, GetInt returns the default 1 and
		// nothing is written.
		if (PlayerPrefs.GetInt ("Levelunlocked", 1) == 0) {
			PlayerPrefs.SetInt ("Levelunlocked", 1);
			print ("csdjncsdu " + PlayerPrefs.GetInt ("Levelunlocked", 1));
		}
		Time.timeScale = 1f; 
		ScoreText.text = ""+PlayerPrefs.GetInt("Score",0); 
		// Vehicleindex is still 0 at this point, so this marks vehicle 0 as owned.
		PlayerPrefs.SetInt ("Vehicleunlocked" + Vehicleindex,1); 
		// The menu opens on the page holding the last selected level: levels 0–4 give page 0, 5–9
		// page 1 and 10–14 page 2. Higher values leave Levelindex at 0.
		if (PlayerPrefs.GetInt ("Selectedlevel", 0) <= 4) {
			Levelindex = 0;
		} else if (PlayerPrefs.GetInt ("Selectedlevel", 0) <= 9) {
			Levelindex = 1;
		} else if (PlayerPrefs.GetInt ("Selectedlevel", 0) <= 14) {
			Levelindex = 2;
		}

		// Button i1 is enabled, with its first child hidden, when i1 is at most Levelunlocked;
		// index 1 always takes this branch. For example, with Levelunlocked 3, buttons 0 to 3 are
		// enabled, and buttons 4 and up are disabled with the child shown.
		for (int i1=0; i1 <= levelobj.Length-1; i1++) {
			if (PlayerPrefs.GetInt ("Levelunlocked", 0) >= i1 || i1==1) {				
				levelobj [i1].GetComponent<Button> ().enabled = true;
				levelobj [i1].transform.GetChild (0).gameObject.SetActive (false);
			}
			else if (PlayerPrefs.GetInt ("Levelunlocked", 0) < i1 || i1!=1) {				
				levelobj [i1].GetComponent<Button> ().enabled = false;
				levelobj [i1].transform.GetChild (0).gameObject.SetActive (true);
			}
		}

		// Slides the title and play button to their marker positions, then pulses the play and
		// cash buttons endlessly with a ping-pong scale.
		iTween.MoveTo (Title, iTween.Hash ("x", Titlepos.transform.position.x, "y", Titlepos.transform.position.y, "easeType", "spring", "time", 1.5, "Delay", 0.25)); 
		iTween.MoveTo (Playbtn, iTween.Hash ("x", Playbtnpos.transform.position.x, "y", Playbtnpos.transform.position.y, "easeType", "spring", "time", 1.5, "Delay", 0.25)); 
		iTween.ScaleAdd (Playbtn, iTween.Hash ("x", 0.1, "y", 0.1, "z", 0.1, "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.pingPong, "time", 0.8, "Delay", 0));
		iTween.ScaleAdd (Cashbtn, iTween.Hash ("x", 0.1, "y", 0.1, "z", 0.1, "easeType", iTween.EaseType.easeInQuad, "loopType", iTween.LoopType.pingPong, "time", 0.8, "Delay", 0));
		Vehicleindex = PlayerPrefs.GetInt ("Vehicle", 0);
		print (Vehicleindex);

		// The AudioListener on the object named Camera is toggled, so with sound off nothing is
		// heard through it.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundbtn.GetComponent<Image> ().sprite = onoff [0];
			GameObject.Find ("Camera").GetComponent<AudioListener> ().enabled = true;
		} else if (PlayerPrefs.GetInt ("Sound", 1) == 0) {
			Soundbtn.GetComponent<Image> ().sprite = onoff [1];
			GameObject.Find ("Camera").GetComponent<AudioListener> ().enabled = false;
		}
	} 

	void Awake ()
	{
	} 

	void Update ()
	{ 
		// A finished rewarded video pays 300 score. A failed one only clears the key, so the
		// result is not handled again.
		if (PlayerPrefs.GetInt ("rewardvdo") == 1) {
			PlayerPrefs.SetInt ("rewardvdo", 0);
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score", 0) + 300);
			ScoreText.text = "" + PlayerPrefs.GetInt ("Score", 0);
		} else if (PlayerPrefs.GetInt ("rewardvdo") == 2) {
			PlayerPrefs.SetInt ("rewardvdo", 0);
		}
		// Escape opens the exit prompt in Panels[4], or closes it if it is already showing.
		if (Input.GetKeyDown (KeyCode.Escape)) { 
			if (Panels [4].activeInHierarchy == false) { 
				Exitconfirmation (); 
			} 
			else { 
				noexit (); 
			}
		} 
	} 

	public void play () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		// Shows the stored vehicle and opens the vehicle panel; status then picks the owned or buy
		// buttons for it.
		Vehicle [Vehicleindex].SetActive (true); 
		Panels [0].SetActive (false); 
		Panels [1].SetActive (true); 
		status ();
	} 

	public void vehicleselect () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		} 
		// GameController reads this value and spawns Vehicles[Vehicle] when a level starts. The
		// level page shown is the one Start chose.
		PlayerPrefs.SetInt ("Vehicle", Vehicleindex); 
		Panels [1].SetActive (false); 
		Panels [2].SetActive (true); 
		Levels [Levelindex].SetActive (true); 		
		AdsTest._ShowAdmobIntertitial();

	} 

	public void NextVehicle () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Vehicle [Vehicleindex].SetActive (false); 
		// Wraps around: with 4 vehicles, index 3 goes to 0.
		if (Vehicleindex < Vehicle.Length - 1) { 
			Vehicleindex = Vehicleindex + 1; 
		} 
		else if (Vehicleindex == Vehicle.Length - 1) { 
			Vehicleindex = 0; 
		} 
		Vehicle [Vehicleindex].SetActive (true); 
		status (); 
	} 

	public void PreviousVehicle () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Vehicle [Vehicleindex].SetActive (false); 
		// Wraps the other way: index 0 goes to the last vehicle.
		if (Vehicleindex > 0) { 

			Vehicleindex = Vehicleindex - 1; 
		} 
		else if (Vehicleindex == 0) { 
			Vehicleindex = Vehicle.Length - 1; 
		} 
		Vehicle [Vehicleindex].SetActive (true); 
		status (); 
	} 

	public void buyvhicle () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		// Example: a Score of 1000 and a price of 700 leave 300 and set "Vehicleunlocked" plus the
		// index to 1. If the score is short, Errortext shows for 2 seconds.
		if (PlayerPrefs.GetInt ("Score", 0) >= vehicleprice [Vehicleindex]) {
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score")-vehicleprice[Vehicleindex]);
			PlayerPrefs.SetInt ("Vehicleunlocked" + Vehicleindex, 1);
			status ();
		} 
		else {
			Errortext.SetActive (true);
			Invoke ("errordelay", 2f);
		}
		ScoreText.text = "" + PlayerPrefs.GetInt ("Score", 0); 

	} 
	/// <summary>
	/// Called 2 seconds after a failed purchase; charactererrorclose does the same from a button.
	/// </summary>
	void errordelay()
	{
		Errortext.SetActive (false);
	}
	public void charactererrorclose()
	{
		Errortext.SetActive (false);
	}


	/// <summary>
	/// Buybtn[0] is shown for an owned vehicle; Buybtn[1] and the price are shown for one not yet
	/// bought.
	/// </summary>
	void status ()
	{ 
		if (PlayerPrefs.GetInt ("Vehicleunlocked" + Vehicleindex, 0) == 1) { 
			Buybtn [0].SetActive (true); 
			Buybtn [1].SetActive (false); 
		} 
		else { 
			Buybtn [0].SetActive (false); 
			Buybtn [1].SetActive (true); 
			vehiclepricetxt.text = "" + vehicleprice [Vehicleindex] + ""; 
		}
	}


	public void backvehicle () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Panels [0].SetActive (true); 
		Panels [1].SetActive (false); 
		Cams [1].SetActive (false); 
		Cams [0].SetActive (true); 
	} 

	public void Levelbtn (int val) 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		} 
		// Stored before scene 1 loads, where GameController reads Selectedlevel in Start to choose
		// the level.
		PlayerPrefs.SetInt ("Selectedlevel", val); 
		Panels [2].SetActive (false); 
		Panels [3].SetActive (true); 
		Application.LoadLevel (1); 
	} 

	/// <summary>
	/// Loads scene 1 with whatever Selectedlevel is already stored.
	/// </summary>
	public void Selectlevel () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		} 
		Panels [2].SetActive (false); 
		Panels [3].SetActive (true); 
		Application.LoadLevel (1); 

	} 

	public void NextLevel () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		// Levelindex selects which entry of Levels is shown, and both ends wrap, as with vehicles.
		if (Levelindex < Levels.Length - 1) { 
			Levels [Levelindex].SetActive (false); 
			Levelindex = Levelindex + 1; 
			Levels [Levelindex].SetActive (true); 
		} 
		else if (Levelindex == Levels.Length - 1) { 
			Levels [Levelindex].SetActive (false); 
			Levelindex = 0; 
			Levels [Levelindex].SetActive (true); 
		} 
	} 

	public void PreviousLevel () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		if (Levelindex > 0) { 
			Levels [Levelindex].SetActive (false); 
			Levelindex = Levelindex - 1; 
			Levels [Levelindex].SetActive (true); 
		} 
		else if (Levelindex == 0) { 
			Levels [Levelindex].SetActive (false); 
			Levelindex = Levels.Length - 1; 
			Levels [Levelindex].SetActive (true); 
		} 
	} 

	public void backlevel () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Panels [1].SetActive (true); 
		Panels [2].SetActive (false); 
	} 

	/// <summary>
	/// Settings open over the current panel, because no other panel is hidden here.
	/// </summary>
	public void Setting () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Panels [5].SetActive (true); 

	} 

	public void backSetting () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Panels [5].SetActive (false); 
	} 

	public void controlsaccel () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		// Only stores the choice (1 here, 0 in controlssteer); the settings panel closes 1 second
		// later.
		PlayerPrefs.SetInt ("Controls", 1); 
		Invoke ("backSetting", 1f); 
	} 

	public void controlssteer () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		} 
		PlayerPrefs.SetInt ("Controls", 0); 
		Invoke ("backSetting", 1f); 
	} 

	public void More () 
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		// Opens the store's developer page built from AccountName.
		Application.OpenURL ("https://play.google.com/store/apps/developer?id="+AccountName); 
	} 

	public void Rateus () 
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Application.OpenURL ("https://play.google.com/store/apps/details?id="+PackageName); 
	} 

	public void Watchvideo()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		// The reward is paid in Update once the rewardvdo key becomes 1.
		AdsTest.ShowUnityRewardedvideo ();
	}

	public void Leaderboard()
	{
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
	}
	public void Sound()
	{
		// The click plays before the toggle, so it is heard when sound is being turned off but not
		// when it is turned back on. Sound and Music always change together.
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			PlayerPrefs.SetInt ("Sound", 0);
			PlayerPrefs.SetInt ("Music", 0);
			Musicobj.SetActive (false);
			Soundbtn.GetComponent<Image> ().sprite = onoff [1];
			GameObject.Find ("Camera").GetComponent<AudioListener> ().enabled = false;
		} else if (PlayerPrefs.GetInt ("Sound", 1) == 0) {
			PlayerPrefs.SetInt ("Sound", 1);
			PlayerPrefs.SetInt ("Music", 1);
			Musicobj.SetActive (true);
			Soundbtn.GetComponent<Image> ().sprite = onoff [0];
			GameObject.Find ("Camera").GetComponent<AudioListener> ().enabled = true;


		}
		Invoke ("backSetting", 1f); 
	} 

	public void Exitconfirmation () 
	{ 

		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}

		Panels [4].SetActive (true); 

	} 

	public void yesexit () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Application.Quit(); 

	} 

	public void noexit () 
	{ 
		if (PlayerPrefs.GetInt ("Sound", 1) == 1) {
			Soundobj.Play ();
		}
		Panels [4].SetActive (false); 

	} 
}
