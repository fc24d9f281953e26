using UnityEngine;

public class MainScreenCarStyle : MonoBehaviour {

    public GameObject editorCarPlate;
    public GameObject carPlateStyle;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
    /// <summary>
    /// Shows the plate editor and hides the style panel; the two are kept mutually exclusive by
    /// CarPlateStyle below.
    /// </summary>
    public void EditorCarPlate()
    {
        editorCarPlate.SetActive(true);
        carPlateStyle.SetActive(false);
    }
    public void CarPlateStyle()
    {
        editorCarPlate.SetActive(false);
        carPlateStyle.SetActive(true);
    }
}
