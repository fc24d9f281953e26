/// <summary>
/// Holds one mission row as merged by MissionHelper from the static and per-user mission tables,
/// with ToString for logging and a fixed column-name list.
/// </summary>
public class MissionData
{
	/// <summary>
	/// missionState stores these values as a plain int; MissionHelper compares it with 0, 1 and 2
	/// directly.
	/// </summary>
	public enum MissionState
	{
		inComplete = 0,
		complete = 1,
		completed = 2,
	}
	public enum MissionType
	{
		daliy = 0,
		achieve = 1,
		active = 2,
	}
	public int id;
	public int missionState;
	public string missionDescript;
	public int targetNum;
	public int nextMissionId;
	public int currentTargetNum;
	public int[] rewardType;
	public int[] rewardNum;
	public int missionTotalLength;
	public int getMissionLength;
	/// <summary>
	/// Matched by MissionHelper.UpdateMissionDataByMissionAttribute to decide which missions an
	/// event advances.
	/// </summary>
	public int missionattribute;
	public int missionType;
	public bool isCompleteed;

    public override string ToString()
    {
        return "id=" + this.id + ",missionState="
            + this.missionState + ",missionDescript="
            + this.missionDescript + ",targetNum =" + this.targetNum 
            + ",missionTotalLength=" + this.missionTotalLength
            + ",rewardType=" + ToolsUtil.paresIntArrayToStringArray(this.rewardType) + ",rewardNum="
            + ToolsUtil.paresIntArrayToStringArray(this.rewardNum) + ",getMissionLength=" + this.getMissionLength
            + ",missionType=" + this.missionType + ",isCompleteed=" + this.isCompleteed + ",missionattribute=" + this.missionattribute;
    }

	/// <summary>
	/// Returns a fixed list that leaves out currentTargetNum, nextMissionId and missionattribute.
	/// </summary>
	public string getColumnsName(){
		return "id,missionState,missionDescript,targetNum,rewardType,rewardNum,missionTotalLength,getMissionLength,missionType,isCompleteed";
	}
	
}
