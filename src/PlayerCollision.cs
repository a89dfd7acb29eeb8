using UnityEngine;

/// <summary>
/// On each player. Tells RemoLevelManager what the player touched, by its tag: the flag, its half
/// of the treasure box, a falling obstacle or a collectable.
/// </summary>
public class PlayerCollision : MonoBehaviour
{
    void OnTriggerEnter(Collider col)
    {
        RemoLevelManager level = RemoLevelManager.instance;
        bool isPlayer1 = gameObject == level.player1;
        bool isPlayer2 = gameObject == level.player2;

        switch (col.gameObject.tag)
        {
            case "Finish":
                if (isPlayer1) level.player_1_Finished = true;
                if (isPlayer2) level.player_2_Finished = true;
                break;

            case "Treasure":
                if (isPlayer1) level.player_1_treasureSwitch = true;
                if (isPlayer2) level.player_2_treasureSwitch = true;
                break;

            case "Obstacle":
                level.obstacleCollision = true;
                AudioManager.instance.PlaySfx(SFXVAL.Obstacle);
                break;

            case "Collectable":
                level.IncreaseCollectableCount();
                AudioManager.instance.PlaySfx(SFXVAL.collectables);
                col.gameObject.SetActive(false);
                break;
        }
    }
}
