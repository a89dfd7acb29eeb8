/*
 * Waits two seconds after Start, then has LoadSceneManager load the MainMenu scene asynchronously.
 * RestartGame reloads the current scene synchronously.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameLoader : MonoBehaviour
{
    public static GameLoader instance = null;

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        LoadMainScene();
    }

    public void LoadMainScene()
    {
        StartCoroutine(LoadScene(2));
    }

    IEnumerator LoadScene(float waitForSeconds)
    {
        yield return new WaitForSeconds(waitForSeconds);
        LoadSceneManager.instance.LoadSceneAsyn("MainMenu");
    }

    public void RestartGame()
    {
        // Application.loadedLevel is the active scene's build index, so this reloads that scene.
        UnityEngine.SceneManagement.SceneManager.LoadScene(Application.loadedLevel);
    }
}
