/*
 * Base component that finds the object tagged Player in Awake and keeps it for subclasses.
 */
using UnityEngine;

public class GameInMain : MonoBehaviour
{
    public GameObject playerGameObj;
    void Awake()
    {
        playerGameObj = GameObject.FindGameObjectWithTag("Player");
    }
}
