/*
 * Loads a scene by name for any script, through a static instance that each Awake overwrites.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneManager : MonoBehaviour
{
    public static LoadSceneManager instance;

    void Awake()
    {
        instance = this;
    }

    public void LoadSceneAsyn(string sceneName)
    {
        SceneManager.LoadSceneAsync(sceneName);
    }
}
