using UnityEngine;

/// <summary>
/// Spins the camera's parent around Y using a velocity fed by horizontal drags. Vertical drags move
/// the camera height within newCameraLocalMin..Max. Android reads the first touch with fixed
/// scales; other platforms read the mouse with the inspector scales.
/// </summary>
public class CarRotateCamera : MonoBehaviour {
	
	public float rollSpeed = 0.5f;
	private float yAxisRotationalVelocity;
	public  float hScrollSpeed = 20f;
	public  float vScrollSpeed = 2f;
	private  bool goodTouchLastTick = false;
	private Vector3 touchLastUpdate = new Vector3(-1,-1);
	
	public float newCameraLocalMin = 0.25f;
	public float newCameraLocalMax = 1.5f;
	
	private GameObject target;
	/// <summary>
	/// The target is re-read on every enable, so it follows the car currently selected in
	/// MainScreenSelectCar.
	/// </summary>
	void OnEnable(){
		target = MainScreenSelectCar.instance.CarsObj[MainScreenSelectCar.instance.carOrder];
	}

	void Start () {
		Vector3 PullPoint=transform.localEulerAngles;

	}
	void Update()
	{
		if (Application.platform == RuntimePlatform.Android) {
			// Inside (-0.1, 0.1) the velocity is pushed away from zero by 2.5 per second, and zero
			// itself goes negative, so a slow spin remains. Outside that band it is multiplied by
			// rollSpeed each frame, e.g. 4 → 2 → 1 at 0.5.
			if (yAxisRotationalVelocity <= 0 && yAxisRotationalVelocity  > -0.1f) {
				yAxisRotationalVelocity -= Time.deltaTime * 2.5f;
			} else if (yAxisRotationalVelocity > 0 && yAxisRotationalVelocity  < 0.1f) {
				yAxisRotationalVelocity += Time.deltaTime * 2.5f;
			} else {
				// 旋转速度衰减
				yAxisRotationalVelocity = yAxisRotationalVelocity * rollSpeed;
			}
			if (Input.touchCount > 0) {
				Vector2 touchPosition = Input.GetTouch(0).position;
				
				// Processes the touch drag controls
				// If touch is < boundary then ignore it - it's a click on the navigation widget
				if (touchPosition.y < Screen.height * 0.25f) {
					// Frames in the bottom quarter apply no drag, but their position is still
					// recorded below.
					goodTouchLastTick = false;
				}
				
				// Got a good touch
				if (goodTouchLastTick) {
					// Scale the scrolling to a percentage of the screen width/height
					float hScrollPercent = 20f;
					float vScrollPercent = 2f;
					
					// Calculates horizontal movement
					float newOrbitRotation = ((touchPosition.x - touchLastUpdate.x) / Screen.width) * hScrollPercent;
					
					// Orients variable to the same way the camera is pointing for movement purposes
					Vector3 touchDelta2 = new Vector3(0, newOrbitRotation, 0);
					yAxisRotationalVelocity += touchDelta2.y;
					
					// Calculates vertical movement
					float newVerticalMovement = ((touchPosition.y - touchLastUpdate.y) / Screen.height) * vScrollPercent;
					// Dragging up lowers the camera. A 10% upward drag at scale 2 and 60 fps moves
					// it 0.1·2·100/60 ≈ 0.33 units before clamping.
					Vector3 pos = transform.localPosition - new Vector3(0, newVerticalMovement, 0)  * Time.deltaTime * 100 ;
					
					pos.y = Mathf.Clamp(pos.y ,newCameraLocalMin,newCameraLocalMax);
					
					transform.localPosition = pos;
				}
				
				// Registers this touch position for the next update
				touchLastUpdate = touchPosition;
				
				// Sets tick of real movement
				goodTouchLastTick = true;
			} else {
				goodTouchLastTick = false;
			}
			
			//将目标相机父对象的自转量设置为每帧开始时的 欧拉自转量 加上 水平方向（Y轴）自转量，即自身旋转
			transform.parent.transform.rotation = Quaternion.Euler(		0, 	  transform.parent.transform.rotation.eulerAngles.y + yAxisRotationalVelocity, 		0);
			
			//相机朝向目标车辆坐标 并将车位于中心偏上的点（使车置于画面聚焦区）
			transform.LookAt(target.transform.position+ new Vector3(0,(1-transform.localPosition.y*0.25f)*0.5f,0) , Vector3.up);
			
		}
		else{
		if (yAxisRotationalVelocity <= 0 && yAxisRotationalVelocity  > -0.1f) {
			yAxisRotationalVelocity -= Time.deltaTime * 2.5f;
		} else if (yAxisRotationalVelocity > 0 && yAxisRotationalVelocity  < 0.1f) {
			yAxisRotationalVelocity += Time.deltaTime * 2.5f;
		} else {
			// 旋转速度衰减
			yAxisRotationalVelocity = yAxisRotationalVelocity * rollSpeed;
		}
		if ( Input.GetMouseButton(0)) {
			Vector2 touchPosition = Input.mousePosition;
			
			// Processes the touch drag controls
			// If touch is < boundary then ignore it - it's a click on the navigation widget
			if (touchPosition.y < Screen.height * 0.25f) {
				goodTouchLastTick = false;
			}
			
			// Got a good touch
			if (goodTouchLastTick) {
				// Scale the scrolling to a percentage of the screen width/height
				float hScrollPercent = hScrollSpeed;
				float vScrollPercent = vScrollSpeed;
				
				// Calculates horizontal movement
				float newOrbitRotation = ((touchPosition.x - touchLastUpdate.x) / Screen.width ) * hScrollPercent;
				
				// Orients variable to the same way the camera is pointing for movement purposes
				Vector3 touchDelta2 = new Vector3(0, newOrbitRotation, 0);
				yAxisRotationalVelocity += touchDelta2.y;
				
				// Calculates vertical movement
				float newVerticalMovement =((touchPosition.y - touchLastUpdate.y) / Screen.height) * vScrollPercent;
				Vector3 pos = 	transform.localPosition - new Vector3(0, newVerticalMovement, 0)  * Time.deltaTime * 100 ;
				
				pos.y = Mathf.Clamp(pos.y ,newCameraLocalMin,newCameraLocalMax);
				
				transform.localPosition = pos;
			}
			
			// Registers this touch position for the next update
			touchLastUpdate = touchPosition;
			
			// Sets tick of real movement
			goodTouchLastTick = true;
		} else {
			// 保证只依照最后一次移动的方向进行匀减运动
			goodTouchLastTick = false;
		}
		
		//将目标相机父对象的自转量设置为每帧开始时的 欧拉自转量 加上 水平方向（Y轴）自转量，即自身旋转
		transform.parent.transform.rotation = Quaternion.Euler(		0, 	  transform.parent.transform.rotation.eulerAngles.y + yAxisRotationalVelocity, 		0);

		//相机朝向目标车辆坐标 并将车位于中心偏上的点（使车置于画面聚焦区）
		transform.LookAt(target.transform.position+ new Vector3(0,(1-transform.localPosition.y*0.25f)*0.5f,0) , Vector3.up);
		
		
		}
	}
}
