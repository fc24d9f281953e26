/*
 * Every tenth of a second, shows the player's speed from the current road, multiplied by five, as
 * one digit sprite per character.
 */
using UnityEngine;

public class SpeedUI : MonoBehaviour
{
    public UISprite[] AcceleTexture;
    private float timeTag;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (RoadInfo.g_currentRoad != null && timeTag < Time.time)
        {
            // Limits the refresh to once every 0.1 s of game time.
            timeTag = Time.time + 0.1f;
            if (RoadInfo.g_currentRoad != null)
            {
                float speed = RoadInfo.g_currentRoad.GetPlayerSpeed() * 5f;
                // Pads to at least three digits and rounds, e.g. 12.34 × 5 = 61.7 gives "062";
                // 1000 or more gives four characters.
                string strSpeed = string.Format("{0:000}", Mathf.Abs(speed));
                char[] ch = strSpeed.ToString().ToCharArray();
                for (int i = 0; i < ch.Length; i++)
                {
                    if (ch.Length > 0)
                    {
                        // AcceleTexture needs one entry per character, so a four-digit speed
                        // requires a fourth sprite.
                        AcceleTexture[i].spriteName = "btn_youxinei_huangshu" + ch[i];
                    }
                }
            }
        }
    }
}
