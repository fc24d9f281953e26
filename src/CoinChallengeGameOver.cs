/*
 * When enabled, it copies the run time string from GameInRunTime into six digit sprites. Its
 * continue button resets time scale and loads the mode-select scene.
 */
using UnityEngine;

public class CoinChallengeGameOver : MonoBehaviour
{
    public UISprite[] timeSprite;
    string timeString;

    // Use this for initialization
    void OnEnable()
    {
        timeString = GameInRunTime.instance.runTimeString;
        // Characters 0, 1, 3, 4, 6 and 7 are used, and 2 and 5 are skipped. For example, 12:34:56
        // shows as 123456. The string needs at least eight characters.
        char[] timeStr = timeString.ToCharArray();
        timeSprite[0].spriteName = ("car5_jiesuan_shuzi_" + timeStr[0]);
        timeSprite[1].spriteName = ("car5_jiesuan_shuzi_" + timeStr[1]);
        timeSprite[2].spriteName = ("car5_jiesuan_shuzi_" + timeStr[3]);
        timeSprite[3].spriteName = ("car5_jiesuan_shuzi_" + timeStr[4]);
        timeSprite[4].spriteName = ("car5_jiesuan_shuzi_" + timeStr[6]);
        timeSprite[5].spriteName = ("car5_jiesuan_shuzi_" + timeStr[7]);
    }

    // Update is called once per frame
    void Update()
    {

    }

    // Run physics calculation
    void FixedUpdate()
    {

    }


    public void OnClickContinueButton()
    {
        Destroy(gameObject);
        // Time.timeScale persists across LoadLevel, so it is reset here in case a pause left it at
        // 0.
        Time.timeScale = 1;
        Application.LoadLevel("GameModeSelect");
    }
}
