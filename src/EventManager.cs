using UnityEngine;
using System;

/// <summary>
/// Raises GamePaused when the app goes to the background and GameResumed when it comes back.
/// </summary>
public class EventManager : MonoBehaviour
{
    public static event Action GamePaused;
    public static event Action GameResumed;

    void OnApplicationPause(bool paused)
    {
        if (paused)
        {
            GamePaused?.Invoke();
        }
        else
        {
            GameResumed?.Invoke();
        }
    }
}
