using UnityEngine;

public class CollectCircle : MonoBehaviour {

	bool taken = false;

	// Use this for initialization
	void Start () {
		taken = false;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	//Collecting circles when the body hits the collider of the circle
	void OnTriggerEnter(Collider anyobject)
	{
		// Only an object named "Body" collects; hiding the ring stops further triggers, so it
		// counts once.
		if(anyobject.transform.name=="Body")
		{
			Parameters.Variables.CollectedCircles +=1;
			this.gameObject.SetActive(false);
		}
	}
}
