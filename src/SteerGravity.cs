/*
 * Each frame, writes the accelerometer's x tilt to RacingUI as the steer value, with its sign
 * flipped when y is positive.
 */
using UnityEngine;


public class SteerGravity : MonoBehaviour {

	void Update()
	{
			if (Input.acceleration.y > 0)
			{
				RacingUI.instance.nSteerValue = -Input.acceleration.x;			
			}
			else
			{
				RacingUI.instance.nSteerValue = Input.acceleration.x;
			}
	}	
}
