using System.Linq;
using UnityEngine;

/// <summary>
/// Keeps the online round's leader board and counts the local player's kills.
/// </summary>
public class GameController : MonoBehaviour
{
    public static GameController instance;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Orders the round's players by kills and gives the local player's place, from 1, to the UI.
    /// </summary>
    public void UpdateLeaderBoard()
    {
        LifeController[] board = FindObjectsOfType<LifeController>().OrderByDescending(l => l.kill).ToArray();
        LifeController local = LocalPlayer();
        if (local != null)
        {
            GameUIController.instance.currentRank = System.Array.IndexOf(board, local) + 1;
        }
    }

    /// <summary>
    /// Counts a kill for the local player: its LifeController and the "KillCount" shown in the main menu.
    /// </summary>
    public void AddKill()
    {
        LifeController local = LocalPlayer();
        if (local != null)
        {
            local.kill++;
        }
        PlayerPrefs.SetInt("KillCount", PlayerPrefs.GetInt("KillCount") + 1);
    }

    LifeController LocalPlayer()
    {
        return FindObjectsOfType<LifeController>().FirstOrDefault(l => l.tag == "PlayerTarget" && l.photonView.isMine);
    }
}
