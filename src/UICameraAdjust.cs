/*
 * On Awake, reads the screen size. Only when the screen is narrower than the standard aspect does
 * it set the attached camera's orthographic size to the ratio between the two aspects.
 */
using UnityEngine;

public class UICameraAdjust : MonoBehaviour 
{ 
	private float device_width = 0f;
	private float device_height = 0f;

	public float standard_width = 1280f;
	public float standard_height = 720f;

	void Awake ()
	{
		device_width = Screen.width; 
		device_height  =  Screen.height;
		           
		SetCameraSize ();
	} 

	void SetCameraSize()
	{ 
		float adjustor = 0f;
		float standard_aspect = standard_width / standard_height;
		float device_aspect = device_width / device_height;

		// Wider or equal screens leave the camera untouched. A 4:3 screen (1.33) against 1.78
		// gives a size of about 1.33.
		if(device_aspect<standard_aspect)
		{ 
			adjustor = standard_aspect/device_aspect; 
			gameObject.GetComponent<Camera>().orthographicSize = adjustor; 
		}

	}
}
