/*
 * Copies the held state of the left-turn button into GameInMainUI.instance.isTurnLeft every frame.
 */
using UnityEngine;

namespace UnityGameInCarsScripts.CarScripts
{
    public class LeftButtonEvent : MonoBehaviour
    {
        private bool isOnPress;

        void Start()
        {

        }

        void Update()
        {
            if (isOnPress)
            {
                GameInMainUI.instance.isTurnLeft = true;
            }
            else
            {
                GameInMainUI.instance.isTurnLeft = false;
            }
        }

        /// <summary>
        /// 按下左转按钮
        /// </summary>
        public void OnPress(bool press)
        {
            // Each press or release also stores the current time in GameInMainUI.
            GameInMainUI.instance.time = Time.time;
            isOnPress = press;
        }
    }
}
