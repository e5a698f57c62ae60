using UnityEngine;

public class RotateCamera : MonoBehaviour {

	//degrees a second
	public float speed = 10f;

	// Update is called once per frame
	void Update () {
		//turn the camera until GameManager switches this off
		transform.Rotate(0, speed*Time.deltaTime, 0, Space.Self);
	}
}
