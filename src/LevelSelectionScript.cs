/*
 * Drives a three-page level-selection menu with five levels per page. Start restores time, opens
 * page one and shows each level button whose "Level{n}" key is 1, switching to page two or three
 * when level 6 or 11 is unlocked. Buttons call StartLevel, which dispatches on the button's
 * GameObject name. A level button saves CurrentLevel and shows the loading screen, whose bar
 * Update fills; three seconds later waitforloading loads one of two scenes. next and previous
 * change pages by toggling the page panels, lock icons and level buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class LevelSelectionScript : MonoBehaviour 
{
	/// <summary>
	/// Panel for page two (levels 6 to 10); the next field is page three (levels 11 to 15).
	/// </summary>
	public GameObject LevelSelctionScreen6;
	public GameObject LevelSelctionScreen11;
	/// <summary>
	/// Level n's button sits at index n - 1; LevelLocks uses the same indexing.
	/// </summary>
	public GameObject[] Level;
	public GameObject[] LevelLocks;
	public GameObject Locked;
	public bool BGSound = true;
	public Slider LoadingBar;
	public GameObject LoadingScreen;
	/// <summary>
	/// Current page, 1 to 3; next and previous act only on certain values.
	/// </summary>
	private int selectedscreen  = 1;
	private int selectedlevel;
	/// <summary>
	/// Frame counter used to pace the loading bar.
	/// </summary>
	private int fcount;


	void Start () 
	{
		// The game scene can be left with timeScale still at 0, which would stall waitforloading's
		// timer.
		Time.timeScale = 1;
		Parameters.Variables.Loading = 0;
		// Stretches the loading screen and both page panels to this object's size.
		LoadingScreen.GetComponent<RectTransform> ().sizeDelta = GetComponent<RectTransform> ().sizeDelta;
		LevelSelctionScreen6.GetComponent<RectTransform> ().sizeDelta = GetComponent<RectTransform> ().sizeDelta;
		LevelSelctionScreen11.GetComponent<RectTransform> ().sizeDelta = GetComponent<RectTransform> ().sizeDelta;
		// Level 1 is always unlocked.
		PlayerPrefs.SetInt ("Level1", 1);
		LoadingScreen.SetActive (false);

		Level[0].SetActive(true);
		// Walks levels 1 to 15 in order. Example: with Level1 to Level7 set, i = 6 opens page two
		// with its five lock icons, and buttons 1 to 7 end up active.
		for(int i=1;i<16;i++)
		{
			if(PlayerPrefs.HasKey("Level"+i) && PlayerPrefs.GetInt("Level"+i)==1)
			{
				if(i==6)
				{
					selectedscreen  =2;
					LevelLocks[5].SetActive(true);
					LevelLocks[6].SetActive(true);
					LevelLocks[7].SetActive(true);
					LevelLocks[8].SetActive(true);
					LevelLocks[9].SetActive(true);
					LevelSelctionScreen6.SetActive(true);
				}
				if(i==11)
				{
					selectedscreen  =3;
					LevelLocks[10].SetActive(true);
					LevelLocks[11].SetActive(true);
					LevelLocks[12].SetActive(true);
					LevelLocks[13].SetActive(true);
					LevelLocks[14].SetActive(true);
					LevelSelctionScreen11.SetActive(true);
				}
				Level[i-1].SetActive(true);
				selectedlevel++;
			}
		}
		// A missing key reads as 0 and pauses the music; values other than 0 and 1 leave it as it
		// is.
		if(PlayerPrefs.GetInt("sound")==1)
		{
			audio.Play();
		}
		else if(PlayerPrefs.GetInt("sound")==0)
		{
			audio.Pause();
			
		}
	}
	/// <summary>
	/// Runs on scaled time, which Start set to 1. Levels 11 and up load the "Level1" scene; lower
	/// levels load "Level". The loaded scene reads CurrentLevel from PlayerPrefs.
	/// </summary>
	IEnumerator waitforloading()
	{
		yield return new WaitForSeconds (3f);
		if(PlayerPrefs.GetInt("CurrentLevel")>=11)
		{
			Application.LoadLevel("Level1");
		}
		else{
			Application.LoadLevel("Level");
		}
		
	}
	/// <summary>
	/// Dispatches on the clicked button's GameObject name; a name with no case does nothing. Each
	/// level case stores CurrentLevel before starting the load, so the saved value is in place when
	/// the scene loads.
	/// </summary>
	public void StartLevel(Button btn) 
	{		

		switch (btn.name)
		{
			case "Level1":
				PlayerPrefs.SetInt("CurrentLevel",1);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level2":
				PlayerPrefs.SetInt("CurrentLevel",2);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level3":
				
				PlayerPrefs.SetInt("CurrentLevel",3);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level4":	
				
				PlayerPrefs.SetInt("CurrentLevel",4);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level5":
				
				PlayerPrefs.SetInt("CurrentLevel",5);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level6":
				PlayerPrefs.SetInt("CurrentLevel",6);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level7":
				PlayerPrefs.SetInt("CurrentLevel",7);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level8":
				PlayerPrefs.SetInt("CurrentLevel",8);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level9":
				PlayerPrefs.SetInt("CurrentLevel",9);
				LoadingBar.gameObject.SetActive(true);
				LoadingScreen.SetActive (true);
				StartCoroutine(waitforloading());
				break;
			case "Level10":
				PlayerPrefs.SetInt("CurrentLevel",10);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level11":
				PlayerPrefs.SetInt("CurrentLevel",11);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());

				break;
			case "Level12":
				PlayerPrefs.SetInt("CurrentLevel",12);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level13":
				PlayerPrefs.SetInt("CurrentLevel",13);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level14":
				PlayerPrefs.SetInt("CurrentLevel",14);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			case "Level15":
				PlayerPrefs.SetInt("CurrentLevel",15);
				LoadingScreen.SetActive (true);
				LoadingBar.gameObject.SetActive(true);
				StartCoroutine(waitforloading());
				break;
			// Leaves straight away, with no loading screen.
			case "Back":
				Application.LoadLevel("MainMenuScene");
				break;
			case "next":
				next();
				break;
			case "previous":
				previous();
				break;


		}
	}
	/// <summary>
	/// Moves from page one to two, or from two to three; on page three it does nothing. It shows
	/// all five lock icons of the new page, then activates each button whose key is 1. Locked is
	/// hidden as soon as one of them is unlocked. Buttons from the earlier page are left as they
	/// are.
	/// </summary>
	private void next()
	{
		if(selectedscreen == 1)
		{
			LevelSelctionScreen6.SetActive(true);
			selectedscreen = 2;

			LevelLocks[5].SetActive(true);
			if(PlayerPrefs.GetInt("Level6")==1)
			{
				Locked.SetActive(false);
				Level[5].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[5].SetActive(false);
				selectedlevel++;
			}
			LevelLocks[6].SetActive(true);
			if(PlayerPrefs.GetInt("Level7")==1)
			{
				Locked.SetActive(false);
				Level[6].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[6].SetActive(false);
				selectedlevel++;
			}
			LevelLocks[7].SetActive(true);
			if(PlayerPrefs.GetInt("Level8")==1)
			{
				Locked.SetActive(false);
				Level[7].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[7].SetActive(false);
				selectedlevel++;
			}
			LevelLocks[8].SetActive(true);
			if(PlayerPrefs.GetInt("Level9")==1)
			{
				Locked.SetActive(false);
				Level[8].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[8].SetActive(false);
				selectedlevel++;
			}
			LevelLocks[9].SetActive(true);
			if(PlayerPrefs.GetInt("Level10")==1)
			{
				Locked.SetActive(false);
				Level[9].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[9].SetActive(false);
				selectedlevel++;
			}
		
		}
		else if(selectedscreen == 2)
		{
		   // Same pattern for levels 11 to 15; the page-two panel and its items stay active
		   // underneath.
		   LevelSelctionScreen11.SetActive(true);
		   selectedscreen = 3;
		   LevelLocks[10].SetActive(true);
		   if(PlayerPrefs.GetInt("Level11")==1)
			{
				Locked.SetActive(false);
				Level[10].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[10].SetActive(false);
				selectedlevel++;
			}
			LevelLocks[11].SetActive(true);
			if(PlayerPrefs.GetInt("Level12")==1)
			{
				Locked.SetActive(false);
				Level[11].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[11].SetActive(false);
				selectedlevel++;
			}
		   LevelLocks[12].SetActive(true);
		   if(PlayerPrefs.GetInt("Level13")==1)
			{
				Locked.SetActive(false);
				Level[12].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[12].SetActive(false);
				selectedlevel++;
			}
			LevelLocks[13].SetActive(true);
			if(PlayerPrefs.GetInt("Level14")==1)
			{
				Locked.SetActive(false);
				Level[13].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[13].SetActive(false);
				selectedlevel++;
			}
			LevelLocks[14].SetActive(true);
			if(PlayerPrefs.GetInt("Level15")==1)
			{
				Locked.SetActive(false);
				Level[14].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[14].SetActive(false);
				selectedlevel++;
			}

		}
	}
	/// <summary>
	/// From page three it hides the page-three panel, lock icons and buttons, then re-checks the
	/// level 6 to 10 buttons. Page-two lock icons are not touched, so they stay as next or Start
	/// left them. On page one it does nothing.
	/// </summary>
	private void previous()
	{
		if(selectedscreen==3)
		{
			LevelSelctionScreen11.SetActive(false);
			LevelSelctionScreen6.SetActive(true);
			selectedscreen = 2;
			LevelLocks[10].SetActive(false);
			Level[10].SetActive(false);
			LevelLocks[11].SetActive(false);
			Level[11].SetActive(false);
			LevelLocks[12].SetActive(false);
			Level[12].SetActive(false);
			LevelLocks[13].SetActive(false);
			Level[13].SetActive(false);
			LevelLocks[14].SetActive(false);
			Level[14].SetActive(false);
			if(PlayerPrefs.GetInt("Level6")==1)
			{
				Locked.SetActive(false);
				Level[5].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[5].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level7")==1)
			{
				Locked.SetActive(false);
				Level[6].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[6].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level8")==1)
			{
				Locked.SetActive(false);
				Level[7].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[7].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level9")==1)
			{
				Locked.SetActive(false);
				Level[8].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[8].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level10")==1)
			{
				Locked.SetActive(false);
				Level[9].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[9].SetActive(false);
				selectedlevel++;
			}
			
		}
		else if(selectedscreen == 2)
		{
			// Going back to page one hides both page panels and every page-two item, then
			// re-checks the level 1 to 5 buttons.
			LevelSelctionScreen11.SetActive(false);
			LevelSelctionScreen6.SetActive(false);
			selectedscreen = 1;
			LevelLocks[5].SetActive(false);
			Level[5].SetActive(false);
			LevelLocks[6].SetActive(false);
			Level[6].SetActive(false);
			LevelLocks[7].SetActive(false);
			Level[7].SetActive(false);
			LevelLocks[8].SetActive(false);
			Level[8].SetActive(false);
			LevelLocks[9].SetActive(false);
			Level[9].SetActive(false);
			if(PlayerPrefs.GetInt("Level1")==1)
			{
				Locked.SetActive(false);
				Level[0].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[0].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level2")==1)
			{
				Locked.SetActive(false);
				Level[1].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[1].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level3")==1)
			{
				Locked.SetActive(false);
				Level[2].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[2].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level4")==1)
			{
				Locked.SetActive(false);
				Level[3].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[3].SetActive(false);
				selectedlevel++;
			}
			if(PlayerPrefs.GetInt("Level5")==1)
			{
				Locked.SetActive(false);
				Level[4].SetActive(true);
				selectedlevel++;
			}
			else
			{
				Level[4].SetActive(false);
				selectedlevel++;
			}

		}
	}
	/// <summary>
	/// While the loading screen is active, the bar rises by 1 every second frame until it reaches
	/// 100. The bar counts frames, so it is not tied to the three-second wait in waitforloading.
	/// </summary>
	void Update()
	{
		fcount++;
		if (fcount % 2 == 0 && LoadingBar.value < 100 && LoadingScreen.activeSelf) {
			LoadingBar.value = LoadingBar.value+1;
				}

		// Works even during loading and returns to the main menu.
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Application.LoadLevel("MainMenuScene");
		}
	}
}
