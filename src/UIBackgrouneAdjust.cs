/*
 * Stretches the attached object's scale once on Awake so that a background made for the standard
 * aspect (1280x720 by default) covers a screen of any other aspect.
 */
using UnityEngine;

public class UIBackgrouneAdjust : MonoBehaviour {
	public float standard_width = 1280f;
	public float standard_height = 720;

	void Awake(){

		SetBackgroundSize ();

	}
	
	void SetBackgroundSize(){
		float device_width = Screen.width; 
		float device_height  =  Screen.height; 
		if(transform != null){
			float standard_aspect = standard_width / standard_height;
			float device_aspect = device_width / device_height;
			float f = 0;
			// On a 2400x1080 screen the aspect is 2.22 against 1.78, so x is scaled by about 1.25.
			// A narrower screen scales y instead.
			if(device_aspect > standard_aspect){
				f = device_aspect / standard_aspect;
				transform.localScale = new Vector3(f,1,1);

			}else {
				f = standard_aspect / device_aspect;
				transform.localScale = new Vector3(1,f,1);

			}
		}
	}
}
