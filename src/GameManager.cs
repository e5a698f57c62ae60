/*
 * Runs one level of a bike game. Start reads the selected bike and current level from PlayerPrefs,
 * resets the shared Parameters.Variables counters, places the finish point, spawns the circles and
 * starts the timer with the level's time limit. Update then checks two endings every frame:
 * reaching the finish with all circles collected, or the timer running low or CrashingGameOver
 * being set. Either ending freezes time, adds the earned coins to the saved total once, shows a
 * result panel whose coin figure counts up ten at a time, and requests an interstitial ad once.
 * Until GameOverCheck or VictoryInitiated is set, Update keeps refreshing the snapshots of time
 * left, circles and backflips that this count-up later drains.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class GameManager : MonoBehaviour
{
	private bool showonce = true;
	public Text GameOverBackFips;
	public Text GameOverCircles;
	public Text GameOverScore;
	public Text GameCompleteTimee;
	public Text GameCompleteCircles;
	public Text GameCompleteBackFips;
	public Text GameCompleteScore;
	
	public Text CollectedCirles;
	public Text BackFlipUI;
	public GameObject Control;
	public GameObject Control2;
	public GameObject [] FinishPoints;
	public GameObject CirclePoints;
	public GameObject Circle;
	public GameObject TimerObject;
	public GameObject GameOver ;
	public GameObject MissionComplete;
	public GameObject Rateus;
	public GameObject FinishPoint;
	public GameObject Player;
	public GameObject canvas;
	public GameObject Arrow;
	public GameObject StartingInstructions;
	public GameObject EscapeInstructions;
	public GameObject Motorbike2;
	
	public AudioClip LevelComplete;
	public AudioClip LevelFail;
	public Camera MainCamera;
	public Light GameLight;
	/// <summary>
	/// Set by FinishGame; once true, Update stops refreshing the result snapshots.
	/// </summary>
	public bool VictoryInitiated;
	public bool GameOverCheck;
	/// <summary>
	/// Chosen by SetUpLevel. While true at the finish, Update shows the Rateus panel every frame
	/// instead of calling FinishGame, so no victory coins are awarded.
	/// </summary>
	public bool RateUs;
	private bool PlayBackgroundSound=true;
	/// <summary>
	/// Guards both endings, so only one ad request is made per scene load.
	/// </summary>
	private bool AdRequested;
	private bool freeroaming;
	/// <summary>
	/// Shared by both endings: set when the victory coin award runs, or when the fail sound plays.
	/// In the fail branch it is only set when sound is on.
	/// </summary>
	private bool oncefinish;
	/// <summary>
	/// Makes the game-over coin award run once, even though that branch runs every frame.
	/// </summary>
	private bool countcoins;
	private bool doonce;
	private bool LevelCompleteSound;
	/// <summary>
	/// Counts frames for the result count-up, which advances every third frame.
	/// </summary>
	int frametimer;
	/// <summary>
	/// Coin figure shown on the result panels. It climbs in steps of 10 toward the real award.
	/// </summary>
	float GameScore;
	/// <summary>
	/// The next three fields are snapshots taken in Update and counted down to zero as GameScore
	/// climbs.
	/// </summary>
	int timeleft;
	int backflipcount;
	int circlescount;
	/// <summary>
	/// Set by WaitForGameOver. It sends Update into the game-over branch just as an expired timer
	/// does.
	/// </summary>
	public bool CrashingGameOver;
	
	void Start ()
	{
		// Stretches the three full-screen panels to the canvas size.
		GameOver.GetComponent<RectTransform>().sizeDelta = canvas.GetComponent<RectTransform>().sizeDelta;
		MissionComplete.GetComponent<RectTransform>().sizeDelta = canvas.GetComponent<RectTransform>().sizeDelta;
		Rateus.GetComponent<RectTransform>().sizeDelta = canvas.GetComponent<RectTransform>().sizeDelta;
		oncefinish=false;
		LevelCompleteSound = false; 
		frametimer = 0;
		GameScore = 0;
		timeleft = 0;
		GameOverCheck = false;
		// Swaps the control UI and points Player at Motorbike2. This must happen before
		// SetUpLevel, which moves whatever Player refers to.
		if (PlayerPrefs.GetInt ("SelectedBike") == 2) {

			Control.SetActive (false);						//switch bikes
			Control2.SetActive (true);
			Player.SetActive (false);
			Player = Motorbike2;
			Player.SetActive (true);
		}
		// Clears the shared counters that the rest of the game updates during play.
		Parameters.Variables.PlayerHealth = 250;
		Parameters.Variables.CollectedCircles=0;
		Parameters.Variables.TotalCircles=0;
		Parameters.Variables.BackFlipCount=0;
		Parameters.Variables.IsReady = false;
		Parameters.Variables.isGameSlow = false;
		Rateus.SetActive(false);
		// The number of circles needed equals the level number, so level 3 needs 3 circles.
		Parameters.Variables.TotalCircles = PlayerPrefs.GetInt ("CurrentLevel");

		// Level n uses FinishPoints[n - 1]. Only the position is copied; rotation is left
		// unchanged.
		FinishPoint.transform.position = new Vector3(FinishPoints[PlayerPrefs.GetInt("CurrentLevel")-1].transform.position.x,FinishPoints[PlayerPrefs.GetInt("CurrentLevel")-1].transform.position.y,FinishPoints[PlayerPrefs.GetInt("CurrentLevel")-1].transform.position.z);

		
		// Clones the Circle template at each of the first 210 children of CirclePoints, so that
		// parent needs at least 210 children. Update aims Arrow at the template, not at these
		// clones.
		for (int j = 0; j < 210; j++) {					//circles
			var CircleClone = Instantiate(Circle,CirclePoints.transform.GetChild(j).transform.position,CirclePoints.transform.GetChild(j).transform.rotation) as GameObject;
			CircleClone.SetActive(true);
			

		}
		VictoryInitiated = false;
		SetUpLevel ();
		// Must run after SetUpLevel, which sets the level's TimeLimit.
		TimerObject.GetComponent<TimerScript> ().Timing = Parameters.Constants.TimeLimit;
		// Set only after the level, timer and circles are in place.
		Parameters.Variables.IsReady = true;
		if (Parameters.Variables.Sound) {
			MainCamera.GetComponent<AudioSource>().Play();					//background sound
		}
		else{
			MainCamera.GetComponent<AudioSource>().Pause();
		}
		StartCoroutine(waitforinstructions());
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so if an ending sets Time.timeScale to 0 within the 10
	/// seconds, the instructions stay visible.
	/// </summary>
	IEnumerator waitforinstructions()
	{
		yield return new WaitForSeconds(10f);
		StartingInstructions.SetActive (false);
		EscapeInstructions.SetActive (false);
	}
	
	
	void Update ()
	{		
		Arrow.transform.LookAt (Circle.transform.position);
		CollectedCirles.GetComponent<Text>().text = "Circles : "+Parameters.Variables.CollectedCircles +"/"+Parameters.Variables.TotalCircles;
		BackFlipUI.GetComponent<Text>().text = "BackFlip : "+ Parameters.Variables.BackFlipCount;
		
		// Needs both a distance under 9 units and a full circle count. Once met, this branch runs
		// every frame, because Update keeps running while timeScale is 0.
		if (Vector3.Distance (Player.transform.position, FinishPoint.transform.position) < 9f &&Parameters.Variables.CollectedCircles==Parameters.Variables.TotalCircles) {

			Player.GetComponent<AudioSource>().Pause();
			if(!LevelCompleteSound && Parameters.Variables.Sound)
			{
				// LevelCompleteSound limits the clip to one play; it is skipped entirely when
				// sound is off.
				AudioSource.PlayClipAtPoint(LevelComplete, MainCamera.transform.position,50);
				MainCamera.GetComponent<AudioSource>().Pause();
				LevelCompleteSound = true;
			}
			Time.timeScale=0;

			if(RateUs)
			{
				Rateus.SetActive(true);
			}
			else{
				Rateus.SetActive(false);
				if(!oncefinish){
					FinishGame ();
					oncefinish=true;
					// Adds to the stored total, not to the in-memory one. Example: Timing 12.7, 3
					// backflips and 4 circles give 12*10 + 30 + 40 + 10 = 200 coins.
					Parameters.Variables.coins = PlayerPrefs.GetInt("coins");
					Parameters.Variables.coins += ((int)(TimerObject.GetComponent<TimerScript> ().Timing))*10 + (Parameters.Variables.BackFlipCount*10) + (Parameters.Variables.CollectedCircles *10) + (10);
					PlayerPrefs.SetInt("coins",Parameters.Variables.coins);			//save coins if game finished
				}
				
				GameCompleteTimee.GetComponent<Text>().text = "Time : "+timeleft;
				GameCompleteBackFips.GetComponent<Text>().text ="BackFlips : "+ backflipcount;
				GameCompleteCircles.GetComponent<Text>().text = "Circles : " + circlescount;
				GameCompleteScore.GetComponent<Text>().text = "Coins : "+GameScore;
				frametimer++;
				// Every third frame one step of 10 is counted, first from time left, then
				// backflips, circles and the bonus, until the shown total reaches the real one.
				if(frametimer%3==0)
				{
					// Traced with the example above: the time stage runs while GameScore < 127 and
					// timeleft > 0, reaching 120. The backflip stage runs below 157, reaching 150;
					// the circle stage runs below 197, reaching 190; the bonus stage runs below
					// 200, reaching 200.
					if(GameScore<(TimerObject.GetComponent<TimerScript> ().Timing*10) && timeleft>0)
					{
						timeleft--;
						GameScore+=10;
					}
					else if(GameScore<(TimerObject.GetComponent<TimerScript> ().Timing*10)+(Parameters.Variables.BackFlipCount*10) && backflipcount>0)
					{
						backflipcount--;
						GameScore+=10;
					}
					else if(GameScore<(TimerObject.GetComponent<TimerScript> ().Timing*10)+((Parameters.Variables.BackFlipCount*10)+ (Parameters.Variables.CollectedCircles*10)) && circlescount>0)
					{
						circlescount--;
						GameScore+=10;
					}
					else if(GameScore<((int)(TimerObject.GetComponent<TimerScript> ().Timing))*10 + (Parameters.Variables.BackFlipCount*10) + (Parameters.Variables.CollectedCircles *10) + (10))
					{
						GameScore+=10;
					}
				}
			}
			// Tries the providers in a fixed order and falls back to loading one. AdRequested
			// stops repeats on later frames.
			if(!AdRequested)
			{
				AdMob.StartAdMob ();
				print("HZInterstitialAd.isAvailable(menu): " + HZInterstitialAd.isAvailable("menu"));
				if(HZInterstitialAd.isAvailable("menu"))
				{
					HZInterstitialAd.show("menu");
				}
				else if(ChartboostSDK.CBExternal.hasInterstitial(ChartboostSDK.CBLocation.Default))
				{
					ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
				}
				else
				{
					LeadBoltWrapper.LoadInterstitial();
				}
				AdRequested=true;
			}
			

			// Leaves timeScale at 0; LevelSelectionScript.Start sets it back to 1.
			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.LoadLevel("LevelSelectionScene");
			}
			
			
		}
		
		
		// Also reached through CrashingGameOver. Like the finish branch, it repeats every frame
		// after it first triggers.
		if(TimerObject.GetComponent<TimerScript>().Timing<0.1 || CrashingGameOver)
		{
			
			if (Parameters.Variables.Sound && !oncefinish) {
				AudioSource.PlayClipAtPoint(LevelFail, MainCamera.transform.position,5);
				MainCamera.GetComponent<AudioSource>().Pause();
				oncefinish=true;
			}

			
			Time.timeScale=0;
			Player.GetComponent<AudioSource>().Pause();
			if(!countcoins)
			{
				countcoins = true;
				Parameters.Variables.coins = PlayerPrefs.GetInt("coins");
				// Time left earns nothing here. Example: 3 backflips and 4 circles give 30 + 40 +
				// 10 = 80 coins.
				Parameters.Variables.coins += (Parameters.Variables.BackFlipCount*10) + (Parameters.Variables.CollectedCircles) *10 + (10);
				PlayerPrefs.SetInt("coins",Parameters.Variables.coins);
			}
			
			// Stops the snapshot refresh at the end of Update, so the panel counts down frozen
			// values.
			GameOverCheck = true;
			GameOver.SetActive(true);
			
			GameOverBackFips.GetComponent<Text>().text ="BackFlips : "+ backflipcount;
			GameOverCircles.GetComponent<Text>().text = "Circles : "+ circlescount;
			GameOverScore.GetComponent<Text>().text = "Coins : "+GameScore;
			frametimer++;
			if(frametimer%3==0)
			{
				
				// Same stepping as the victory count-up, minus the time stage. With 3 backflips
				// and 4 circles it reaches 30, then 70, then 80.
				if(GameScore<(Parameters.Variables.BackFlipCount*10) && backflipcount>0)
				{
					backflipcount--;
					GameScore+=10;
				}
				else if(GameScore<(Parameters.Variables.BackFlipCount*10)+((Parameters.Variables.CollectedCircles*10)) && circlescount>0)
				{
					circlescount--;
					GameScore+=10;
				}
				else if(GameScore<(Parameters.Variables.BackFlipCount*10) + (Parameters.Variables.CollectedCircles *10) + (10))
				{
					GameScore+=10;
				}
			}
			// Checks the providers in a different order from the victory branch.
			if(!AdRequested)
			{
				AdMob.StartAdMob();
				AdRequested=true;
				print("ChartboostSDK.CBExternal.hasInterstitial(ChartboostSDK.CBLocation.Default)  " + ChartboostSDK.CBExternal.hasInterstitial(ChartboostSDK.CBLocation.Default));
				if(ChartboostSDK.CBExternal.hasInterstitial(ChartboostSDK.CBLocation.Default))
				{
					ChartboostSDK.CBExternal.showInterstitial(ChartboostSDK.CBLocation.Default);
				}
				else if(HZInterstitialAd.isAvailable("menu"))
				{
					HZInterstitialAd.show("menu");
				}
				else
				{
					LeadBoltWrapper.LoadInterstitial();
				}
			}

			if(Input.GetKeyDown(KeyCode.Escape))
			{
				Application.LoadLevel("LevelSelectionScene");
			}
			
		}
		
		// Copies live values each frame until an ending freezes them for the count-up.
		if (GameOverCheck == false && VictoryInitiated == false) {
			
			timeleft = (int)TimerObject.GetComponent<TimerScript> ().Timing;
			circlescount = Parameters.Variables.CollectedCircles;
			backflipcount = Parameters.Variables.BackFlipCount;
		}
	}
	/// <summary>
	/// Hides Arrow, then after 4 scaled seconds pauses the background audio and sets
	/// CrashingGameOver. The next Update then shows the game-over panel.
	/// </summary>
	IEnumerator WaitForGameOver()
	{
		Arrow.SetActive (false);
		yield return new WaitForSeconds (4f);
		
		MainCamera.GetComponent<AudioSource>().Pause();
		CrashingGameOver = true;
	}
	
	
	/// <summary>
	/// Stops the camera's RotateCamera component after 6.5 scaled seconds.
	/// </summary>
	IEnumerator WaitForCamStop()
	{
		yield return new WaitForSeconds (6.5f);
		
		MainCamera.GetComponent<RotateCamera>().enabled = false;
	}
	
	
	IEnumerator waitforad()
	{
		yield return new WaitForSeconds (3f);
	}
	
	/// <summary>
	/// Freezes time, shows the mission panel and unlocks the next level by writing "Level{n+1}" =
	/// 1, which LevelSelectionScript reads. Example: finishing level 4 writes Level5. Level 15
	/// unlocks nothing.
	/// </summary>
	void FinishGame()
	{
		Rateus.SetActive (false);
		Arrow.SetActive (false);
		VictoryInitiated = true;
		Time.timeScale = 0;

		MissionComplete.SetActive(true);
		
		if(PlayerPrefs.GetInt("CurrentLevel")!=15)
		{
			var levelnoupdate = PlayerPrefs.GetInt("CurrentLevel")+1;
			PlayerPrefs.SetInt("Level"+levelnoupdate,1);			//level selection
		}
		
	}

	/// <summary>
	/// Places Player and sets TimeLimit for levels 1 to 15. Rotate turns Player relative to its
	/// current rotation. Levels 2, 5, 6, 8, 10, 12 and 14 set RateUs only while the saved "RateUs"
	/// key is 0; otherwise it keeps its default false. Level 21 hides the timer and arrow, and any
	/// other number changes nothing.
	/// </summary>
	private void SetUpLevel()
	{
		switch(PlayerPrefs.GetInt("CurrentLevel"))
		{
		case 1:
			Player.transform.position = new Vector3(670, -107, -350.0f);
			Player.transform.Rotate (0, 90, 0, Space.Self);
			Parameters.Constants.TimeLimit = 35.0f;
			RateUs = false;
			break;
		case 2:
			
			Player.transform.position = new Vector3(1516, -107, -358.0f);
			Parameters.Constants.TimeLimit = 55f;
			if(PlayerPrefs.GetInt("RateUs")==0)
			{
				RateUs = true;
			}
			break;
		case 3:
			Player.transform.position = new Vector3(81, -107, -282.6f);
			Parameters.Constants.TimeLimit = 35.0f;
			RateUs = false;
			break;
		case 5:
			Player.transform.position = new Vector3(2551.9f, -107, 797.9f);
			Parameters.Constants.TimeLimit = 85.0f;
			if(PlayerPrefs.GetInt("RateUs")==0)
			{
				RateUs = true;
			}
			break;
		case 4:
			Player.transform.position = new Vector3(1123.5f, -107, 657.3f);
			Parameters.Constants.TimeLimit = 45.0f;
			RateUs = false;
			break;
		case 6:
			Player.transform.position = new Vector3(2031.7f, -107, -340.9f);
			Parameters.Constants.TimeLimit = 50.0f;
			if(PlayerPrefs.GetInt("RateUs")==0)
			{
				RateUs = true;
			}
			break;
		case 7:
			Player.transform.position = new Vector3(-428.1f, -107, 62.0f);
			Parameters.Constants.TimeLimit = 85.0f;
			RateUs = false;
			break;
		case 8:
			Player.transform.position = new Vector3(73, -107, 1101.0f);
			Player.transform.Rotate (0, 90, 0, Space.Self);
			Parameters.Constants.TimeLimit = 80.0f;
			if(PlayerPrefs.GetInt("RateUs")==0)
			{
				RateUs = true;
			}
			break;
		case 9:
			Player.transform.position = new Vector3(-426.0f, -107, 1448.9f);
			Parameters.Constants.TimeLimit = 95.0f;
			Player.transform.Rotate (0, 90, 0, Space.Self);
			RateUs = false;
			break;
		case 10:
			Player.transform.position = new Vector3(608.15f, -107, -224.89f);
			Parameters.Constants.TimeLimit = 75.0f;
			if(PlayerPrefs.GetInt("RateUs")==0)
			{
				RateUs = true;
			}
			break;
		case 11:
			Parameters.Constants.TimeLimit = 70.0f;
			Player.transform.Rotate (0, 90, 0, Space.Self);
			Player.transform.position = new Vector3(563.7f, -34f, 955.4f);
			RateUs = false;
			break;
		case 12:
			Player.transform.position = new Vector3(342.0f, 39, 335.0f);
			Player.transform.Rotate (0, 90, 0, Space.Self);
			Parameters.Constants.TimeLimit = 65.0f;
			if(PlayerPrefs.GetInt("RateUs")==0)
			{
				RateUs = true;
			}
			break;
		case 13:
			Player.transform.position = new Vector3(-257.2f, 39, 418.9f);
			Parameters.Constants.TimeLimit = 80.0f;
			Player.transform.Rotate (0, 90, 0, Space.Self);
			RateUs = false;
			break;
		case 14:
			Player.transform.position = new Vector3(2315.65f, 115.67f, 834.31f);
			Parameters.Constants.TimeLimit = 60.0f;
			Player.transform.Rotate (0f, -28.4f, 0, Space.Self);
			if(PlayerPrefs.GetInt("RateUs")==0)
			{
				RateUs = true;
			}
			break;
		case 15:
			Player.transform.position = new Vector3(-282.3f, 38, 1231.3f);
			Parameters.Constants.TimeLimit = 105.0f;
			Player.transform.Rotate (0, 90, 0, Space.Self);
			RateUs = false;
			break;
		case 21:
			
			TimerObject.transform.gameObject.SetActive(false);
			freeroaming = true;
			Arrow.SetActive (false);
			break;
		default:
			break;
			
		}
	}
}
