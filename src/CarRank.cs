/*
 * Shows the player's race position and the field size as number sprites, taking both from the
 * current road at start and then checking the position every frame.
 */
using UnityEngine;


public class CarRank : MonoBehaviour
{

    public UISprite rankTotalSprite;
    public UISprite rankPlayerSprite;

    /// <summary>
    /// Holds the rank last written to the player sprite; Update compares against it so the sprite
    /// name changes only when the rank does. It stays 0 if no road existed at Start.
    /// </summary>
    protected int m_nLastPlayerRank;


    // Use this for initialization
    void Start()
    {

        if (RoadInfo.g_currentRoad != null)
        {
            int temp;
            RoadInfo.g_currentRoad.GetPlayerRankIndex(out m_nLastPlayerRank, out temp);

            // The total is set only here; Update never refreshes it.
            rankTotalSprite.spriteName = ("car_youxinei_zi_" + temp.ToString());
            rankPlayerSprite.spriteName = ("car_youxinei_zi_" + m_nLastPlayerRank.ToString());
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (RoadInfo.g_currentRoad != null)
        {
            int temp, temp2;
            RoadInfo.g_currentRoad.GetPlayerRankIndex(out temp, out temp2);

            if (temp != m_nLastPlayerRank)
            {
                m_nLastPlayerRank = temp;
                rankPlayerSprite.spriteName = ("car_youxinei_zi_" + m_nLastPlayerRank.ToString());
            }
        }

    }
}
