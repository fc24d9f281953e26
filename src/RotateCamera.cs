/*
 * Orbits the camera around a target by dragging: the parent is turned about the world up axis by a
 * decaying angular velocity, vertical drags move the camera's own local height, and every frame it
 * is aimed just above the target. Android reads the first touch and other platforms the left mouse
 * button, with the same math in both branches.
 */
using UnityEngine;

public class RotateCamera : MonoBehaviour
{

    /// <summary>
    /// Degrees added to the parent's yaw each frame.
    /// </summary>
    private float yAxisRotationalVelocity;
    private Vector3 touchLastUpdate = new Vector3(-1, -1, 0);
    /// <summary>
    /// True when the previous frame had a usable press, so a delta from touchLastUpdate is
    /// meaningful; the first frame of a press only records its position.
    /// </summary>
    private bool goodTouchLastTick;
    private Vector2 touchPos;

    public GameObject target;

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Inside plus or minus 0.1 the speed is pushed away from zero by 2.5 per second, keeping
        // its sign, with zero going negative; outside that band it loses 10% per frame. So after a
        // flick the turn slows to about 0.1 degree per frame and idles there instead of stopping.
        if (yAxisRotationalVelocity <= 0f && yAxisRotationalVelocity > -0.1f) yAxisRotationalVelocity -= Time.deltaTime * 2.5f;
        else if (yAxisRotationalVelocity > 0f && yAxisRotationalVelocity < 0.1f) yAxisRotationalVelocity += Time.deltaTime * 2.5f;
        else yAxisRotationalVelocity = yAxisRotationalVelocity * 0.90f;

        if (Application.platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                touchPos = Input.GetTouch(0).position;
                // Presses in the bottom quarter of the screen apply no movement, though their
                // position is still recorded.
                if (touchPos.y < Screen.height * 0.25f) goodTouchLastTick = false;
                if (goodTouchLastTick)
                {
                    float rotateSpeed = 20f;
                    float upSpeed = 2f;
                    // A horizontal drag of a tenth of the screen width in one frame adds 2 degrees
                    // to the spin.
                    float axisRotation = ((touchPos.x - touchLastUpdate.x) / Screen.width) * rotateSpeed;
                    Vector3 extraRotation = new Vector3(0f, axisRotation, 0f);
                    yAxisRotationalVelocity += extraRotation.y;


                    float addUpSpeed = ((touchPos.y - touchLastUpdate.y) / Screen.height) * upSpeed;
                    // Dragging up lowers the camera: a move of 5% of screen height at 0.02 s per
                    // frame drops y by 0.05*2*0.02*100 = 0.2, then y is kept within 0.1 to 0.5.
                    Vector3 extraUp = transform.localPosition - new Vector3(0f, addUpSpeed, 0f) * Time.deltaTime * 100;
                    extraUp.y = Mathf.Clamp(extraUp.y, 0.1f, 0.5f);
                    transform.localPosition = extraUp;
                }
                touchLastUpdate = touchPos;
                goodTouchLastTick = true;

            }
            else
            {
                goodTouchLastTick = false;
            }

            // Only yaw is kept; the parent's pitch and roll are reset to zero every frame.
            transform.parent.transform.rotation = Quaternion.Euler(
                0,
                transform.parent.transform.rotation.eulerAngles.y + yAxisRotationalVelocity,
                0
            );

            // Aims 0.1 above the target's position, so target must be assigned.
            transform.LookAt(target.transform.position + new Vector3(0, 0.1f, 0),Vector3.up);
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                touchPos = Input.mousePosition;
                if (touchPos.y < Screen.height * 0.25f) goodTouchLastTick = false;
                if (goodTouchLastTick)
                {
                    float rotateSpeed = 20f;
                    float upSpeed = 2f;
                    float axisRotation = ((touchPos.x - touchLastUpdate.x) / Screen.width) * rotateSpeed;
                    Vector3 extraRotation = new Vector3(0f, axisRotation, 0f);
                    yAxisRotationalVelocity += extraRotation.y;

                    float addUpSpeed = ((touchPos.y - touchLastUpdate.y) / Screen.height) * upSpeed;
                    Vector3 extraUp = transform.localPosition - new Vector3(0f, addUpSpeed, 0f) * Time.deltaTime * 100;
                    extraUp.y = Mathf.Clamp(extraUp.y, 0.1f, 0.5f);

                    transform.localPosition = extraUp;

                }
                touchLastUpdate = touchPos;
                goodTouchLastTick = true;

            }
            else
            {
                goodTouchLastTick = false;
            }

            transform.parent.transform.rotation = Quaternion.Euler(
                0,
                transform.parent.transform.rotation.eulerAngles.y + yAxisRotationalVelocity,
                0
            );

            transform.LookAt(target.transform.position + new Vector3(0, 0.1f, 0), Vector3.up);
        }
    }
}
