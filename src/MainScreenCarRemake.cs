using UnityEngine;

public class MainScreenCarRemake : MonoBehaviour {

	public GameObject carStyleObj;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void CarPlateCustomized()
	{
		// Panel number 4 is recorded before the style panel opens and this panel hides.
		MainScreenTopButtonManager.instance.panelNum = 4;
		carStyleObj.SetActive(true);
		gameObject.SetActive(false);
	}
}
