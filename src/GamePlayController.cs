/*
 * Picks what the game scene shows from the stored selected level index: level 1 opens on a
 * cutscene with gameplay and crosshair hidden, and the skip button swaps them back.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GamePlayController : MonoBehaviour
{
    public GameObject crossHair, cutScene, gamePlay, environment;

    private void Awake()
    {
        if (PlayerPrefs.GetInt("SELECTEDLEVELINDEX").Equals(1))
        {
            environment.SetActive(true);
            cutScene.SetActive(true);
            gamePlay.SetActive(false);
            crossHair.SetActive(false);
        }
        else
        {
            gamePlay.SetActive(true);
            cutScene.SetActive(false);
        }
    }
    public void _SkipButton()
    {
        gamePlay.SetActive(true);
        crossHair.SetActive(true);
        cutScene.SetActive(false);
    }
}
