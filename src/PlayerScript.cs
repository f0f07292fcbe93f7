/*
 * Runs the player in one level. Each frame it scores by x position, draws three GUI texts, fires
 * missiles on an interval that shortens with distance, applies forward force and gravity, and
 * keeps Hero on top of this body. Touching Regen and Regen2 triggers spawns level segments and
 * collectibles ahead. State is shared through DrawLine's statics: Open starts the run, PowerType
 * picks a power animation that ChangeBack resets after PowerTime seconds, and IsPaused stops the
 * forces. A Boundry or OBS collision ends the run and counts once into CB.
 */
using UnityEngine;
using System.Collections;

public class PlayerScript : MonoBehaviour {
	/// <summary>
	/// Static, so Start resets it after each scene reload.
	/// </summary>
	public static bool Move = false;
	private bool SegmentSpawned;
	private int Seg;
	private int y;
	public int Force;
	public GameObject Missile;
	public GameObject Hero;
	public GameObject EXGO;
	public GameObject Segment1;
	public GameObject Segment2;
	public GameObject Segment3;
	public GameObject Segment4;
	public GameObject Segment5;
	public GameObject Segment6;
	public GameObject Coll1;
	public GameObject Coll2;
	public GameObject Coll3;
	public GameObject Coll4;
	public GameObject Coll5;
	public GameObject Coll6;
	public GameObject HelpUI;
	public GameObject Timerr;
	public bool ExBool;
	/// <summary>
	/// Number of ShowEX timers still running.
	/// </summary>
	private int EXCount;
	public static bool Open;
	Vector3 POS;
	Vector3 EXPos;
	/// <summary>
	/// Done and timerB make sure each power activation starts only one ChangeBack and one
	/// TimerShow.
	/// </summary>
	private bool Done;
	private bool timerB;
	/// <summary>
	/// Ensures CB is counted once per life.
	/// </summary>
	private bool CBBool;
	public static int HighScore;
	public static int Fscore;
	public static int Bonus;
	public static float Score;
	public static int CrewInt;
	public static int CB;
	private int ScoreMulti;
	private int FontSize;
	public Animator Player;
	public int PowerTime;
	public GUIText ScoreText;
	public GUIText HighScoreText;
	public GUIText CrewText;
	/// <summary>
	/// Seconds since the last timed missile.
	/// </summary>
	private float Miss;
	
	void Start () {
		CBBool = false;
		Move = false;
		Bonus = 0;
		HighScore = PlayerPrefs.GetInt ("HScore");
		CrewInt = PlayerPrefs.GetInt ("Crew");
		PowerTime = 5;
		ScoreMulti = 1;
		FontSize = 1;
		Player.SetInteger("Action",0);
		// The integer Range excludes its maximum, so Seg is 1 to 6 and one of six segments is
		// placed at the origin.
		Seg = Random.Range(1,7);
		if(Seg == 1)
		{
			Instantiate(Segment1,new Vector3(0.0f,0.0f,-0.01f),Quaternion.identity);
		}
		if(Seg == 2)
		{
			Instantiate(Segment2,new Vector3(0.0f,0.0f,-0.01f),Quaternion.identity);
		}
		if(Seg == 3)
		{
			Instantiate(Segment3,new Vector3(0.0f,0.0f,-0.01f),Quaternion.identity);
		}
		if(Seg == 4)
		{
			Instantiate(Segment4,new Vector3(0.0f,0.0f,-0.01f),Quaternion.identity);
		}
		if(Seg == 5)
		{
			Instantiate(Segment5,new Vector3(0.0f,0.0f,-0.01f),Quaternion.identity);
		}
		if(Seg == 6)
		{
			Instantiate(Segment6,new Vector3(0.0f,0.0f,-0.01f),Quaternion.identity);
		}
	}

