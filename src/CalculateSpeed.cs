using UnityEngine;
using System.Collections;

public class CalculateSpeed : MonoBehaviour {


public float trainspeed= 0f;
public GameObject RedLights;
public GameObject BlueLights;
public GameObject HeadLight1;
public GameObject HeadLight2;
bool red = true;
bool blue =false;
bool locking = true;
/// <summary>
/// False for one second after a bump, so hits in that window start no new wait.
/// </summary>
bool collide =true;
int ftimer;

void Start()
{
	ftimer =0;
}

//If collided with anything other than the terrain or Mesh1, wait for a second before reacting to collisions again
void OnCollisionEnter (Collision anyobject)
{
	if(collide)
	{
	// Objects named "Terrain" or "Mesh1" never start the pause.
	if(anyobject.transform.name != "Terrain" && anyobject.transform.name != "Mesh1")
		StartCoroutine(waitforme());

	}
}

//wait for a second
IEnumerator waitforme()
{
	collide = false;
	yield return new WaitForSeconds (1);
	collide =true;
}

//alternating lights and head lights
void Update()
{
	// Counts frames, so flashing depends on frame rate: at 60 fps colours toggle 20 times a
	// second.
	ftimer++;
		if(red)
		{
			//lights with red light
			if(ftimer %3 ==0)
			LightsOnOff();
			// to cntrol the delay between iteration
			if(locking) {
				// Only one switch coroutine runs at a time, so the colour changes every two
				// seconds.
				StartCoroutine(waitforligths());
				locking = false;
			}
		}
		else if(blue) //lights with blue lights
		{
			if(ftimer %3 ==0)
			LightsOnOff();
			// to cntrol the delay between iteration
			if(locking) {
				StartCoroutine(waitforligths());
				locking = false;
			}

		}

		if(ftimer%9==0)
		HeadLightsOnOff();
}


// to wait for some time between iteration
IEnumerator waitforligths()
{
	yield return new WaitForSeconds(2);
	
		if(red)//switching from red lights to blue lights
		{
			red = false;
			blue = true;
			
		}
		else if(blue)//switching from blue lights to red lights
		{
			blue = false;
			red =true;
			
		}
		locking = true;
}


// to alternate head  lights
void HeadLightsOnOff()
{
	if(HeadLight1.activeSelf)
	{
		HeadLight1.SetActive(false);
		HeadLight2.SetActive(true);
	}
	else
	{
		HeadLight2.SetActive(false);
		HeadLight1.SetActive(true);
	}
}

// to alternate between red lights and blue lights
void LightsOnOff()
{
	if(red)
	{
		BlueLights.SetActive(false);
		if(RedLights.activeSelf)
		{
			RedLights.SetActive(false);
			
		}
		else
		{
			RedLights.SetActive(true);
			
		}
	}
	else if(blue)//setting blue lights on
	{
		RedLights.SetActive(false);
		if(BlueLights.activeSelf)
		{
			BlueLights.SetActive(false);
			
		}
		else
		{
			BlueLights.SetActive(true);
			
		}
	}
}

}
