using UnityEngine;

public class LevelReset : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// 重置游戏
    /// </summary>
    public void LevelAgain()
    {
        // Reloads the current scene asynchronously to restart the race.
        Application.LoadLevelAsync(Application.loadedLevelName);
    }
    /// <summary>
    /// 停止游戏
    /// </summary>
    public void StopGame()
    {
        // Freezes the game before showing the game-over panel.
        Time.timeScale = 0;
        GameInMainUI.instance.GameOverObj.SetActive(true);
    }
}
