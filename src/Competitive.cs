using UnityEngine;

public class Competitive : MonoBehaviour
{

    public GameObject CompetitiveObj;

    public GameObject ComprtitiveObjSlot;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    //玩家点击Slot
    public void OnClickCompetitiveSlot()
    {
        // MapLevel 3 marks the competitive mode; the career and daily-invite slots store 1 and 2.
        PlayerPrefs.SetFloat("MapLevel", 3.0f);
        GameModeSelectManager.instance.ModeNum = 2;

        CompetitiveObj.SetActive(false);
        ComprtitiveObjSlot.SetActive(true);
    }

}