	void Update () 
	{
		Miss += Time.deltaTime;
		// Example: x 94 gives Score 100; with ScoreMulti 1 and Bonus 20, Fscore is 120. Score only
		// updates while Open.
		Fscore = ScoreMulti*Mathf.RoundToInt(Score) + Bonus;
		// Integer division: a screen width of 1080 gives a font size of 72.
		ScoreText.fontSize = Mathf.RoundToInt((Screen.width*FontSize)/15);
		ScoreText.text = ""+Fscore;
		HighScoreText.fontSize = Mathf.RoundToInt((Screen.width*FontSize)/20);
		HighScoreText.text = "Best "+HighScore;
		CrewText.fontSize = Mathf.RoundToInt((Screen.width*FontSize)/20);
		CrewText.text = "Crew "+CrewInt;

		// Missile bands by x: 150–199 every 10 s, 200–249 every 8 s, 250–299 every 6 s, 300–349
		// every 5 s, above 350 every 4 s. Between bands, for example from 199 to 200, none fire.
		// Each missile spawns 50 ahead at a whole-number y from -3 to 3, and the EXGO marker is
		// moved to that y.
		if(gameObject.transform.position.x > 150.0f)
		{
			if(gameObject.transform.position.x < 199.0f)
			{
				if(Miss>10.0f)
				{
					Miss = 0.0f;
					y = Random.Range(-3,4);
					EXPos = EXGO.transform.position;
					EXPos.y = y;
					EXGO.transform.position = EXPos;
					Instantiate(Missile,new Vector3(gameObject.transform.position.x+50.0f,y,-0.01f),Quaternion.identity);
					StartCoroutine(ShowEX(2.0f));
				}
			}
		} 
		if(gameObject.transform.position.x > 200.0f)
		{
			if(gameObject.transform.position.x < 249.0f)
			{
				if(Miss>8.0f)
				{
					Miss = 0.0f;
					y = Random.Range(-3,4);
					EXPos = EXGO.transform.position;
					EXPos.y = y;
					EXGO.transform.position = EXPos;
					Instantiate(Missile,new Vector3(gameObject.transform.position.x+50.0f,y,-0.01f),Quaternion.identity);
					StartCoroutine(ShowEX(2.0f));
				}
			}
		}
		if(gameObject.transform.position.x > 250.0f)
		{
			if(gameObject.transform.position.x < 299.0f)
			{
				if(Miss>6.0f)
				{
					Miss = 0.0f;
					y = Random.Range(-3,4);
					EXPos = EXGO.transform.position;
					EXPos.y = y;
					EXGO.transform.position = EXPos;
					Instantiate(Missile,new Vector3(gameObject.transform.position.x+50.0f,y,-0.01f),Quaternion.identity);
					StartCoroutine(ShowEX(2.0f));
				}
			}
		}
		if(gameObject.transform.position.x > 300.0f)
		{
			if(gameObject.transform.position.x < 349.0f)
			{
				if(Miss>5.0f)
				{
					Miss = 0.0f;
					y = Random.Range(-3,4);
					EXPos = EXGO.transform.position;
					EXPos.y = y;
					EXGO.transform.position = EXPos;
					Instantiate(Missile,new Vector3(gameObject.transform.position.x+50.0f,y,-0.01f),Quaternion.identity);
					StartCoroutine(ShowEX(2.0f));
				}
			}
		}
		if(gameObject.transform.position.x > 350.0f)
		{
			if(Miss>4.0f)
			{
				Miss = 0.0f;
				y = Random.Range(-3,4);
				EXPos = EXGO.transform.position;
				EXPos.y = y;
				EXGO.transform.position = EXPos;
				Instantiate(Missile,new Vector3(gameObject.transform.position.x+50.0f,y,-0.01f),Quaternion.identity);
				StartCoroutine(ShowEX(2.0f));
			}

		}
		//Power Time
		if(CrewInt> 14 && CrewInt <= 29)
		{
			PowerTime = 6;
		}
		if(CrewInt> 29 && CrewInt <= 44)
		{
			PowerTime = 7;
		}
		if(CrewInt> 44 && CrewInt <= 59)
		{
			PowerTime = 8;
		}
		if(CrewInt> 59 && CrewInt <= 74)
		{
			PowerTime = 9;
		}
		if(CrewInt> 74)
		{
			PowerTime = 10;
		}
	 	if(DrawLine.Open)
		{
			// Started every frame while Open, so many timers run; each sets Move true after 2.5 s if the
			// run is still open.
			StartCoroutine(StartMoving());
			// The body starts near x -6, so the score starts near zero.
			Score = gameObject.transform.position.x + 6.0f;
			if(DrawLine.PowerType ==1)
			{
				Player.SetInteger("Action",2);
				if(Done == false)
				{
					if(timerB == false)
					{
						// Shows Timerr 2 s before the power ends. Example: with PowerTime 7, it
						// appears at 5 s and hides at 7 s, when ChangeBack clears PowerType.
						StartCoroutine(TimerShow(PowerTime-2));
						timerB = true;
					}
					StartCoroutine(ChangeBack(PowerTime));
					Done = true;
				}
			}
			else if(DrawLine.PowerType ==2)
			{
				Player.SetInteger("Action",3);
				if(Done == false)
				{
					if(timerB == false)
					{
						StartCoroutine(TimerShow(PowerTime-2));
						timerB = true;
					}
					StartCoroutine(ChangeBack(PowerTime));
					Done = true;
				}
			}
			else if(DrawLine.PowerType ==3)
			{
				Player.SetInteger("Action",4);
				if(Done == false)
				{
					if(timerB == false)
					{
						StartCoroutine(TimerShow(PowerTime-2));
						timerB = true;
					}
					StartCoroutine(ChangeBack(PowerTime));
					Done = true;
				}
			}
			else if(DrawLine.PowerType ==0)
			{
				// With no power active, the multiplier returns to 1 and the idle animation plays.
				ScoreMulti = 1;
				Player.SetInteger("Action",0);
			}
		}
		// Space fires a missile at once and leaves Miss unchanged.
		if(Input.GetKeyDown(KeyCode.Space))
		{
			y = Random.Range(-3,4);
			EXPos = EXGO.transform.position;
			EXPos.y = y;
			EXGO.transform.position = EXPos;
			Instantiate(Missile,new Vector3(gameObject.transform.position.x+50.0f,y,-0.01f),Quaternion.identity);
			StartCoroutine(ShowEX(2.0f));
		}
		if(ExBool == true)
		{
			EXGO.SetActive(true);
		}
		if(ExBool == false)
		{
			EXGO.SetActive(false);
		}
		// Forces are skipped while paused; gravity here is a constant downward push of 6. Update runs
		// once a frame, so both are scaled by the frame's share of a physics step.
		if(DrawLine.IsPaused == false)
		{
			if(Move == true)
			{
				 // Example: Force 10 with both frame and physics step at 0.02 s gives 10 per
				 // frame; a 0.01 s frame gives 5.
				 rigidbody.AddForce(Force*Time.deltaTime/Time.fixedDeltaTime,0,0);
			}
			rigidbody.AddForce(0,-6*Time.deltaTime/Time.fixedDeltaTime,0);
		}
		// Hero stays 0.2 above this body at the same x.
		POS = Hero.transform.position;
		POS.y = gameObject.transform.position.y+0.2f;
		POS.x = gameObject.transform.position.x;
		Hero.transform.position = POS;
			
	}

