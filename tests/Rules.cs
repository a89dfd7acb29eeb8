/*
 * Checks the menu's and levels' rules by driving the game through Play's host commands, then
 * reading scene objects, the saved PlayerPrefManager instance and the printed output. Each test
 * first reaches a menu or a started level, so its own commands run from a known point.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The rules that the menu and the levels rest on: saved progress, the pool, stars, revives, wins and attacks.
/// </summary>
public class Rules : Play
{
    /// <summary>
    /// Counts OnObjectReuse calls, so the pool test can see which copy each ReuseObject handed out.
    /// </summary>
    class Counted : PoolObject
    {
        public int reused;
        public override void OnObjectReuse() => reused++;
    }

    [Fact]
    public void ProgressIsSavedAndReadBackByTheNextScene()
    {
        // Eleven unlocks past the first level still leave levelUnlocked at ten, so the count stops
        // at ten.
        Menu(12);
        Run("click PlayerPrefManager.SetHighScore 3 2500", "click PlayerPrefManager.GunProperties gunPower 2",
            "click PlayerPrefManager.GunProperties gunReload 1", "click MainMenuHUDManager.OnLoadLevelButton 1");
        PlayerPrefManager saved = PlayerPrefManager.instance;
        Assert.Equal(10, saved.levelUnlocked);
        // Level 3's score lands at index 2, so the array counts levels from zero.
        Assert.Equal(new[] { 0, 0, 2500, 0, 0, 0, 0, 0, 0, 0 }, saved.highScore);
        Assert.Equal(2, saved.gunPower_ID);
        Assert.Equal(1, saved.gunReload_ID);
    }

    [Fact]
    public void PoolHandsOutItsCopiesInTurnAndCallsOnObjectReuse()
    {
        Playing(1);
        GameObject prefab = new GameObject("Shot");
        prefab.AddComponent<Counted>();
        PoolManager.instance.CreatePool(prefab, 2);
        // A second CreatePool for the same prefab adds no copies; only two clones exist
        // afterwards.
        PoolManager.instance.CreatePool(prefab, 2);
        GameObject[] copies = Engine.objects.Where(o => o.name == "Shot(Clone)").ToArray();
        Assert.Equal(2, copies.Length);
        Assert.DoesNotContain(copies, c => c.activeSelf);
        for (int i = 1; i <= 3; i++)
        {
            PoolManager.instance.ReuseObject(prefab, new Vector3(i, 0, 0), Quaternion.identity);
        }
        // Copies are handed out in turn: the first serves reuses 1 and 3 (reused 2, x = 3) and the
        // second serves reuse 2 (reused 1, x = 2).
        Assert.Equal(new[] { 2, 1 }, copies.Select(c => c.GetComponent<Counted>().reused));
        Assert.Equal(new[] { 3f, 2f }, copies.Select(c => c.transform.position.x));
        Assert.All(copies, c => Assert.True(c.activeSelf));
    }

    [Fact]
    public void StarsNeedAScoreAboveEachThresholdAndTenStarsGiveAnAchievement()
    {
        Menu(4);
        Run("click PlayerPrefManager.SetHighScore 1 3000", "click PlayerPrefManager.SetHighScore 2 3000",
            "click PlayerPrefManager.SetHighScore 3 3000", "click PlayerPrefManager.SetHighScore 4 2500", "wait 1");
        string printed = Run("click MainMenuHUDManager.OnPlayButton");
        // Level 4's score of 2500 earns two stars.
        Assert.Equal("star_2", Sprite("Level_4/Star"));
        Assert.Contains("ACHIEVEMENT_ID_AMATURE posted", printed);
        Assert.DoesNotContain("ACHIEVEMENT_ID_I_AM_PRO", printed);
    }

    [Fact]
    public void ReviveOfferRunsOutAndTheFourthFailureGetsNone()
    {
        Playing(1);
        // The first failure shows no lost panel at 3.9 s, but it is up by 4.1 s.
        Run("trigger Player_1 Obstacle", "wait 3.9");
        Assert.False(Shown("GameOverPanel"));
        Run("wait 0.2");
        AssertLost();

        Run("click RemoLevelManager.OnLevelResetButton", "wait 3.2");
        for (int i = 0; i < 3; i++)
        {
            // Each of these three failures is revived through the video reward.
            Run("trigger Player_1 Obstacle", "wait 0.1", "click RemoLevelManager.OnVideoRewardButton");
        }
        Run("trigger Player_1 Obstacle", "wait 0.1");
        AssertLost();
    }

    [Fact]
    public void LastLevelWonSlowlyKeepsTheBetterScoreAndOffersNoNextLevel()
    {
        Menu(10);
        Run("click PlayerPrefManager.SetHighScore 10 3000", "click MainMenuHUDManager.OnLoadLevelButton 10", "wait 34");
        string printed = Run("trigger Player_1 DestinationFlag", "trigger Player_2 DestinationFlag", "wait 7.4");
        // The slow run scores 1000, but the stored 3000 is kept.
        Assert.Equal("1000", Text("Score"));
        Assert.False(Shown("NextLevelButton"));
        Assert.Equal(3000, PlayerPrefManager.instance.highScore[9]);
        Assert.Equal(10, PlayerPrefManager.instance.levelUnlocked);
        Assert.Contains("ACHIEVEMENT_ID_TOO_SLOW posted", printed);
        Assert.DoesNotContain("SCARLET_SPEEDSTER", printed);
    }

    [Fact]
    public void AttackWaitsForPlayAndMovingWaitsForTheAttack()
    {
        Menu(2);
        Run("click MainMenuHUDManager.OnLoadLevelButton 1", "wait 0.1", "click RemoLevelManager.OnAttackButton", "wait 0.6");
        // Attacking 0.1 s after loading, still in the countdown, leaves the projectile inactive.
        Assert.False(Find("Projectile_1(Clone)").activeSelf);
        Run("wait 2.5", "click RemoLevelManager.OnAttackButton", "click RemoLevelManager.OnPlayerMoveButtonDown", "wait 1");
        // Moving right after an attack leaves the player at z = 0 one second later.
        Assert.Equal(0, Find("Player_1").transform.position.z);
    }
}
