/*
 * Static game-wide state shared across scripts; levelID starts at 1.
 */
using UnityEngine;

public class GlobalVariables : MonoBehaviour
{
    public static int levelID = 1;
    public static bool gamePaused;
    public static bool isMuted;

    public static int gameOverCount;
}