	IEnumerator StartMoving()
	{
			yield return new WaitForSeconds(2.5f);
			if(DrawLine.Open)
			{
				Move = true;
			}
			// HelpUI is removed 2.5 s after Open, even if the run has already ended.
			Destroy(HelpUI);
	}

	void OnCollisionEnter (Collision Col)
	{
		// Boundry and OBS hits are handled the same way.
		if(Col.transform.tag == "Boundry")
		{
			DrawLine.PowerType =0;
			DrawLine.Open = false;
			Move = false;
			if(CBBool == false)
			{
				// CB is static, so it keeps counting ended runs across reloads.
				CB +=1;
				CBBool = true;
			}
			Player.SetInteger("Action",1);
		}
		if(Col.transform.tag == "OBS")
		{
			DrawLine.PowerType =0;
			DrawLine.Open = false;
			Move = false;
			if(CBBool == false)
			{
				CB +=1;
				CBBool = true;
			}
			Player.SetInteger("Action",1);
		}
	}
	/// <summary>
	/// EXCount lets overlapping timers share the marker. Example: missiles at 0 s and 1 s raise it
	/// to 2; it falls to 1 at 2 s, and the marker hides at 3 s.
	/// </summary>
	IEnumerator ShowEX(float T)
	{
		ExBool = true;
		EXCount +=1;
		yield return new WaitForSeconds(T);
		// Only the newest missile's timer hides the marker.
		EXCount -=1;
		if(EXCount == 0)
		{
			ExBool = false;
		}
	}

