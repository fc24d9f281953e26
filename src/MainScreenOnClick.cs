/*
 * Hides the UI and enables CarRotateCamera on the car camera so the car can be viewed freely;
 * OnClickBack reverses both.
 */
using UnityEngine;

public class MainScreenOnClick : MonoBehaviour {
    public GameObject UiGameObj;
    public GameObject carCamera;
	void Start () {
	    
	}
	void Update () {
	
	}
    public void OnClick()
    {
        UiGameObj.SetActive(false);
        carCamera.GetComponent<CarRotateCamera>().enabled = true;
    }
    public void OnClickBack()
    {
        UiGameObj.SetActive(true);
        carCamera.GetComponent<CarRotateCamera>().enabled = false;
    }
}
