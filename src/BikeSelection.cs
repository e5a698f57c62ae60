using UnityEngine;
using UnityEngine.UI;

public class BikeSelection : MonoBehaviour {
public GameObject[] Bikes;
public GameObject BuyLock;
public GameObject BuyButton;
public GameObject SelectButton;
public GameObject CostText;
public GameObject SelectedText;
public Text Coins;
public GameObject MainMenuUI;
public GameObject BikeSelectionUI;
/// <summary>
/// One-based index of the shown bike; the third bike uses Bikes[2] and the saved key "Bike3".
/// </summary>
private int selectedbike=1;

// Use this for initialization
void Start () {
	// Start shows the first bike as owned without reading its saved key.
	BuyLock.SetActive(false);//set lock false
	BuyButton.SetActive(false);//set buy button false
	CostText.SetActive(false);//set cost false
	//check if the first bike is the selected one
	if(PlayerPrefs.GetInt("SelectedBike")==1)
	{
		SelectedText.SetActive(true);//set to true if selected
	}
	else
		SelectedText.SetActive(false);//set to false if not selected
}

// Update is called once per frame
void Update () {
	//Set the coins  text
	Coins.GetComponent<Text>().text = "Coins : "+PlayerPrefs.GetInt("coins").ToString(); 
	// Reloaded every frame, so Buy and UpdateBikeState use the saved coin count.
	Parameters.Variables.coins = PlayerPrefs.GetInt("coins");
	if(Input.GetKeyDown(KeyCode.Escape))
	{
		BikeSelectionUI.SetActive(false);
		MainMenuUI.SetActive(true);
	}

}

//for all  the buttons
public void PerformAction(UnityEngine.UI.Button button)
{
	// Buttons are matched by object name, so renaming one disconnects it; unknown names do
	// nothing.
	switch(button.name){
	case "Next": //call next button
		NextBike ();
		break;
	case "Previous": //call previous button
		PreviousBike ();
		break;
	case "Play": //call play button
		Play ();
		break;
	case "Back": //call back button
		Back ();
		break;
	case "Select": //call  select button
		Select ();
		break;
	case "Buy": //call buy button
		Buy ();
		break;

			}
}

// Buy button function
void Buy()
{
	// Every bike costs 10000 coins; with fewer, nothing changes.
	if (Parameters.Variables.coins >= 10000)//check if there are enough coins
	{
		PlayerPrefs.SetInt ("Bike" + selectedbike, 1);//set player pref to buy the bike selected
			Parameters.Variables.coins -= 10000;//update the coins count
			PlayerPrefs.SetInt ("coins", Parameters.Variables.coins);//update the player prefs
		BuyLock.SetActive (false);//set lock false
		BuyButton.SetActive (false);//set buy button false
		CostText.SetActive (false);//set cost text false
		SelectButton.SetActive (true);//set select button true
	}

}

//select the  bike
void Select ()
{
	
	PlayerPrefs.SetInt ("SelectedBike", selectedbike);//update the preference to select  a bike

	//udpate the bike selected visibility 
	SelectedText.SetActive(true);
}

//call back button
void Back()
{
	//back thorugh bike selectionUI to MainMenuUI
	BikeSelectionUI.SetActive (false);
	MainMenuUI.SetActive (true);
		
}

//call play button (PLAY GAME SCENE)
void Play()
{
	Application.LoadLevel ("LevelSelectionScene");
}

//function for next button
void NextBike()
{
	//move to the next bike if this is not the last one
	if(selectedbike != Bikes.Length)
	{
		// At the last bike the index stays, but the state below is still refreshed.
		Bikes[selectedbike-1].SetActive(false);
		selectedbike++;
		Bikes[selectedbike-1].SetActive(true);
	}
	UpdateBikeState();
}

//function for previous button
void PreviousBike()
{
	//move to the previous bike if this is not the first one
	if(selectedbike != 1)
	{
		Bikes[selectedbike-1].SetActive(false);
		selectedbike--;
		Bikes[selectedbike-1].SetActive(true);
	}
	UpdateBikeState();
}

//update lock, buy, cost and select visibility for the shown bike
void UpdateBikeState()
{
	// Start from the locked look; the branches below only reveal or hide from here.
	BuyLock.SetActive(true);//set lock true
	BuyButton.SetActive(true);//set buy button true
	CostText.SetActive(true);//set cost true
	SelectButton.SetActive(false);//set select button false
	//show selected text if this bike is the selected one
	if(PlayerPrefs.GetInt("SelectedBike")==selectedbike)
	{
		SelectedText.SetActive(true);
	}
	else
		SelectedText.SetActive(false);
	//unlock when there are enough coins and the bike is not bought yet
	if(Parameters.Variables.coins >= 10000 && PlayerPrefs.GetInt("Bike"+selectedbike)==0)
	{
		// Affordable and not owned: buy button and cost stay shown.
		BuyLock.SetActive(false);
	}
	else if(PlayerPrefs.GetInt("Bike"+selectedbike)==1)//bike already bought
	{
		BuyLock.SetActive(false);
		BuyButton.SetActive(false);
		CostText.SetActive(false);
		SelectButton.SetActive(true);
	}
}
}
