/*
 * Shows a dialogue sequence one line at a time. Start reads a JSON text asset from Resources,
 * parses it into a list of ChatData and shows the first entry. Each OnClickDown then advances the
 * shared index id and redraws the label, the speaker name and the left or right portrait. The
 * object destroys itself once the list is exhausted.
 */
using UnityEngine;
using System.Collections.Generic;
[System.Serializable]
public class MainScreenChatManager : MonoBehaviour {
    private List<ChatData> peopleChatDataList;

    public string[] dialouge;//chat data
    private int stringChatNum;//string data
    public UILabel chatLabel;
    public UISprite leftIcon;
    public UISprite rightIcon;
    public UILabel leftPeopleName;
    public UILabel rightPeopleName;
    private int peopleIdLeft;
    private int peopleIdRight;
    private bool isLeft;
    private string[] chatWords;
    private int id;

	void Start () {
        ChatData chatData = new ChatData();
        // Resources.Load returns null if the asset is missing, and reading .text below would then
        // throw.
        TextAsset binAsset = (TextAsset)Resources.Load("JsonFile/mapChatJson/chat1_1");// 从指定路径读取文件
        string chatJson = binAsset.text;
        peopleChatDataList = chatData.getChatList(chatJson);
        SetPeopleChatData(peopleChatDataList);
    }
    /// <summary>
    /// The name comes from the argument, while the word and icon are read from the
    /// peopleChatDataList field; Start passes that field, so both agree. Entry 0 is always drawn on
    /// the left whatever its isLeft flag, and an empty list throws here.
    /// </summary>
    public void SetPeopleChatData(List<ChatData> _peopleChatDataList)
    {
        leftPeopleName.text = GetPeopleName(_peopleChatDataList[0].peopleId);
        chatLabel.text = GetPeopleChatWord(0);
        leftIcon.spriteName = GetPeopleChatIcon(0);
        stringChatNum = 0;
    }
    /// <summary>
    /// Any ID other than 0 gets the second name, so only two speakers can be told apart.
    /// </summary>
    private string GetPeopleName(int ID)
    {
        string name = string.Empty;
        if (ID == 0)
        {
            name = "终 极";
        }
        else
        {
            name = "狂 飙";
        }
        return name;
    }
    /// <summary>
    /// Scans the list for the entry at position ID and returns its text, or an empty string when ID
    /// is out of range.
    /// </summary>
    private string GetPeopleChatWord(int ID)
    {
        string dialouge = string.Empty;
        for (int i = 0; i < peopleChatDataList.Count; i++)
        {
            if (ID == i)
            {
                dialouge = peopleChatDataList[i].peopleChatWord;
            }
        }
        return dialouge;
    }
    private string GetPeopleChatIcon(int ID)
    {
        string icon = string.Empty;
        for (int i = 0; i < peopleChatDataList.Count; i++)
        {
            if (ID == i)
            {
                icon = peopleChatDataList[i].peopleIcon;
            }
        }
        return icon;
    }
	void Update () {
        
    }

    /// <summary>
    /// id starts at 0 to match the entry Start shows, and it is advanced before use. With three
    /// entries, the clicks show entries 1 and 2, and the third click destroys the object.
    /// </summary>
    public void OnClickDown()
    {
        id++;
        if (id >= peopleChatDataList.Count)
        {
            Destroy(gameObject);
        }
        else
        {
            if (peopleChatDataList[id].isLeft == true)
            {
            chatLabel.text = GetPeopleChatWord(id);
            leftIcon.gameObject.SetActive(true);
            rightIcon.gameObject.SetActive(false);
            leftIcon.spriteName = GetPeopleChatIcon(id);
            leftPeopleName.text = GetPeopleName(peopleChatDataList[id].peopleId);
            }
            else
            {
            chatLabel.text = GetPeopleChatWord(id);
            leftIcon.gameObject.SetActive(false);
            rightIcon.gameObject.SetActive(true);
            rightIcon.spriteName = GetPeopleChatIcon(id);
            rightPeopleName.text = GetPeopleName(peopleChatDataList[id].peopleId);
            }
        }
    }
}
