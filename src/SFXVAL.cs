/// <summary>
/// The sound effects that AudioManager.PlaySfx plays, one clip each.
/// </summary>
public enum SFXVAL
{
    buttonClick,
    collectables,
    levelLost,
    levelWon,
    attack,
    onLevelStart,
    Obstacle,
    treasureBox,
    gameWon,
    dash
}
