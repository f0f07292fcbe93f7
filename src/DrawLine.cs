/*
 * Drives one frame of the game and its menu from static flags that other scripts share. Each frame
 * it saves the high score and crew count, keeps this object six units right of the player, and
 * shows a Chartboost interstitial once PlayerScript.CB reaches 5. While the mouse is held over a
 * tagged surface it spawns dots, and the ToggleBool timing decides whether each dot is recoloured
 * or has its child moved. It then shows or hides the menu, options, instructions and exit panels,
 * the music objects and the scores. OnGUI draws the pause overlay whenever IsPaused is set.
 */
using UnityEngine;
using System.Collections;

public class DrawLine : MonoBehaviour {
	public GameObject Dot;
	public GameObject Player;
	public GameObject InstGO;
	public GameObject InstBG;
	public GameObject OptionsGO;
	public GameObject MusicGO;
	public GameObject ExitGO;
	public GameObject ScoreGO;
	public GameObject HScoreGO;
	public GameObject CrewGO;
	public GameObject GameMusic;
	public GameObject MenuMusic;
	public Texture PauseBG;
	public Texture ResumeBT;
	public Texture MenuBT;
	public Texture Replay;
	Vector3 Pos;
	Vector3 PosV;

	public Material Dot1;
	public Material Dot2;
	public Material Dot3;
	public Material Dot4;
	public Material Dot5;
	public Material Dot6;


	public Material Inst1;
	public Material Inst2;
	public Material Inst3;
	public Material Inst4;

	public Material MusicOn;
	public Material MusicOff;

/// <summary>
/// draw picks how a new dot is styled; drawNext leads it by one ToggleBool call.
/// </summary>
bool draw   = true;
bool drawNext = true;

public static bool Open;
public static bool IsPaused;

public static bool InstBool ;
public static bool OptionBool;
public static bool ExitBool;
public static bool MusicT = true;

public static int Instint;
/// <summary>
/// 0 means no power is held: Collection sets it only when it is 0, and ObstacalScript acts on
/// values 1 and 2.
/// </summary>
public static int PowerType;

public Animator MenuAnim;

	// Use this for initialization
	void Start () {
		// Resets the instructions to page 1 and prefetches an interstitial and the more-apps page.
		Instint = 1;
		ChartboostSDK.CBExternal.init();
		ChartboostSDK.CBExternal.cacheInterstitial( ChartboostSDK.CBLocation.Default);
		ChartboostSDK.CBExternal.cacheMoreApps( ChartboostSDK.CBLocation.Default);
	}
	
