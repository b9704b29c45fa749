/*
 * Waits briefly once the object is enabled, then loads the scene named Game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingManager : MonoBehaviour
{
    private void OnEnable()
    {
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        // The two waits add up to 0.44 seconds of scaled game time.
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(0.34f);
        SceneManager.LoadScene("Game");
    }
}
