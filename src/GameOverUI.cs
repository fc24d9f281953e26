/*
 * Shows the total race time on the game-over panel as six digit sprites, and the continue button
 * destroys the panel and resumes time.
 */
using UnityEngine;

public class GameOverUI : MonoBehaviour
{
    public UISprite[] timeSprite;//总时间
    private string timeString; //总时间
    // Use this for initialization
    void OnEnable()
    {
        //游戏总时间
        timeString = GameInRunTime.instance.runTimeString;
        // Characters 0, 1, 3, 4, 6 and 7 are used and 2 and 5 skipped, so runTimeString must have
        // at least eight characters or the indexing throws.
        char[] timeTmp = timeString.ToCharArray();
        timeSprite[0].spriteName = "car5_jiesuan_shuzi_" + timeTmp[0];
        timeSprite[1].spriteName = "car5_jiesuan_shuzi_" + timeTmp[1];
        //冒号
        timeSprite[2].spriteName = "car5_jiesuan_shuzi_" + timeTmp[3];
        timeSprite[3].spriteName = "car5_jiesuan_shuzi_" + timeTmp[4];
        //冒号
        timeSprite[4].spriteName = "car5_jiesuan_shuzi_" + timeTmp[6];
        timeSprite[5].spriteName = "car5_jiesuan_shuzi_" + timeTmp[7];
    }
    void Update()
    {
    }
    void FixedUpdate()
    {
    }

    #region --------------游戏结束画面的继续按钮--------------
    /// <summary>
    /// 游戏结束画面的继续按钮
    /// </summary>
    public void OnClickContinueButton()
    {
        // Destroy is deferred to the end of the frame, so resetting timeScale on the next line
        // still runs.
        Destroy(gameObject);
        Time.timeScale = 1;
    }
    #endregion
}
