/// <summary>
/// Plain record for one row of the police-car table, filled by TrackPoliceCarDataHelper through
/// ToolsUtil's table mapping. map_id links it to TrackData.id, and ToString prints every field,
/// formatting arrays through ToolsUtil.
/// </summary>
public class TrackPoliceCarData
{
    public int id;
    public int map_id;
    public string police_1;
    public int[] parameter_1;
    public float[] parameter_2;
    public float[] parameter_3;
    /// <summary>
    /// 构造函数
    /// </summary>
    public TrackPoliceCarData()
    {
    }
    /// <summary>
    /// 便于日志输出都已打印
    /// </summary>
    public override string ToString()
    {
        return "id=" + id
            + ",map_id=" + map_id
            + ",police_1=" + police_1
            + ",parameter_1=" + ToolsUtil.paresObjectArrayToString<int>(parameter_1)
            + ",parameter_2=" + ToolsUtil.paresObjectArrayToString<float>(parameter_2)
            + ",parameter_3=" + ToolsUtil.paresObjectArrayToString<float>(parameter_3);
    }

}
