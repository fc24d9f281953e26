/*
 * Static helpers that build UI objects from Resources prefabs and place them under named scene
 * objects, plus a quit handler that branches on the app id. A single loading overlay is shared
 * through a static field: OpenLoading creates it and CloseLoading destroys it.
 */
using UnityEngine;
using System;

public class GeneralUtil:MonoBehaviour{
		public static void GeneralNotice(string text,bool isCoinOrDaimon){
			// With no parent assigned, the local scale and position set below are world values at
			// the scene root.
			GameObject obj = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load("GeneralObj/GeneralNoticeFrame"))) as GameObject;			
			obj.transform.localScale = Vector3.one;        
			obj.transform.localPosition = Vector3.zero; 
			obj.GetComponent<GeneralNotice>().SetNoticeMessage(text,isCoinOrDaimon);
		}
		public static void GeneralNotice(){
			GameObject obj = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load("GeneralObj/GeneralButton"))) as GameObject;
			// Assigning transform.parent keeps the world transform, so scale and position are
			// reset afterwards to sit at the parent's origin.
			obj.transform.parent = UnityEngine.GameObject.Find("UI Root").transform;
			obj.transform.localScale = Vector3.one;        
			obj.transform.localPosition = Vector3.zero; 
		}

		/// <summary>
		/// Quits the game. 退出游戏 退出游戏
		/// </summary>
		public static void QuitGameAppId() {
			//退出游戏判断是不是原来游戏
			if(ToolsUtil.getAppid().Equals("9119")||ToolsUtil.getAppid().Equals("9120"))
			{
				ToolsUtil.showQuitGameConfirmDialog();
			}else{
				MainScreenTopDataManager.instance.MainScreenObjs [7].SetActive (true);
			}
		}
		public static bool isWlanLoading;
		static GameObject obj;
		public static void OpenLoading ()
		{
			isWlanLoading = true;
			// Unity's null check is also true once the overlay has been destroyed elsewhere, so a
			// new one is created then; otherwise repeated calls reuse the one instance.
			if(obj == null){
				obj = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Loading/WlanLoading"))) as GameObject;
				obj.transform.parent = GameObject.Find("Container").transform;
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
			}

		}
		public static void CloseLoading() {
			if(obj!=null){
				GameObject.Destroy(obj);
				obj = null;
				isWlanLoading = false;
			}
		}

		public static void PreferFrame(string str){
				GameObject frame = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load("Prefer/ObjPrefer"))) as GameObject;
				frame.transform.localScale = Vector3.one;        
				frame.transform.localPosition = Vector3.zero;
				// SetParent with false keeps the local values already set, so no reset is needed
				// after parenting.
				frame.transform.SetParent(UnityEngine.GameObject.Find("Container").transform, false);
				frame.GetComponent<PreferManager>().SetPreferMessage(str);
		}
}
