using UnityEngine;

public class TimerScript : MonoBehaviour {

	//seconds left in the level
	public float Timing;

	// Update is called once per frame
	void Update () {
		//counts game time, so it stops while the game is frozen
		Timing -= Time.deltaTime;
	}
}
