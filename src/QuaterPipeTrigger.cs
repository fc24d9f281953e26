/*
 * Removes the MeshRenderer and MeshFilter from its own object at start, so the object is not drawn
 * in play; the two public thresholds are only set in the Inspector here.
 */
using UnityEngine;

public class QuaterPipeTrigger : MonoBehaviour {
	//===============================================
	//	Public Properties
	//===============================================	
	public float m_fMinVelocityZ;
	public float m_fMinVelocityY;
	//===============================================
	//	MonoBehaviour Methods
	//===============================================	
	void Start()
	{
		ToolsUtil.debugLog("@#$ QuaterPipeTrigger.cs Start() ");
		var pGameObj = this.gameObject;
		var pRenderer = pGameObj.GetComponent<MeshRenderer>();
		var pMeshFilter = pGameObj.GetComponent<MeshFilter>();
		if ( pRenderer != null ){
			// DestroyImmediate removes the component at once instead of at the end of the frame.
			Object.DestroyImmediate(pRenderer);
		}
		if ( pMeshFilter != null ){
			Object.DestroyImmediate(pMeshFilter);
		}
		ToolsUtil.debugLog("@#$ QuaterPipeTrigger.cs Start() end");
	}
}
