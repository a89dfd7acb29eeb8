using System;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI.Extensions;
using Xunit;

/// <summary>
/// The loading scene, the main menu and the shared parts.
/// </summary>
public class MenuTests : Play
{
    [Fact]
    public void LoadingOpensTheMenuTwoSecondsLaterAndRestartReloadsIt()
    {
        // Restart reloads the loading scene, so the two seconds count from the restart. At 1.9 s
        // after it the scene is still Loading, and at 2.1 s it is the menu.
        Run("wait 1", "click GameLoader.RestartGame", "wait 1.9");
        Assert.Equal("Loading", Scene);
        Run("wait 0.2");
        Assert.Equal("MainMenu", Scene);
    }

    [Fact]
    public void MenuOpensLockedWithTheMuteIconAndTheLastLevelsBackground()
    {
        // 2.1 s is just past the two-second loading delay.
        Run("wait 2.1");
        Assert.DoesNotContain(Enumerable.Range(1, 10), i => Unlocked("Level_" + i));
        Assert.Equal("volume_1", Sprite("AudioButton"));
        Assert.Equal("menuBG_0", Find("MainMenuBG").GetComponent<SpriteRenderer>().sprite.name);
        // The canvas has no state at first and enters MainMenuStart within the next second.
        Assert.Null(State("Canvas"));
        Run("wait 1");
        Assert.Equal("MainMenuStart", State("Canvas"));

        // The menu background and particles follow the last level played, so level 2 gives index
        // 1. The mute icon survives the round trip.
        Run("click MainMenuHUDManager.OnAudioButton", "click MainMenuHUDManager.OnLoadLevelButton 2", "wait 0.1",
            "click RemoLevelManager.OnMainMenuButton", "wait 0.1");
        Assert.Equal("volume_0", Sprite("AudioButton"));
        Assert.Equal("menuBG_1", Find("MainMenuBG").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Equal("particles_1", Find("Particles").GetComponent<Renderer>().material.mainTexture.name);
    }

    [Fact]
    public void LevelSelectionShowsSavedProgressAndGoesBackToTheFirstPage()
    {
        Menu(3);
        // Stars come from the saved score. 3000 gives three, 1000 gives one, and a level with no
        // score shows star_0 and "0".
        Run("click PlayerPrefManager.SetHighScore 1 3000", "click PlayerPrefManager.SetHighScore 2 1000",
            "wait 1", "click MainMenuHUDManager.OnPlayButton");
        Assert.Equal("MainMenuExit", State("Canvas"));
        Run("wait 1.1");
        Assert.Equal("LevelSelectionStart", State("Canvas"));
        Assert.Equal(new[] { true, true, true, false }, new[] { 1, 2, 3, 4 }.Select(i => Unlocked("Level_" + i)));
        Assert.Equal(new[] { "star_3", "star_1", "star_0" }, new[] { 1, 2, 3 }.Select(i => Sprite("Level_" + i + "/Star")));
        Assert.Equal(new[] { "3000", "1000", "0" }, new[] { 1, 2, 3 }.Select(i => Text("Level_" + i + "/Score")));

        // Levels 1 to 5 sit on Page_1 and 6 to 10 on Page_2. Each button animation state is named
        // after its level.
        for (int i = 1; i <= 10; i++)
        {
            Run("click MainMenuHUDManager.PlayButtonAnim " + i);
            Assert.Equal("Level_" + i, State(i <= 5 ? "Page_1" : "Page_2"));
        }
        // Going back resets the scroll to page 0 and returns both pages to their idle states.
        Run("click MainMenuHUDManager.OnBackToMainMenu");
        Assert.Equal("MainMenuStart", State("Canvas"));
        Assert.Equal(0, Find("LevelSelection").GetComponent<HorizontalScrollSnap>().CurrentPage);
        Assert.Equal(new[] { "Idle_1", "Idle_2" }, new[] { State("Page_1"), State("Page_2") });
    }

    [Fact]
    public void LevelButtonOpensItsLevelAndTheConstructionNoticeToggles()
    {
        Menu();
        Run("click MainMenuHUDManager.OnLevelConstruction");
        Assert.True(Shown("LevelUnderConstruction"));
        Run("click MainMenuHUDManager.OnLevelConstruction");
        Assert.False(Shown("LevelUnderConstruction"));
        Run("click MainMenuHUDManager.OnLoadLevelButton 4", "wait 0.1");
        Assert.Equal("Level_4", Scene);
        Assert.Equal("Level 4", Text("LevelTitle"));
    }

    [Fact]
    public void SettingsFoldMuteAndShowTheInstructions()
    {
        Menu();
        Run("click MainMenuHUDManager.OnSettingsButton");
        Assert.Equal("SettingsButtonForward", State("SettingsButton"));
        Run("click MainMenuHUDManager.OnSettingsButton");
        Assert.Equal("SettingsButtonReverse", State("SettingsButton"));

        Run("click MainMenuHUDManager.OnAudioButton");
        // Muting sets masterVolume to -80. Unmuting leaves no value to read back, so GetFloat
        // reports false.
        Assert.True(AudioManager.instance.audioMixer.GetFloat("masterVolume", out float volume));
        Assert.Equal(-80f, volume);
        Assert.Equal("volume_0", Sprite("AudioButton"));
        Run("click MainMenuHUDManager.OnAudioButton");
        Assert.False(AudioManager.instance.audioMixer.GetFloat("masterVolume", out _));
        Assert.Equal("volume_1", Sprite("AudioButton"));

        Run("click MainMenuHUDManager.OnInstructionPanel", "click MainMenuHUDManager.SwitchTutorialImage 2");
        Assert.Equal(new[] { false, true }, new[] { Shown("TutorialImage_1"), Shown("TutorialImage_2") });
        Run("click MainMenuHUDManager.SwitchTutorialImage 1");
        Assert.Equal(new[] { true, false }, new[] { Shown("TutorialImage_1"), Shown("TutorialImage_2") });
        Run("click MainMenuHUDManager.OnInstructionPanel");
        Assert.False(Shown("InstructionPanel"));
    }

    [Fact]
    public void CharactersStayWithinTheirSpritesAndEquipSavesTheChoice()
    {
        Menu();
        // Three increments stop at player1_2, the last sprite. Decrements on player 2 stop at
        // player2_0.
        Run("click MainMenuHUDManager.OnPlayerInc 1", "click MainMenuHUDManager.OnPlayerInc 1", "click MainMenuHUDManager.OnPlayerInc 1");
        Assert.Equal("player1_2", Sprite("Player_1"));
        Run("click MainMenuHUDManager.OnPlayerDec 1", "click MainMenuHUDManager.OnEquipButton 1",
            "click MainMenuHUDManager.OnPlayerInc 2", "click MainMenuHUDManager.OnPlayerDec 2", "click MainMenuHUDManager.OnPlayerDec 2",
            "click MainMenuHUDManager.OnEquipButton 2");
        Assert.Equal("player1_1", Sprite("Player_1"));
        Assert.Equal("player2_0", Sprite("Player_2"));
        Assert.Equal(1, PlayerPrefs.GetInt("player_1_ID"));
        // The default of -1 keeps a missing key from passing as a saved 0.
        Assert.Equal(0, PlayerPrefs.GetInt("player_2_ID", -1));
    }

    [Fact]
    public void GunUpgradesSaveTheirLevelUpToTheLastIcon()
    {
        Menu();
        // Five power purchases stop at bullet_3, the last icon.
        Run(Enumerable.Repeat("click MainMenuHUDManager.GunPowerPurchase", 5).Append("click MainMenuHUDManager.GunReloadSpeedPurchase").ToArray());
        Assert.Equal("bullet_3", Sprite("GunPower"));
        Assert.Equal("bullet_1", Sprite("GunReload"));
        Run("click MainMenuHUDManager.OnLoadLevelButton 1");
        Assert.Equal(3, PlayerPrefManager.instance.gunPower_ID);
        Assert.Equal(1, PlayerPrefManager.instance.gunReload_ID);
        // After the menu reloads, a reload purchase goes from 1 to 2. This shows the level was
        // read back from the saved prefs.
        Run("click LoadSceneManager.LoadSceneAsyn MainMenu", "wait 2.1", "click MainMenuHUDManager.GunReloadSpeedPurchase");
        Assert.Equal("bullet_2", Sprite("GunReload"));
    }

    [Fact]
    public void ExitPanelOpensClosesAndQuits()
    {
        Menu();
        Run("click MainMenuHUDManager.OnExitButton");
        Assert.True(Shown("ExitPanel"));
        Run("click MainMenuHUDManager.OnCancelExit");
        Assert.False(Shown("ExitPanel"));
        Run("click MainMenuHUDManager.OnApplicationQuit");
        // The test host records the quit instead of closing.
        Assert.True(host.quit);
    }

    [Fact]
    public void AdPlaysAndTheAchievementsScreenOpens()
    {
        Menu();
        Assert.Contains("Ad shown", Run("click MainMenuHUDManager.ShowAd"));
        // The achievement has to be posted before the achievements screen lists it.
        Run("click AchievementManager.IAmPro");
        Assert.Contains("Achievements: ACHIEVEMENT_ID_I_AM_PRO", Run("click MainMenuHUDManager.ShowAchievements"));
    }

    [Fact]
    public void EffectsPlayUnlessMutedAndMusicAndMixerFollowTheirCalls()
    {
        Menu();
        foreach (SFXVAL effect in Enum.GetValues(typeof(SFXVAL)))
        {
            Assert.Contains("sound " + effect, Run("click AudioManager.PlaySfx " + effect));
        }
        AudioManager audio = AudioManager.instance;
        Run("click MainMenuHUDManager.OnAudioButton");
        // While muted, neither an effect nor the gameplay music plays.
        Assert.DoesNotContain("sound", Run("click AudioManager.PlaySfx attack", "click AudioManager.PlayGamePlayBG"));
        Assert.False(audio.music_BGM.isPlaying);
        Run("click MainMenuHUDManager.OnAudioButton", "click AudioManager.PlayGamePlayBG");
        Assert.True(audio.music_BGM.isPlaying);
        Run("click AudioManager.StopGamePlayBG");
        Assert.False(audio.music_BGM.isPlaying);

        Run("click AudioManager.ReduceBgVolume");
        Assert.True(audio.audioMixer.GetFloat("Music", out float music));
        Assert.Equal(-80f, music);
        Run("click AudioManager.IncreaseBgVolume");
        Assert.False(audio.audioMixer.GetFloat("Music", out _));
        // The snapshot toggle alternates, and the first call switches to the paused snapshot.
        Run("click AudioManager.AudioMixerSnap");
        Assert.Same(audio.snap_paused, audio.audioMixer.currentSnapshot);
        Run("click AudioManager.AudioMixerSnap");
        Assert.Same(audio.snap_unPaused, audio.audioMixer.currentSnapshot);
    }

    [Fact]
    public void EachAchievementPostsItsID()
    {
        Menu();
        foreach (MethodInfo achievement in typeof(AchievementManager).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            // Each capital after the first gets an underscore before the name is upper-cased.
            // IAmPro becomes I_AM_PRO, so the posted ID is ACHIEVEMENT_ID_I_AM_PRO.
            string id = "ACHIEVEMENT_ID_" + Regex.Replace(achievement.Name, "(?<=.)([A-Z])", "_$1").ToUpperInvariant();
            Assert.Contains("Achievement " + id + " posted: True", Run("click AchievementManager." + achievement.Name));
        }
    }
}
