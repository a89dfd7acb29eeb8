using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// A level.
/// </summary>
public class LevelTests : Play
{
    [Fact]
    public void FirstPlayShowsTheTutorialPagesAroundTheCountdown()
    {
        Menu();
        // The level number goes in as text and is converted to the method's int parameter.
        Run("click MainMenuHUDManager.OnLoadLevelButton 1", "wait 1");
        Transform camera = Find("Player_1/Camera").transform;
        Assert.True(Shown("TutorialImage_1"));
        Assert.False(Shown("CountDown"));
        // Player 1 at (-2, 0, 0) plus the camera's offset (0, 1.8, -2).
        Assert.Equal("(-2.00, 1.80, -2.00)", camera.position.ToString());

        Run("click RemoLevelManager.ObjectiveImgPointerDown", "wait 1");
        Assert.True(Shown("CountDown"));
        // The camera leaves that place while the countdown runs and is back by the second page.
        Assert.NotEqual("(-2.00, 1.80, -2.00)", camera.position.ToString());
        Run("wait 2.1");
        Assert.True(Shown("TutorialImage_2"));
        Assert.Equal("(-2.00, 1.80, -2.00)", camera.position.ToString());
        Run("click RemoLevelManager.OnInstructionImgPointerDown", "wait 1.1");
        // The 60-second timer after about a second of play.
        Assert.Equal("59", Text("LevelTimer"));
    }

    [Fact]
    public void LaterPlaysGoStraightToTheCountdown()
    {
        Menu(2);
        Run("click MainMenuHUDManager.OnLoadLevelButton 1", "wait 0.1");
        Assert.True(Shown("CountDown"));
        Assert.False(Shown("TutorialImage_1"));
        Run("wait 3.1");
        Assert.True(Shown("PlayerControlPanel"));
        Assert.False(Shown("TutorialImage_2"));
    }

    [Fact]
    public void MoveRunsBothAndTurnsMirrorThem()
    {
        Playing(1);
        Run("click RemoLevelManager.OnPlayerMoveButtonDown", "wait 1");
        // The level's playerMoveSpeed of 3.
        Assert.Equal(3, Find("Player_2").GetComponent<Animator>().GetFloat("Speed"));
        Run("click RemoLevelManager.OnPlayerMoveButtonUp", "wait 0.1");
        // One second at 3 per second takes both players from z 0 to 3, each on its own lane.
        Assert.Equal("(-2.00, 0.00, 3.00)", Find("Player_1").transform.position.ToString());
        Assert.Equal("(2.00, 0.00, 3.00)", Find("Player_2").transform.position.ToString());
        Run("click RemoLevelManager.OnLeftTurnButtonDown", "click RemoLevelManager.OnLeftTurnButtonUp", "wait 2");
        // A left turn faces player 1 to -x and, mirrored, player 2 to +x.
        Assert.Equal(-1, Find("Player_1").transform.forward.x, 2);
        Assert.Equal(1, Find("Player_2").transform.forward.x, 2);
        Run("click RemoLevelManager.OnRightButtonDown", "click RemoLevelManager.OnRightButtonUp", "wait 2");
        Assert.Equal(1, Find("Player_1").transform.forward.z, 2);
        // 60 minus the 5.1 s waited here shows 55.
        Assert.Equal("55", Text("LevelTimer"));
    }

