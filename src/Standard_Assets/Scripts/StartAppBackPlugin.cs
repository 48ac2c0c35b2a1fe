/*
 * Loads an ad at start and, on Escape release, quits unless the ad wrapper reports it handled the
 * back press.
 */
using UnityEngine;

public class StartAppBackPlugin : MonoBehaviour {

	void Start () {
		StartApp.StartAppWrapper.loadAd ();
	}
	
	void Update () {
		if (Input.GetKeyUp (KeyCode.Escape)){
			bool isCatch = StartApp.StartAppWrapper.onBackPressed (this.gameObject.name);
			if(!isCatch){
				exit();
			}
		}
	}

	void exit(){
		Application.Quit ();
	}
}