	// Update is called once per frame
	void Update () {
		// These are saved before the check below, so a new high score reaches PlayerPrefs one
		// frame later.
		PlayerPrefs.SetInt ("HScore", PlayerScript.HighScore);
		PlayerPrefs.SetInt ("Crew", PlayerScript.CrewInt);
		PlayerPrefs.Save ();
		if (PlayerScript.Fscore >= PlayerScript.HighScore) {
			PlayerScript.HighScore = PlayerScript.Fscore;
		}

		// ToggleBool flips drawNext at once and draw only after its delay. While a toggle is pending
		// the two differ, so no second coroutine starts. The result is that draw stays true for
		// about 0.3 s and false for about 0.1 s.
		if (draw == false && drawNext == false) {
			StartCoroutine (ToggleBool (0.1f));
		}
		if (draw == true && drawNext == true) {
			StartCoroutine (ToggleBool (0.3f));
		}

		// A cached ad is shown if there is one; another is cached either way, and the counter
		// restarts at zero.
		if (PlayerScript.CB >= 5) {
						if (ChartboostSDK.CBExternal.hasInterstitial (ChartboostSDK.CBLocation.Default)) {
				ChartboostSDK.Chartboost.showInterstitial (ChartboostSDK.CBLocation.Default);
								ChartboostSDK.CBExternal.cacheInterstitial (ChartboostSDK.CBLocation.Default);
						} else
								ChartboostSDK.CBExternal.cacheInterstitial (ChartboostSDK.CBLocation.Default);
			PlayerScript.CB = 0;
				}
		RaycastHit hit;
		Ray ray =	Camera.main.ScreenPointToRay(Input.mousePosition);
		// Nothing is drawn unless the ray hits a collider and the game is not paused.
		if(Physics.Raycast(ray, out hit) && IsPaused == false){
		if (Input.GetMouseButton (0)) {
						if (hit.transform.tag == "BG" || hit.transform.tag == "Dot" || hit.transform.tag == "Regen" || hit.transform.tag == "Regen2") {

							// A dot is spawned on every held frame, at z -0.2; only its second
							// child is changed afterwards.
							GameObject Dot_GO = Instantiate (Dot, new Vector3 (hit.point.x, hit.point.y, -0.2f), Quaternion.identity) as GameObject;
						if (draw == true) {	
							// The upper bound is exclusive, so randomint is 1 to 6, one per Dot
							// material.
							int randomint = Random.Range (1, 7);
							if (randomint == 1) {
								Dot_GO.transform.GetChild(1).renderer.material = Dot1;
							}
							if (randomint == 2) {
								Dot_GO.transform.GetChild(1).renderer.material = Dot2;
							}
							if (randomint == 3) {
								Dot_GO.transform.GetChild(1).renderer.material = Dot3;
							}
							if (randomint == 4) {
								Dot_GO.transform.GetChild(1).renderer.material = Dot4;
							}
							if (randomint == 5) {
								Dot_GO.transform.GetChild(1).renderer.material = Dot5;
							}
							if (randomint == 6) {
								Dot_GO.transform.GetChild(1).renderer.material = Dot6;
							}
						}else if (draw == false) {
								// In the off phase the child moves to this object's x and y, with
								// z one more than the dot's (0.8).
								PosV = transform.position;
								PosV.z = Dot_GO.transform.position.z + 1;
								Dot_GO.transform.GetChild(1).position = PosV;
						}
				}
		
				}
						}
		
		if (OptionBool == true) {
			OptionsGO.SetActive(true);}
		
		if (OptionBool == false) {
			OptionsGO.SetActive(false);
		}

		if (MusicT == false){
			MusicGO.renderer.material = MusicOff;
		}

		if (MusicT == true){
			MusicGO.renderer.material = MusicOn;
		}

		if (InstBool == true) {
			InstGO.SetActive(true);
			if(Instint == 1){
				InstBG.renderer.material = Inst1;
			}
			if(Instint == 2){
				InstBG.renderer.material = Inst2;
			}
			if(Instint == 3){
				InstBG.renderer.material = Inst3;
			}
			if(Instint == 4){
				InstBG.renderer.material = Inst4;
			}
			// An out-of-range page wraps, so 0 becomes 4 and 5 becomes 1; the checks above have
			// already run, so its material appears next frame.
			if(Instint < 1){
				Instint = 4;
			}
			if(Instint > 4){
				Instint = 1;
			}
		}
		if (InstBool == false) {
			InstGO.SetActive(false);
			
		}

		if (ExitBool == false) {
			ExitGO.SetActive(false);
		}
		if (ExitBool == true) {
			ExitGO.SetActive(true);
		}

		// Only x follows the player; y and z keep their values.
		Pos = transform.position;
		Pos.x = Player.transform.position.x +6;
		transform.position = Pos;

		if (Open == false) {
			MenuMusic.SetActive(true);
			GameMusic.SetActive(false);
			// With no panel open the menu shows the high score and crew, and ScoreGO keeps its
			// last state.
			if (OptionBool == false && InstBool == false && ExitBool == false) {
				HScoreGO.SetActive(true);
				CrewGO.SetActive(true);
			} else {
				ScoreGO.SetActive(false);
				HScoreGO.SetActive(false);
				CrewGO.SetActive(false);
			} 
			MenuAnim.SetBool("Open", false);
		}
		if (Open == true) {
			MenuMusic.SetActive(false);
			GameMusic.SetActive(true);
			ScoreGO.SetActive(true);
			HScoreGO.SetActive(false);
			CrewGO.SetActive(false);
			MenuAnim.SetBool("Open", true);
			
		}
	}

	/// <summary>
	/// drawNext flips at once and draw only after a seconds, so the pair differs while a toggle is
	/// pending.
	/// </summary>
	IEnumerator ToggleBool (float a)
	{
		drawNext = !drawNext;
		yield return new WaitForSeconds (a);
		draw = !draw;
	}

	void OnGUI() {
		if (IsPaused == true) {
				GUI.DrawTexture (new Rect (Screen.width * 0.14f, Screen.height * 0.2f, Screen.width * 0.7f, Screen.height  * 0.6f), PauseBG);
			// The y position and size use Screen.width, so the buttons stay square; each button
			// sets timeScale back to 1.
			if (GUI.Button (new Rect (Screen.width * 0.28f, Screen.width * 0.3f, Screen.width * 0.1f, Screen.width * 0.1f), ResumeBT, GUIStyle.none)) {
						Time.timeScale = 1;
						IsPaused = false;
				}
			if (GUI.Button (new Rect (Screen.width * 0.45f, Screen.width * 0.3f, Screen.width * 0.1f, Screen.width * 0.1f), MenuBT,  GUIStyle.none)) {
						Time.timeScale = 1;
				// Setting Open false makes the next Update switch to menu music and the menu
				// animation.
				PlayerScript.Move = false;
				IsPaused= false;
				Open = false;
				}
			if (GUI.Button (new Rect (Screen.width * 0.62f, Screen.width * 0.3f, Screen.width * 0.1f, Screen.width * 0.1f), Replay,  GUIStyle.none)) {
						Time.timeScale = 1;
					IsPaused= false;
					// Reloads the current scene; static fields such as PowerType keep their
					// values, and only Instint is reset, by Start.
					Application.LoadLevel(Application.loadedLevel);
				}
				} 
		}
}
