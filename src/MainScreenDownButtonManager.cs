/*
 * Drives the bottom bar. Update scrolls a notice label leftward and swaps in the next text from
 * dialog when the label leaves the view. The advertisement button cycles its sprite through
 * totalAdvertisementNum images on each click before opening a web view.
 */
using UnityEngine;

public class MainScreenDownButtonManager : MonoBehaviour {

    public UIButton advertisementButton;
    private int advertisementNum;
    public int totalAdvertisementNum = 3;
    private float advertiseChangeTimeTag = 2f;
    private GameObject advertisePoint;
    private GameObject[] advertisePointClone;
    private float timeTag;

    public UILabel noticeLabel;
    public string[] dialog;
    private int dialogNum;

    void Start () {
        advertisePointClone = new GameObject[totalAdvertisementNum];
        advertisePoint = Resources.Load("MainScreenPrefabs/MainScreenPointPrefab/AdvertisementPoint") as GameObject;
        advertisementNum = 0;
    }
    void OnEnable()
    {
        timeTag = Time.time;
    }
    void Update ()
    {
        if (timeTag < Time.time)
        {
            timeTag = timeTag + advertiseChangeTimeTag;
        }
        // The label moves one unit per frame, so scroll speed follows the frame rate. Past x =
        // -720 it jumps back to x = 720 and shows the next dialog entry, wrapping to index 0 after
        // the last.
        if (noticeLabel.transform.localPosition.x < -720)
        {
            dialogNum++;
            if (dialogNum >= dialog.Length)
            {
                dialogNum = 0;
            }
            noticeLabel.transform.localPosition = new Vector3(720, 6, 0);
            noticeLabel.text = dialog[dialogNum];
        }
        else
        {
            float xpos = noticeLabel.transform.localPosition.x;
            xpos--;
            noticeLabel.transform.localPosition = new Vector3(xpos,
                noticeLabel.transform.localPosition.y, noticeLabel.transform.localPosition.z);
        }
    }
    public void OnClickAdvertisementButton()
    {
        AdvertisementChange();
        timeTag = Time.time + advertiseChangeTimeTag;
        ToolsUtil.showWebView();
    }
    /// <summary>
    /// Advances advertisementNum by one and wraps it: with three images, 0 goes to 1, 1 goes to 2
    /// and 2 goes to 0. The sprite name is then the prefix plus that number.
    /// </summary>
    private void AdvertisementChange()
    {
        for (int i = 0; i < totalAdvertisementNum; i++)
        {
            if (advertisementNum == i)
            {
                advertisementNum = i + 1;
                break;
            }
            else if (advertisementNum == totalAdvertisementNum - 1)
            {
                advertisementNum = 0;
            }
        }
        advertisementButton.GetComponent<UISprite>().spriteName = "car_xuanche_tuiguang" + advertisementNum.ToString();
    }
}