    [Fact]
    public void AttackSwingsThenFiresFromThePoolAndRefillsTheButton()
    {
        Playing(1);
        Run("click RemoLevelManager.OnAttackButton");
        Assert.False(Find("AttackButton").GetComponent<Button>().interactable);
        Assert.Equal(0, Find("AttackButton").GetComponent<Image>().fillAmount);
        Assert.True(Find("Player_1").GetComponent<Animator>().GetBool("Attack"));
        Run("click RemoLevelManager.OnPlayerMoveButtonDown", "click RemoLevelManager.OnPlayerMoveButtonUp");
        Assert.False(Find("AttackButton").GetComponent<Button>().interactable);
        Run("wait 0.3");
        // With attackAnimDelay at 0.5 s, there is no shot at 0.3 s and both shots exist by 0.6 s.
        Assert.False(Shown("Projectile_1(Clone)"));
        Run("wait 0.3");
        Assert.False(Find("Player_2").GetComponent<Animator>().GetBool("Attack"));
        // Each spawn point is the player at (±2, 0, 0) plus the offset (0, 1, 1).
        Assert.Equal("(-2.00, 1.00, 1.00)", Find("Projectile_1(Clone)").transform.position.ToString());
        Assert.Equal("(2.00, 1.00, 1.00)", Find("Projectile_2(Clone)").transform.position.ToString());
        Run("wait 0.3");
        // The attackButtonDelay of 0.8 s has passed by 0.9 s.
        Assert.True(Find("AttackButton").GetComponent<Button>().interactable);
        Assert.Equal(1, Find("AttackButton").GetComponent<Image>().fillAmount);
    }

    [Fact]
    public void MapButtonSwitchesToTheMapCameraAndBack()
    {
        Playing(1);
        Run("click RemoLevelManager.OnMapButtonClick");
        Assert.True(Shown("MapCamera"));
        Assert.False(Shown("Player_1/Camera"));
        Run("click RemoLevelManager.OnMapButtonClick");
        Assert.False(Shown("MapCamera"));
        Assert.True(Shown("Player_2/Camera"));
        Assert.True(Shown("PlayerControlPanel"));
    }

