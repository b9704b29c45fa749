/*
 * On startup, shows the large inverted activity indicator, waits 1.5 seconds in a coroutine and
 * then loads the MainMenu scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class Preloader : MonoBehaviour {

    void Awake()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.InversedLarge);
        StartCoroutine(LoadMainMenu());
    }

    IEnumerator LoadMainMenu()
    {
        Handheld.StartActivityIndicator();
        yield return new WaitForSeconds(1.5f);
        SceneManager.LoadScene("MainMenu");
    }

}
