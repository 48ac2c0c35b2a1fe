/*
 * Runs the main menu. On start it enables level buttons and restores the music setting from
 * PlayerPrefs. Each frame it eases the camera toward the selected car and shows Play or a lock
 * message based on saved progress. MenuUI handles button presses by string name to switch panels,
 * cycle cars, toggle sound or quit. The static Level keeps its value through the scene load
 * started in LevelToSelect, and Obstacles reads it there.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;

public class MenuUserInterface : MonoBehaviour {

	/// <summary>
	/// Chosen level number, set by LevelToSelect; static so it survives loading GamePlay, where
	/// Obstacles uses it to save progress.
	/// </summary>
	static public int Level;
	public List<Button> LevelsToiteract;
	public GameObject MenuPanel;
	public GameObject ShowRoom;
	public GameObject ShowroomPanel;
	public GameObject LevelsPanel;
	public GameObject ExitPanel;
	public GameObject Play;
	public GameObject Lock;
	public Text LevelNeededTounlock;
	public Animator mainMenu;
	public GameObject cam;
	public GameObject car1, car2, car3, car4, car5,car6;
	public GameObject MusicOn, MusicOff;
	bool IsmusicOn;
    /// <summary>
    /// Ranges 1 to 6; Update maps each value to a car transform and its unlock requirement.
    /// </summary>
    static public int CarSelected;
    public GameObject Loading;

    void Start () {
		Level = 1;
		CarSelected = 1;
		Time.timeScale = 1;
		// The saved "levels" value enables buttons 0 through that value inclusive, so with nothing
		// saved (0) only the first opens and with 4 saved five do; the Count check stops a large
		// value indexing past the list.
		for (int i = 0; i <= PlayerPrefs.GetInt ("levels") && i < LevelsToiteract.Count; i++) {
			LevelsToiteract [i].interactable = true;
		}

		// Stored 0 means music on, so when nothing is saved GetInt returns 0 and sound starts on;
		// pausing AudioListener mutes all audio.
		if (PlayerPrefs.GetInt ("music") == 0 ) {
			IsmusicOn = true;
		} else {
			IsmusicOn = false;
		}
			
		if (IsmusicOn) {
			MusicOff.SetActive (false);
			MusicOn.SetActive (true);
			AudioListener.pause = false;
		} else {
			MusicOff.SetActive (true);
			MusicOn.SetActive (false);
			AudioListener.pause = true;
		}
	}

	void Update () {
		// Each frame the camera closes a fraction of the gap to the car's pose, easing out: at 60
		// fps deltaTime times 2 is about 0.033, so roughly 3% per frame; car 1 uses half that
		// rate.
		if (CarSelected == 1) {
			cam.transform.position = Vector3.Lerp (cam.transform.position, car1.transform.position, Time.deltaTime * 1f);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation, car1.transform.rotation, Time.deltaTime * 1f);
			Play.SetActive (true);
			Lock.SetActive (false);
		} else if (CarSelected == 2) {
			cam.transform.position = Vector3.Lerp (cam.transform.position, car2.transform.position, Time.deltaTime * 2f);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation, car2.transform.rotation, Time.deltaTime * 2f);
			// Car 2 needs saved progress of at least 3; cars 3 to 6 follow at 6, 9, 12 and 15,
			// writing the requirement into the lock text when it is not met.
			if (PlayerPrefs.GetInt("levels")>=3) {
				Play.SetActive (true);
				Lock.SetActive (false);
			}
			else{
				LevelNeededTounlock.text = "Complete Level 3";
				Play.SetActive (false);
				Lock.SetActive (true);
			}
		} else if (CarSelected == 3) {
			cam.transform.position = Vector3.Lerp (cam.transform.position, car3.transform.position, Time.deltaTime * 2f);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation, car3.transform.rotation, Time.deltaTime * 2f);
			if (PlayerPrefs.GetInt("levels")>=6) {
				Play.SetActive (true);
				Lock.SetActive (false);
			}
			else{
				LevelNeededTounlock.text = "Complete Level 6";
				Play.SetActive (false);
				Lock.SetActive (true);
			}
		} else if (CarSelected == 4) {
			cam.transform.position = Vector3.Lerp (cam.transform.position, car4.transform.position, Time.deltaTime * 2f);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation, car4.transform.rotation, Time.deltaTime * 2f);
			if (PlayerPrefs.GetInt("levels")>=9) {
				Play.SetActive (true);
				Lock.SetActive (false);
			}
			else{
				LevelNeededTounlock.text = "Complete Level 9";
				Play.SetActive (false);
				Lock.SetActive (true);
			}
		} else if (CarSelected == 5) {
			cam.transform.position = Vector3.Lerp (cam.transform.position, car5.transform.position, Time.deltaTime * 2f);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation, car5.transform.rotation, Time.deltaTime * 2f);
			if (PlayerPrefs.GetInt("levels")>=12) {
				Play.SetActive (true);
				Lock.SetActive (false);
			}
			else{
				LevelNeededTounlock.text = "Complete Level 12";
				Play.SetActive (false);
				Lock.SetActive (true);
			}
		}else if (CarSelected == 6) {
			cam.transform.position = Vector3.Lerp (cam.transform.position, car6.transform.position, Time.deltaTime * 2f);
			cam.transform.rotation = Quaternion.Lerp (cam.transform.rotation, car6.transform.rotation, Time.deltaTime * 2f);
			if (PlayerPrefs.GetInt("levels")>=15) {
				Play.SetActive (true);
				Lock.SetActive (false);
			}
			else{
				LevelNeededTounlock.text = "Complete Level 15";
				Play.SetActive (false);
				Lock.SetActive (true);
			}
		}

		// Escape steps back: the exit-panel toggle runs first, then the showroom closes to the
		// menu, then the level list returns to the showroom; from the level list ShowRoom is
		// already hidden, so one press moves back one screen.
		if(Input.GetKeyDown(KeyCode.Escape))
	   {
			if (ExitPanel.activeSelf) {
				ExitPanel.SetActive (false);
				MenuPanel.SetActive (true);
			}else if (MenuPanel.activeSelf) {
				MenuPanel.SetActive (false);
				ExitPanel.SetActive (true);
			}

			if (ShowRoom.activeSelf) {
				ShowroomPanel.SetActive (false);
				ShowRoom.SetActive (false);
				MenuPanel.SetActive (true);
				mainMenu.enabled = true;
			}

			if (LevelsPanel.activeSelf) {
				LevelsPanel.SetActive (false);
				ShowRoom.SetActive (true);
			}
		}
	}
		
	/// <summary>
	/// Every matching if runs, so names must match exactly and unknown names do nothing.
	/// </summary>
	public void MenuUI(string buttonName){
		if (buttonName == "play") {
			ShowRoom.SetActive (true);
			mainMenu.enabled = false;

            AdsManager.Instance.HideBanner();
            // ShowRoom appears at once but the panel swap happens a second later through Invoke by
            // method name, so renaming showroom breaks it.
            Invoke ("showroom",1f);

		}
		if (buttonName == "levels") {
			ShowRoom.SetActive (false);
			MenuPanel.SetActive (false);
			LevelsPanel.SetActive (true);
		}

		// Same steps as Escape in Update, plus bringing back the top banner when leaving the
		// showroom.
		if (buttonName == "back") {
			if (ExitPanel.activeSelf) {
				MenuPanel.SetActive (true);
				ExitPanel.SetActive (false);
			}
			else if (MenuPanel.activeSelf) {
				MenuPanel.SetActive (false);
				ExitPanel.SetActive (true);
			}

			if (ShowRoom.activeSelf) {
                    AdsManager.Instance.ShowSmartBannerAtTop();
				ShowroomPanel.SetActive (false);
				ShowRoom.SetActive (false);
				MenuPanel.SetActive (true);
				mainMenu.enabled = true;
			}

			if (LevelsPanel.activeSelf) {
				LevelsPanel.SetActive (false);
				ShowRoom.SetActive (true);
			}
		}

		if(buttonName == "yes"){
			Application.Quit ();
		}
		if(buttonName == "no"){
			ExitPanel.SetActive (false);
			MenuPanel.SetActive (true);
			AdsManager.Instance.HideBanner();
		}
		if(buttonName == "cross"){
			ExitPanel.SetActive (false);
			MenuPanel.SetActive (true);
			AdsManager.Instance.HideBanner();
		}

		if(buttonName == "exit"){
			ExitPanel.SetActive (true);
			MenuPanel.SetActive (false);
		}

		if (buttonName == "next") {
			CarSelected += 1;
			if (CarSelected > 6) {
				CarSelected = 1;
			}
		}
		if (buttonName == "prev") {
			CarSelected -= 1;
			if (CarSelected < 1) {
				CarSelected = 6;
			}
		}

		if(buttonName == "music"){
			// Saved as 0 for on and 1 for off, matching what Start reads.
			IsmusicOn =!IsmusicOn;
			if (IsmusicOn) {
				MusicOff.SetActive (false);
				MusicOn.SetActive (true);
				PlayerPrefs.SetInt ("music", 0);
				AudioListener.pause = false;
			} else {
				MusicOff.SetActive (true);
				MusicOn.SetActive (false);
				PlayerPrefs.SetInt ("music", 1);
				AudioListener.pause = true;
			}
		}

		if (buttonName == "more") {
			Application.OpenURL ("https://play.google.com/store/apps/developer?id=Sample+Studio");
		}

		if (buttonName == "rate") {
			Application.OpenURL ("https://play.google.com/store/apps/details?id=com.example.parking.game");
		}
	}

    void showroom () {
        ShowroomPanel.SetActive(true);
        MenuPanel.SetActive(false);
    }

    /// <summary>
    /// Static Level carries the choice into GamePlay, which loads asynchronously behind the loading
    /// overlay.
    /// </summary>
    public void LevelToSelect (int levelNum) {
        Level = levelNum;
        Loading.SetActive(true);
        SceneManager.LoadSceneAsync ("GamePlay");
        AdsManager.Instance.HideBanner();
        AdsManager.Instance.ShowInterstitial ();
    }
}