    [Fact]
    public void PauseHoldsPlayAndTheButtonsLoadTheirScenes()
    {
        Playing(1);
        Run("click RemoLevelManager.OnGamePauseButton");
        string left = Text("LevelTimer");
        Run("wait 1");
        Assert.True(Shown("GamePausePanel"));
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(left, Text("LevelTimer"));
        // An app pause arriving right after resuming keeps the game paused until the app resumes.
        Run("click RemoLevelManager.OnGameResumeButton", "pause");
        Assert.True(Shown("GamePausePanel"));
        Run("resume");
        Assert.False(Shown("GamePausePanel"));
        Assert.True(Shown("PlayerControlPanel"));

        Run("pause", "click RemoLevelManager.OnLevelResetButton", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Shown("CountDown"));
        Run("click RemoLevelManager.OnNextLevelButton", "wait 0.1");
        // The title follows the level ID, here 2.
        Assert.Equal("Level 2", Text("LevelTitle"));
        Run("click RemoLevelManager.OnMainMenuButton");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void ObstacleLeavesThePathStartEachIntervalAndVanishesAtTheCheckpoint()
    {
        Playing(1);
        Assert.False(Shown("Obstacle"));
        Run("wait 3");
        Transform obstacle = Find("Obstacle").transform;
        Assert.True(Shown("Obstacle"));
        // The path start is (0, 4, 5), reached once the 3 s spawn interval has passed.
        Assert.InRange(obstacle.position.y, 3.5f, 4f);
        Run("wait 1");
        // Between Point_1 at (0, 4) and Point_2 at (1, 2).
        Assert.InRange(obstacle.position.x, 0.5f, 1f);
        Assert.InRange(obstacle.position.y, 2f, 3f);
        Run("wait 1.4");
        Assert.False(Shown("Obstacle"));
        Run("wait 1");
        Assert.True(Shown("Obstacle"));
    }

    [Fact]
    public void TimerRunningOutEndsTheLevelWithoutAnOffer()
    {
        Playing(1);
        // Half a second short of maxLevelTimer, which is 60.
        Run("wait 59.5");
        Assert.False(Shown("GameOverPanel"));
        Run("wait 1");
        AssertLost();
    }

    [Fact]
    public void ObstacleHitOffersAReviveThatTheVideoGrantsAndAFailureEnds()
    {
        Playing(1);
        Assert.Contains("sound Obstacle", Run("trigger Player_1 Obstacle", "wait 0.1"));
        Assert.True(Shown("CountDownReward"));
        Assert.Equal("5", Text("RewardCountDown"));
        Assert.False(Shown("PlayerControlPanel"));
        Run("click RemoLevelManager.OnVideoRewardButton");
        Assert.False(Shown("CountDownReward"));
        Assert.True(Shown("PlayerControlPanel"));

        // "Failed" is parsed by name as the enum parameter.
        Run("trigger Player_2 Obstacle", "wait 0.1", "click RemoLevelManager.OnVideoAds Failed");
        AssertLost();
    }

    [Fact]
    public void EachCollectableRaisesTheCount()
    {
        Playing(1);
        string printed = Run("trigger Player_1 Collectable_1", "trigger Player_2 Collectable_2");
        // Two of maxLevelCollectables, which is 3.
        Assert.Equal("2 / 3", Text("Collectables"));
        Assert.False(Shown("Collectable_1"));
        Assert.Contains("sound collectables", printed);
    }

    [Fact]
    public void BothAtTheChestOpenItAndItAddsToTheScore()
    {
        Playing(1);
        Run("trigger Player_1 Half_1", "wait 0.5");
        Assert.False(Shown("TreasurePanel"));
        string printed = Run("trigger Player_2 Half_2", "wait 0.1");
        string left = Text("LevelTimer");
        Assert.True(Shown("TreasurePanel"));
        Assert.Equal("Open", State("Half_2"));
        Assert.Contains("sound treasureBox", printed);
        Assert.Contains("ACHIEVEMENT_ID_TREASURE_HUNTERS posted: True", printed);
        Run("wait 2");
        // The camera leaves its rest offset (0, 1.8, -2) while the chest is shown, and the timer
        // holds.
        Assert.NotEqual("(0.00, 1.80, -2.00)", Find("Player_1/Camera").transform.localPosition.ToString());
        Assert.Equal(left, Text("LevelTimer"));
        Run("wait 5.3");
        Assert.False(Shown("TreasureBox"));
        Assert.True(Shown("PlayerControlPanel"));
        Assert.Equal("(0.00, 1.80, -2.00)", Find("Player_1/Camera").transform.localPosition.ToString());

        Run("trigger Player_1 DestinationFlag", "trigger Player_2 DestinationFlag", "wait 7.4");
        Assert.Equal("2000", Text("Score"));
    }

    [Fact]
    public void BothAtTheFlagWinUnlockTheNextLevelAndSaveTheScore()
    {
        Playing(2);
        Run("trigger Player_1 Collectable_1", "trigger Player_1 Collectable_2", "trigger Player_2 Collectable_3",
            "trigger Player_1 DestinationFlag", "wait 1");
        Assert.False(Shown("GameOverPanel"));
        string printed = Run("trigger Player_2 DestinationFlag", "wait 7.4");
        Assert.True(Shown("GameOverPanel"));
        Assert.Equal("gameOver_1", Sprite("Background"));
        // 2000 lies between twoStarScore 1500 and threeStarScore 2500.
        Assert.Equal("2000", Text("Score"));
        Assert.Equal("stars_1", Sprite("GameOverPanel/Star"));
        Assert.True(Shown("NextLevelButton"));
        foreach (string id in new[] { "LOVE_AND_LOVE_ONLY", "GOOD_AT_THIS", "SCARLET_SPEEDSTER" })
        {
            Assert.Contains("ACHIEVEMENT_ID_" + id + " posted", printed);
        }

        Run("click RemoLevelManager.OnMainMenuButton", "wait 1.1", "click MainMenuHUDManager.OnPlayButton");
        Assert.True(Unlocked("Level_3"));
        Assert.Equal("2000", Text("Level_2/Score"));
        // The menu's star sprites run from star_0 to star_3, and 2000 gets star_2.
        Assert.Equal("star_2", Sprite("Level_2/Star"));
    }

    [Fact]
    public void LevelSixShowsItsConstructionNotice()
    {
        Menu();
        Run("click MainMenuHUDManager.OnLoadLevelButton 6", "wait 0.1", "click RemoLevelManager.LevelConstructionNotification");
        // The object's own flag, which does not depend on GameOverPanel being shown.
        Assert.True(Find("LevelNotification").activeSelf);
    }
}
