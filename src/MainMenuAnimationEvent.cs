/*
 * Public handler plays LevelSelectionStart on MainMenuHUDManager's menu animation when invoked.
 */
using UnityEngine;

public class MainMenuAnimationEvent : MonoBehaviour {
    void Awake()
    {

    }

    void Start()
    {

    }

    public void OnMainMenuExitAnim()
    {
        MainMenuHUDManager.instance.mainMenuAnim.Play("LevelSelectionStart");
    }
}
