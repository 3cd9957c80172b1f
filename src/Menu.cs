/*
 * Runs a touch-driven main menu. Each frame, every touch is cast from Camra into the scene, and
 * the collider it hits is compared against the children of main and quit. A press dims the touched
 * button, movement restores it, and release runs that button's action. Mute state is kept in the
 * PlayerPrefs key "audio", where 1 means muted; Start reapplies it and main's children 2 and 3
 * change it. The play button shows the loading panel, waits five seconds, then shows the
 * interstitial requested in Awake before loading VehicleSelection.
 */
using UnityEngine;
using System.Collections;

public class Menu : MonoBehaviour {
	public Camera Camra;
	RaycastHit hit;
	Ray myRay;
	public Touch touch;
	/// <summary>
	/// Buttons are found by child index 0 to 3, so reordering the children in the hierarchy changes
	/// which action each one runs.
	/// </summary>
	public Transform main;
	int myTouchCount;
	public Transform loading;
	public Transform quit;

	void Awake(){
		AdmobAd.Instance ().LoadInterstitialAd (true);
	}

	

	void Start(){
		// A missing key reads as 0, so audio starts on; when muted, child 2 is hidden so it can't
		// be pressed again.
		if (PlayerPrefs.GetInt ("audio") == 1) {
			AudioListener.pause = true;
			AudioListener.volume = 0;
			main.GetChild(2).gameObject.SetActive(false);
			
		}
	}

	void Update (){
		// On Android the back button arrives as Escape.
		if(Input.GetKey(KeyCode.Escape)) {
			quit.gameObject.SetActive(true);
		} 
		for (int Check = 0; Check < Input.touchCount; Check++) {
			touch = Input.GetTouch(Check);
			myRay = Camra.ScreenPointToRay(touch.position);
			// Touches that hit no collider are ignored in every phase.
			if (Physics.Raycast(myRay,out hit)){
				if(Input.GetTouch(Check).phase ==TouchPhase.Began){
					if(hit.collider.transform == main.GetChild(0)) {
						main.GetChild(0).GetComponent<SpriteRenderer>().color= new Color(1f,1f,1f,0.3f);
					}
					if(hit.collider.transform == main.GetChild(1)) {
						main.GetChild(1).GetComponent<SpriteRenderer>().color= new Color(1f,1f,1f,0.3f);
					}
					if(hit.collider.transform == main.GetChild(2)) {
						main.GetChild(2).GetComponent<SpriteRenderer>().color= new Color(1f,1f,1f,0.3f);
					}
					if(hit.collider.transform == main.GetChild(3)) {
						main.GetChild(3).GetComponent<SpriteRenderer>().color= new Color(1f,1f,1f,0.3f);
					}

					if(hit.collider.transform == quit.GetChild(0)) {
						quit.GetChild(0).GetComponent<SpriteRenderer>().color= new Color(1f,1f,1f,0.3f);
					}
					if(hit.collider.transform == quit.GetChild(1)) {
						quit.GetChild(1).GetComponent<SpriteRenderer>().color= new Color(1f,1f,1f,0.3f);
					}
				}
				// Any movement restores full white even if the finger stays on the button.
				if(Input.GetTouch(Check).phase ==TouchPhase.Moved){
					if(hit.collider.transform == main.GetChild(0)) {
						main.GetChild(0).GetComponent<SpriteRenderer>().color= Color.white;
					}
					if(hit.collider.transform == main.GetChild(1)) {
						main.GetChild(1).GetComponent<SpriteRenderer>().color= Color.white;
					}
					if(hit.collider.transform == main.GetChild(2)) {
						main.GetChild(2).GetComponent<SpriteRenderer>().color= Color.white;
					}
					if(hit.collider.transform == main.GetChild(3)) {
						main.GetChild(3).GetComponent<SpriteRenderer>().color= Color.white;
					}
					if(hit.collider.transform == quit.GetChild(0)) {
						quit.GetChild(0).GetComponent<SpriteRenderer>().color= Color.white;
					}
					if(hit.collider.transform == quit.GetChild(1)) {
						quit.GetChild(1).GetComponent<SpriteRenderer>().color= Color.white;
					}
				}

				// Canceled is handled like Ended, so an interrupted touch still runs the action of
				// the button under it.
				if(Input.GetTouch(Check).phase == TouchPhase.Ended || Input.GetTouch(Check).phase == TouchPhase.Canceled){
					hit.collider.GetComponent<SpriteRenderer>().color= Color.white;
					if(hit.collider.transform == main.GetChild(0)) {
						loading.gameObject.SetActive(true);
						// The coroutine is started by name, so renaming loadVehicleSelection breaks
						// Play without a compile error.
						StartCoroutine("loadVehicleSelection");
						main.GetChild(0).GetComponent<SpriteRenderer>().color= Color.white;
						

					}
					if(hit.collider.transform == main.GetChild(1)) {
						Application.OpenURL("https://play.google.com/store/apps/developer?id=JalbeRex");
						main.GetChild(1).GetComponent<SpriteRenderer>().color= Color.white;
					}
					if(hit.collider.transform == main.GetChild(2)) {
						// The check means a second mute tap changes nothing, and pausing the
						// listener silences every audio source at once.
						if(PlayerPrefs.GetInt ("audio") == 0){
							PlayerPrefs.SetInt("audio",1);
							AudioListener.pause = true;
							AudioListener.volume = 0f;
							main.GetChild(2).gameObject.SetActive(false);
						}
						
						main.GetChild(2).GetComponent<SpriteRenderer>().color= Color.white;
					}
					if(hit.collider.transform == main.GetChild(3)) {
						if(PlayerPrefs.GetInt ("audio") == 1){
							PlayerPrefs.SetInt("audio",0);
							AudioListener.pause = false;
							AudioListener.volume = 1f;
							// Re-showing child 2 makes muting available again.
							main.GetChild(2).gameObject.SetActive(true);
						}
						
						main.GetChild(3).GetComponent<SpriteRenderer>().color= Color.white;
					}



					if(hit.collider.transform == quit.GetChild(0)) {
						quit.GetChild(0).GetComponent<SpriteRenderer>().color= Color.white;
						Application.Quit();
					}
					if(hit.collider.transform == quit.GetChild(1)) {
						quit.GetChild(1).GetComponent<SpriteRenderer>().color= Color.white;
						quit.gameObject.SetActive(false);
					}
				}

			}
		}
	}
	IEnumerator waitt(){
		
		yield return new WaitForSeconds( 1f );
		main.gameObject.SetActive(false);
		StopCoroutine("waitt_RE");
	}
	IEnumerator loadVehicleSelection(){
		yield return new WaitForSeconds( 5f );
		AdmobAd.Instance().ShowInterstitialAd();
		Application.LoadLevel ("VehicleSelection");
		// The next interstitial is requested after the scene load is asked for, with false where
		// Awake passed true.
		AdmobAd.Instance().LoadInterstitialAd(false);
		
		
		

	}
	IEnumerator waittt(){
		yield return new WaitForSeconds( 5f );
		Application.LoadLevel(Application.loadedLevel);
	}
}
