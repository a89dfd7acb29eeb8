/*
 * Serializable record pairing an achievement name with an achievement SKU.
 */
using UnityEngine;

[System.Serializable]
public class AchievementList
{
    public string achievementName;
    public string achievementSKU;
}
