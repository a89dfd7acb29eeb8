using UnityEngine;

/// <summary>
/// Talks to the platform's achievements service through Social.
/// </summary>
public class PlayServicesManager : MonoBehaviour
{
    public static PlayServicesManager instance;

    void Awake()
    {
        instance = this;
    }

    //Reports the achievement complete and logs the service's answer.
    public void PostAchievements(string achievementID)
    {
        Social.ReportProgress(achievementID, 100.0f, (bool success) =>
        {
            Debug.Log("Achievement " + achievementID + " posted: " + success);
        });
    }

    public void ShowAchievements()
    {
        Social.ShowAchievementsUI();
    }
}
