/// <summary>
/// Reward entry with an id and name; ToString renders them pipe-separated.
/// </summary>
public class LevelRewardData 
{
	public int rewardID;
	public string rewardName;
	
	public override string ToString() {
		return "rewardID=" + rewardID + "|rewardName=" + rewardName;
	}
}
