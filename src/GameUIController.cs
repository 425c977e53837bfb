using UnityEngine;

/// <summary>
/// The online level's UI: the local player's place in the round and the end screen.
/// </summary>
public class GameUIController : MonoBehaviour
{
    public static GameUIController instance;

    // Place of the local player, counted from 1; X2 divides the reward by it.
    public int currentRank = 1;

    // Child 4's child 0 is the reward Text.
    public GameObject EndScreen;

    void Awake()
    {
        instance = this;
    }
}
