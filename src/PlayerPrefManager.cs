using UnityEngine;

/// <summary>
/// Keeps the player's progress in PlayerPrefs and reads it back in Awake, so every scene sees what
/// an earlier one saved.
/// </summary>
public class PlayerPrefManager : MonoBehaviour
{
    public static PlayerPrefManager instance;

    [Header("Saved Progress")]
    public int levelUnlocked;
    public int[] highScore = new int[10];   //One per level
    public int gunPower_ID;
    public int gunReload_ID;

    void Awake()
    {
        instance = this;
        // Only the first level is open on a first run.
        levelUnlocked = PlayerPrefs.GetInt("levelUnlocked", 1);
        for (int i = 0; i < highScore.Length; i++)
        {
            highScore[i] = PlayerPrefs.GetInt("highScore_" + (i + 1));
        }
        gunPower_ID = PlayerPrefs.GetInt("gunPower");
        gunReload_ID = PlayerPrefs.GetInt("gunReload");
    }

    //Saves score as the high score of level levelID (1-based).
    public void SetHighScore(int levelID, int score)
    {
        highScore[levelID - 1] = score;
        PlayerPrefs.SetInt("highScore_" + levelID, score);
    }

    //One more level, never more than there are levels.
    public void UnlockNextLevel()
    {
        if (levelUnlocked < highScore.Length)
        {
            levelUnlocked++;
            PlayerPrefs.SetInt("levelUnlocked", levelUnlocked);
        }
    }

    //The character chosen for player 1 or 2.
    public void SetPlayerID(int player, int id)
    {
        PlayerPrefs.SetInt("player_" + player + "_ID", id);
    }

    public int GetPlayerID(int player)
    {
        return PlayerPrefs.GetInt("player_" + player + "_ID");
    }

    //key is "gunPower" or "gunReload".
    public void GunProperties(string key, int value)
    {
        PlayerPrefs.SetInt(key, value);
        if (key == "gunPower")
        {
            gunPower_ID = value;
        }
        else if (key == "gunReload")
        {
            gunReload_ID = value;
        }
    }
}