	IEnumerator ChangeBack(float T)
	{
		yield return new WaitForSeconds(T);
		// The next frame then sees PowerType 0 and sets Action to 0.
		DrawLine.PowerType = 0;
		Done = false;
	}
	IEnumerator TimerShow(int t)
	{
		yield return new WaitForSeconds(t);
		Timerr.SetActive(true);
		yield return new WaitForSeconds(2.0f);
		Timerr.SetActive(false);
		// Allows the next power activation to start a new TimerShow.
		timerB = false;
	}

	void OnTriggerEnter (Collider Col)
	{
		// i is 1 to 10. Values 1–3 spawn Coll1–Coll3 only when no power is active, and 4–6 always
		// spawn Coll4–Coll6, 45 ahead at y -3 to 3. Values 7–10 spawn nothing. Every Regen2 hit
		// then lets Regen spawn again.
		if(Col.transform.tag == "Regen2")
		{
			int i = Random.Range(1,11);
			if(i == 1)
			{
				int posY = Random.Range(-3,4);
				if(DrawLine.PowerType == 0)
				{
						Instantiate(Coll1,new Vector3(gameObject.transform.position.x+45.0f,posY,-0.3f),Quaternion.identity);
				}
			}
			if(i == 2)
			{
				int posY = Random.Range(-3,4);
				if(DrawLine.PowerType == 0)
				{
						Instantiate(Coll2,new Vector3(gameObject.transform.position.x+45.0f,posY,-0.3f),Quaternion.identity);
				}
			}
			if(i == 3)
			{
				int posY = Random.Range(-3,4);
				if(DrawLine.PowerType == 0)
				{
						Instantiate(Coll3,new Vector3(gameObject.transform.position.x+45.0f,posY,-0.3f),Quaternion.identity);
				}
			}
			if(i == 4)
			{
				int posY = Random.Range(-3,4);
				Instantiate(Coll4,new Vector3(gameObject.transform.position.x+45.0f,posY,-0.3f),Quaternion.identity);
			}
			
			if(i == 5)
			{
				int posY = Random.Range(-3,4);
				Instantiate(Coll5,new Vector3(gameObject.transform.position.x+45.0f,posY,-0.3f),Quaternion.identity);
			}

			if(i == 6)
			{
				int posY = Random.Range(-3,4);
				Instantiate(Coll6,new Vector3(gameObject.transform.position.x+45.0f,posY,-0.3f),Quaternion.identity);
			}
			
			SegmentSpawned = false;
		}

		if(Col.transform.tag == "Regen" && SegmentSpawned == false)
		{
			// The new segment is placed 27.77 ahead of the player.
			Seg = Random.Range(1,7);
			if(Seg == 1)
			{
				Instantiate(Segment1,new Vector3(gameObject.transform.position.x+27.77f,0.0f,-0.01f),Quaternion.identity);
			}
			if(Seg == 2)
			{
				Instantiate(Segment2,new Vector3(gameObject.transform.position.x+27.77f,0.0f,-0.01f),Quaternion.identity);
			}
			if(Seg == 3)
			{
				Instantiate(Segment3,new Vector3(gameObject.transform.position.x+27.77f,0.0f,-0.01f),Quaternion.identity);
			}
			if(Seg == 4)
			{
				Instantiate(Segment4,new Vector3(gameObject.transform.position.x+27.77f,0.0f,-0.01f),Quaternion.identity);
			}
			if(Seg == 5)
			{
				Instantiate(Segment5,new Vector3(gameObject.transform.position.x+27.77f,0.0f,-0.01f),Quaternion.identity);
			}
			if(Seg == 6)
			{
				Instantiate(Segment6,new Vector3(gameObject.transform.position.x+27.77f,0.0f,-0.01f),Quaternion.identity);
			}
			// Disarmed until the next Regen2, so touching Regen again adds no segment.
			SegmentSpawned = true;
		}

	}

}
