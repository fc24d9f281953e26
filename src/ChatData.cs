using System.Collections.Generic;
using Newtonsoft.Json;

/// <summary>
/// One line of a story dialogue (Resources JsonFile/mapChatJson/*): who speaks (peopleId 0 or 1),
/// the words, the speaker's icon sprite, and the side it is shown on.
/// </summary>
public class ChatData
{
	public int peopleId;
	public string peopleChatWord;
	public string peopleIcon;
	public bool isLeft;

	/// <summary>
	/// json is an array of lines, e.g. [{"peopleId":0,"peopleChatWord":"...","peopleIcon":"...","isLeft":true}].
	/// </summary>
	public List<ChatData> getChatList (string json)
	{
		return JsonConvert.DeserializeObject<List<ChatData>> (json);
	}
}
