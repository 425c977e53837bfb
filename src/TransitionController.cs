/*
 * Loads one named scene per public method: the search menu, the multiplayer level or the
 * single-player level.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class TransitionController : MonoBehaviour
{
    public void StartSearch()
    {
        SceneManager.LoadScene("MainMenuSearch");
    }

    public void StartMultiLevel()
    {
        SceneManager.LoadScene("MP_Level1");
    }

    public void StartSinglLevel()
    {
        SceneManager.LoadScene("Level1");
    }
}
