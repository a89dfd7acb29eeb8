/*
 * Posts achievements: each of the ten public methods logs a message, then passes one fixed ID
 * string to PlayServicesManager.instance.PostAchievements. Awake publishes this object as a static
 * instance, so other scripts can trigger an achievement without holding a reference. No unlock
 * state is kept here, so calling a method twice posts the same ID twice.
 */
using UnityEngine;

public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, and the last object to awake wins; read before any Awake has run, it is
    /// null.
    /// </summary>
    public static AchievementManager instance;

    void Awake()
    {
        instance = this;
    }

    //I am Confused
    public void IAmConfused()
    {
        Debug.Log("I am Confused Achievement");
        // PlayServicesManager.instance must already be assigned when this runs. A new achievement
        // follows the same pattern: log a message, then post its own ID string.
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_I_AM_CONFUSED");
    }

    //Scarlet Speedster
    public void ScarletSpeedster()
    {
        Debug.Log("Scarlet Speedster Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_SCARLET_SPEEDSTER");
    }

    //Good At This
    public void GoodAtThis()
    {
        Debug.Log("Good At This Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_GOOD_AT_THIS");
    }

    //I am doing this
    public void IAmDoingThis()
    {
        Debug.Log("I am doing this Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_I_AM_DOING_THIS");
    }

    //Love And Love Only
    public void LoveAndLoveOnly()
    {
        Debug.Log("Love and Love Only Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_LOVE_AND_LOVE_ONLY");
    }

    //Too Slow
    public void TooSlow()
    {
        Debug.Log("Too Slow Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_TOO_SLOW");
    }

    //Treasure Hunters
    public void TreasureHunters()
    {
        Debug.Log("Treasure Hunter Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_TREASURE_HUNTERS");
    }

    //Amature
    public void Amature()
    {
        Debug.Log("Amature Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_AMATURE");
    }

    //I am Pro
    public void IAmPro()
    {
        Debug.Log("I am pro Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_I_AM_PRO");
    }

    //Collect Em All
    public void CollectEmAll()
    {
        Debug.Log("Collect Em All Achievement");
        PlayServicesManager.instance.PostAchievements("ACHIEVEMENT_ID_COLLECT_EM_ALL");
    }
}
