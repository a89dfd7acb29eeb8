/*
 * Static scene builders that Host registers as loaders; MainMenu and Level create each scene's
 * objects and set the scripts' public fields directly. Every object comes from Obj, which parents,
 * places and activates it, so a child's index is the order it was created under its parent; Add,
 * Touchable and Sprites build on Obj for components, tagged colliders and named art. MainMenu and
 * Level both begin with Managers, and only Level adds PoolManager and EventManager.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;

/// <summary>
/// Builds each scene's objects as the game's scenes hold them: in the child order that the scripts
/// read, with the Inspector's values and blank named placeholders for art and sound.
/// </summary>
public static class Scenes
{
    public static void Loading()
    {
        // The Loading scene holds one object with GameLoader and its own LoadSceneManager, as it
        // builds no Managers.
        GameObject loader = Obj("GameLoader");
        loader.AddComponent<GameLoader>();
        loader.AddComponent<LoadSceneManager>();
    }

    public static void MainMenu()
    {
        Managers();
        MainMenuHUDManager hud = Obj("MainMenuHUDManager").AddComponent<MainMenuHUDManager>();
        GameObject canvas = Obj("Canvas");
        hud.mainMenuAnim = canvas.AddComponent<Animator>();
        // Once Canvas's Animator has played MainMenuExit for one second, the stub sends
        // OnMainMenuExitAnim to Canvas, where MainMenuAnimationEvent below receives it, since
        // SendMessage reaches every component of the object.
        hud.mainMenuAnim.AddEvent("MainMenuExit", 1f, "OnMainMenuExitAnim");
        canvas.AddComponent<MainMenuAnimationEvent>();

        hud.mainMenuPanel = Obj("MainMenuPanel", canvas);
        hud.settingsButton = Obj("SettingsButton", hud.mainMenuPanel);
        hud.settingsButton.AddComponent<Animator>();
        // AudioButton sits under SettingsButton rather than the panel, so it shows and hides with
        // it.
        hud.audioButton = Obj("AudioButton", hud.settingsButton);
        hud.audioButton.AddComponent<Image>();
        hud.exitButton = Obj("ExitButton", hud.mainMenuPanel);
        hud.player_1_imgRef = Add<Image>("Player_1", hud.mainMenuPanel);
        hud.player_2_imgRef = Add<Image>("Player_2", hud.mainMenuPanel);
        hud.gunPower_ImgRef = Add<Image>("GunPower", hud.mainMenuPanel);
        hud.gunReload_imgRef = Add<Image>("GunReload", hud.mainMenuPanel);
        // These three panels start inactive, and activeInHierarchy hides their children with them.
        hud.exitPanel = Obj("ExitPanel", canvas, false);
        hud.instructionPanel = Obj("InstructionPanel", canvas, false);
        hud.tutorialImage = new[] { Obj("TutorialImage_1", hud.instructionPanel), Obj("TutorialImage_2", hud.instructionPanel) };
        hud.levelUnderWork = Obj("LevelUnderConstruction", canvas, false);

        GameObject levelSelection = Obj("LevelSelection", canvas);
        hud.scrollSnapScript = levelSelection.AddComponent<HorizontalScrollSnap>();
        hud.buttonAnim_1 = Add<Animator>("Page_1", levelSelection);
        hud.buttonAnim_2 = Add<Animator>("Page_2", levelSelection);
        // Levels 1 to 5 go under Page_1 and 6 to 10 under Page_2: i = 6 gives Level_7 on Page_2;
        // both arrays are indexed by level number minus one.
        hud.gameLevels = new GameObject[10];
        hud.txt_scoreList = new Text[10];
        for (int i = 0; i < 10; i++)
        {
            // The first child holds the star
            hud.gameLevels[i] = Obj("Level_" + (i + 1), (i < 5 ? hud.buttonAnim_1 : hud.buttonAnim_2).gameObject);
            hud.gameLevels[i].AddComponent<Button>();
            Add<Image>("Star", hud.gameLevels[i]);
            hud.txt_scoreList[i] = Add<Text>("Score", hud.gameLevels[i]);
        }

        hud.mainMenuBg = Obj("MainMenuBG");
        hud.mainMenuBg.AddComponent<SpriteRenderer>();
        // A root-level object with a plain Renderer, whose material's texture name Look prints.
        hud.particleSystemTex = Add<Renderer>("Particles", null);
        hud.particle_texture = new[] { new Texture { name = "particles_0" }, new Texture { name = "particles_1" } };
        // Sprites gives player1_0 to player1_2 here, and the other sets are named the same way.
        hud.player_1_image = Sprites("player1", 3);
        hud.player_2_image = Sprites("player2", 3);
        hud.bulletImage = Sprites("bullet", 4);
        hud.starSpriteImage = Sprites("star", 4);
        hud.volumeImage = Sprites("volume", 2);
        hud.mainMenuBG_list = Sprites("menuBG", 2);
        // Scores of 1000, 2000 and 3000 give one, two and three stars
        hud.emptyStarScore = 1;
        hud.oneStarScore = 500;
        hud.twoStarScore = 1500;
        hud.threeStarScore = 2500;
    }

    // The ten levels differ only in their ID
    public static void Level(int levelID)
    {
        // EventManager exists only in levels, so a pause in the menu raises no GamePaused.
        GameObject managers = Managers();
        managers.AddComponent<PoolManager>();
        managers.AddComponent<EventManager>();

        RemoLevelManager level = Obj("RemoLevelManager").AddComponent<RemoLevelManager>();
        level.LevelID = levelID;
        level.playerMoveSpeed = 3;
        level.turnSmoothness = 5;
        level.maxLevelTimer = 60;
        level.projectilePoolCount = 2;
        level.maxLevelCollectables = 3;
        level.attackAnimDelay = 0.5f;
        level.attackButtonDelay = 0.8f;
        for (int n = 1; n <= 2; n++)
        {
            Player(level, n);
        }

        // The box stands at z = 10; its halves at local x -2 and 2 land at world (-2, 0, 10) and
        // (2, 0, 10), both tagged Treasure, so touching either half sets that player's treasure
        // switch.
        level.treasureBox = Obj("TreasureBox", null, true, 0, 0, 10);
        Touchable("Half_1", "Treasure", level.treasureBox, -2, 0, 0).AddComponent<Animator>();
        Touchable("Half_2", "Treasure", level.treasureBox, 2, 0, 0).AddComponent<Animator>();
        level.destinationFlag = Touchable("DestinationFlag", "Finish", null, 0, 0, 20);
        for (int n = 1; n <= 3; n++)
        {
            // Collectables at (-2, 0, 3), (-2, 0, 6) and (-2, 0, 9); PlayerCollision deactivates
            // each one it counts.
            Touchable("Collectable_" + n, "Collectable", null, -2, 0, 3 * n);
        }

        // Child 0 the obstacle, child 1 its path, whose child 2 is the checkpoint
        FallingObstacle falling = Obj("FallingObstacle", null, true, 0, 0, 5).AddComponent<FallingObstacle>();
        falling.obstacleSpeed = 8;
        falling.obstacleSpawnInterval = 3;
        // Local (0, 4, 0) under the parent at (0, 0, 5) puts the obstacle at world (0, 4, 5).
        Touchable("Obstacle", "Obstacle", falling.gameObject, 0, 4, 0);
        GameObject path = Obj("Path", falling.gameObject, true, 0, 4, 0);
        path.AddComponent<PathEditorScript>();
        // PathEditorScript's Awake collects these three children in creation order, so the
        // waypoints run from (0, 4, 5) through (1, 2, 5) to the checkpoint at (0, 0, 5), index 2.
        Obj("Point_1", path);
        Obj("Point_2", path, true, 1, -2, 0);
        Obj("CheckPoint", path, true, 0, -4, 0);

        // The map camera starts inactive, high above the track at (0, 30, 10).
        level.mapCam = Obj("MapCamera", null, false, 0, 30, 10);
        level.mapCam.AddComponent<Camera>();

        GameObject canvas = Obj("Canvas");
        // Child 0 the frame, 1 and 2 the tutorial pages
        level.framePanel = Obj("FramePanel", canvas);
        Obj("Frame", level.framePanel);
        Obj("TutorialImage_1", level.framePanel, false);
        Obj("TutorialImage_2", level.framePanel, false);
        // Child 0 the move button's image
        level.playerControlPanel = Obj("PlayerControlPanel", canvas);
        Add<Image>("MoveButton", level.playerControlPanel);
        level.attackButton = Obj("AttackButton", level.playerControlPanel);
        level.attackButton.AddComponent<Button>();
        level.attackButton.AddComponent<Image>();
        level.inGameTopPanel = Obj("InGameTopPanel", canvas);
        level.txt_LevelTittle = Add<Text>("LevelTitle", level.inGameTopPanel);
        level.txt_levelTimer = Add<Text>("LevelTimer", level.inGameTopPanel);
        level.txt_collectablesCount = Add<Text>("Collectables", level.inGameTopPanel);
        level.gamePausePanel = Obj("GamePausePanel", canvas);
        level.txt_timeRemaining = Add<Text>("TimeRemaining", level.gamePausePanel);
        level.txt_collectedCount = Add<Text>("Collected", level.gamePausePanel);
        // Child 0 the background, 1 the blast, 2 the under-construction notice
        level.gameOverPanel = Obj("GameOverPanel", canvas);
        level.img_gameOverBg = Add<Image>("Background", level.gameOverPanel);
        Obj("ParticleBlast", level.gameOverPanel, false);
        Obj("LevelNotification", level.gameOverPanel, false);
        // Score, Star and NextLevelButton follow as children 3 to 5.
        level.txt_LevelScore = Add<Text>("Score", level.gameOverPanel);
        level.img_starImage = Add<Image>("Star", level.gameOverPanel);
        level.nextLevel = Obj("NextLevelButton", level.gameOverPanel);
        level.gameOverSprites = Sprites("gameOver", 2);
        level.starSprites = Sprites("stars", 3);
        level.treasurePanel = Obj("TreasurePanel", canvas, false);
        level.countDownReward = Obj("CountDownReward", canvas, false);
        level.txt_rewardCountDown = Add<Text>("RewardCountDown", level.countDownReward);
        level.countDownStart = Obj("CountDown", canvas, false);
        Animator countDown = level.countDownStart.AddComponent<Animator>();
        // The object starts inactive; once it is activated the Animator enters CountDown and,
        // three seconds later, sends OnCountDownOver to CountDownStart on the same object.
        countDown.entryState = "CountDown";
        countDown.AddEvent("CountDown", 3f, "OnCountDownOver");
        level.countDownStart.AddComponent<CountDownStart>();
    }

    static void Player(RemoLevelManager level, int n)
    {
        // Player 1 starts at x = -2 and player 2 at x = 2.
        GameObject player = Obj("Player_" + n, null, true, n == 1 ? -2 : 2, 0, 0);
        player.AddComponent<Animator>();
        player.AddComponent<Rigidbody>();
        player.AddComponent<NavMeshAgent>();
        player.AddComponent<PlayerCollision>();
        // A child camera behind and above the player at local (0, 1.8, -2), turned 15 degrees
        // about x, so it moves with the player.
        GameObject cam = Obj("Camera", player, true, 0, 1.8f, -2);
        cam.transform.localRotation = Quaternion.Euler(15, 0, 0);
        cam.AddComponent<Camera>();
        CameraManager camScript = cam.AddComponent<CameraManager>();
        // One unit up and one ahead of the player, in its local space.
        GameObject spawn = Obj("ProjectileSpawn", player, true, 0, 1, 1);
        // Stands for the prefab that the pool copies
        GameObject projectile = Obj("Projectile_" + n, null, false);
        projectile.AddComponent<Collider>();
        if (n == 1)
        {
            level.player1 = player;
            level.player_1_camScript = camScript;
            level.projectileSpawnPos_1 = spawn;
            level.projectile_1 = projectile;
        }
        else
        {
            // Only player 2's camera is switched to player2Camera; player 1's keeps
            // CameraManager's default.
            camScript.playerType = CameraManager.PlayerCameraType.player2Camera;
            level.player2 = player;
            level.player_2_camScript = camScript;
            level.projectileSpawnPos_2 = spawn;
            level.projectile_2 = projectile;
        }
    }

    // The managers that the menu and the levels call
    static GameObject Managers()
    {
        GameObject managers = Obj("Managers");
        AudioManager audio = managers.AddComponent<AudioManager>();
        // Both AudioSources sit on this one object: general_SFX is the first added, music_BGM the
        // second.
        audio.general_SFX = managers.AddComponent<AudioSource>();
        audio.music_BGM = managers.AddComponent<AudioSource>();
        // Each public AudioClip field of AudioManager gets a blank clip named after the field, so
        // a new clip field needs no line here.
        foreach (FieldInfo field in typeof(AudioManager).GetFields())
        {
            if (field.FieldType == typeof(AudioClip)) field.SetValue(audio, new AudioClip { name = field.Name });
        }
        // Both snapshots point at this mixer; in the stub, TransitionTo makes a snapshot the
        // mixer's currentSnapshot.
        audio.audioMixer = new AudioMixer { name = "Master" };
        audio.snap_paused = new AudioMixerSnapshot { name = "Paused", audioMixer = audio.audioMixer };
        audio.snap_unPaused = new AudioMixerSnapshot { name = "UnPaused", audioMixer = audio.audioMixer };
        managers.AddComponent<AchievementManager>();
        managers.AddComponent<PlayServicesManager>();
        managers.AddComponent<UnityAdsManager>();
        managers.AddComponent<PlayerPrefManager>();
        managers.AddComponent<LoadSceneManager>();
        return managers;
    }

    // At x, y, z under parent
    static GameObject Obj(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        // The constructor also adds the object to Engine.objects, where Host finds it.
        GameObject o = new GameObject(name);
        // A null parent leaves the object at the root; a given one appends it as that parent's
        // last child.
        o.transform.SetParent(parent?.transform);
        // Set after parenting, so x, y and z are relative to the parent.
        o.transform.localPosition = new Vector3(x, y, z);
        // Objects start active, so true changes nothing and false deactivates it.
        o.SetActive(active);
        return o;
    }

    static T Add<T>(string name, GameObject parent) where T : Component, new() => Obj(name, parent).AddComponent<T>();

    // What a player's contact tells apart by tag
    static GameObject Touchable(string name, string tag, GameObject parent, float x, float y, float z)
    {
        GameObject o = Obj(name, parent, true, x, y, z);
        // PlayerCollision tells contacts apart by this tag alone.
        o.tag = tag;
        o.AddComponent<Collider>();
        return o;
    }

    static Sprite[] Sprites(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new Sprite { name = name + "_" + i }).ToArray();
}
