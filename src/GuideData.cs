/*
 * Holds the settings for one guide step as public fields: text, position and size, button
 * rectangle, time scale, highlight target and click behaviour. getGuideDataList builds a list of
 * these steps from JSON text. It turns the text into a DataTable with JsonManagerHelper and maps
 * the rows to GuideData objects with ToolsUtil. ToString lists every field in a single line for
 * logging.
 */
using UnityEngine;
using System.Collections.Generic;

public class GuideData : MonoBehaviour {
	public int id;
	public string description;
	public float descriptionPosition_X;
	public float descriptionPosition_Y;
	public bool isShowDescription;
	public float description_Width;
	public float description_Height;
	public float button_PosX;
	public float button_PosY;
	public int button_Width;
	public int button_Height;
	public float timeScale;
	public bool isCanSkipOnClickScreen;
	public string hightLightComponentPath;
	public bool isClickComponentFun;
	public List<GuideData> getGuideDataList(string jsontext){
		List<GuideData> list = ToolsUtil.parseDataTableToList<GuideData>(new GuideData() , JsonManagerHelper.parseStringToDataTable(jsontext)) ;		
		return list;
	}
	public override string ToString ()
	{
		return "id="+id+",description="+description+",descriptionPosition_X="+descriptionPosition_X+",descriptionPosition_Y="+descriptionPosition_Y+
				",isShowDescription="+isShowDescription+",description_Width="+description_Width+",description_Height="+description_Height+
				",button_PosX="+button_PosX+",button_PosY="+button_PosY+",button_Width="+button_Width+
				",button_Height="+button_Height+",timeScale="+timeScale+",isCanSkipOnClickScreen="+isCanSkipOnClickScreen+
				",hightLightComponentPath="+hightLightComponentPath+",isClickComponentFun="+isClickComponentFun;

	}
}
