/*
 * Drives a two-character level in which one set of on-screen controls moves both characters at
 * once, with their turns mirrored. Start sets up references and pools, then shows either the
 * tutorial or the start countdown. Update then runs the level timer and checks for time-out, both
 * characters finishing, or an obstacle collision. A collision leads to a revive offer through a
 * rewarded ad with a five-second countdown, limited by a shared game-over counter. A finished
 * level is scored, starred and checked for achievements. Coroutines handle the treasure and win
 * sequences and attack timing, and other scripts read state through the static instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class RemoLevelManager : MonoBehaviour
{
    [Header("Reference Settings")]

    public GameObject player1;
    public GameObject player2;
    public GameObject projectile_1;
    public GameObject projectileSpawnPos_1;
    public GameObject projectile_2;
    public GameObject projectileSpawnPos_2;
    public GameObject treasureBox;
    public GameObject destinationFlag;

    [Header("Camera Settings")]
    public CameraManager player_1_camScript;
    public CameraManager player_2_camScript;
    public GameObject mapCam;

    [Header("HUD Reference")]
    public GameObject countDownStart;
    public GameObject framePanel;
    public GameObject playerControlPanel;
    public GameObject inGameTopPanel;
    public GameObject gamePausePanel;
    public GameObject gameOverPanel;
    public GameObject nextLevel;
    public GameObject treasurePanel;
    public GameObject countDownReward;
    public GameObject attackButton;

    [Header("UI Settings")]
    public Text txt_LevelTittle;
    public Text txt_levelTimer;
    public Text txt_collectablesCount;
    public Text txt_timeRemaining;
    public Text txt_collectedCount;
    public Text txt_LevelScore;
    public Text txt_rewardCountDown;
    public Image img_gameOverBg;
    public Sprite[] gameOverSprites;
    public Image img_starImage;
    public Sprite[] starSprites;

    [Header("Variable Settings")]
    public int LevelID;
    public float ForwardSensitivity;
    public float HalfTurnSensitivity;
    public float leftTurnSensitivity;
    public float rightTurnSensitivity;
    public float playerMoveSpeed;
    public float player1_Rotation;
    public float player2_Rotation;
    public float turnSmoothness;
    public float maxLevelTimer;
    public float nearCameraClipping;
    public float defaultCameraClipping;
    public int projectilePoolCount;
    public int levelCollectables;
    public int maxLevelCollectables;

    [Range(0, 5)]
    public float attackAnimDelay;
    [Range(0, 5)]
    public float attackButtonDelay;


    [Header("Bool Data Type")]
    public bool gameStart;
    public bool obstacleCollision;
    public bool player_1_Finished;
    public bool player_2_Finished;
    public bool player_1_canMove;
    public bool player_2_canMove;
    public bool player_1_treasureSwitch;
    public bool player_2_treasureSwitch;
    public bool treasureCamRotation;
    public bool gameWonCamRoataion;
    public bool heartCollected;
    public bool OnTutorialShow;

    private GameObject player_1_camObject;
    private GameObject player_2_camObject;
    private GameObject tutorialImage_1;
    private GameObject tutorialImage_2;
    private GameObject particalBlast;
    private GameObject levelNotification;

    private Rigidbody player_rb_1;
    private Rigidbody player_rb_2;
    private Animator player_1_Anim;
    private Animator player_2_Anim;
    private Animator treasureBox_1_Anim;
    private Animator treasureBox_2_Anim;
    private Animator countDownAnim;

    private Camera cam_player1;
    private Camera cam_player2;
    private NavMeshAgent player_1_navMeshAgent;
    private NavMeshAgent player_2_navMeshAgent;
    private Button button_attack;
    private Image img_attack;
    private Image img_forward;

    private float levelTimer;
    private float player_1_forward;
    private float player_2_forward;
    private int levelScore;
    private int levelHighScore;
    private int obstacleCollisionCount;
    private int levelCompletedTime;
    private bool mapOn;
    private bool playerTurnedLeft;
    private bool playerTurnedRight;
    private bool playermoved;
    private bool pausedTimer;
    private bool hiddenChestCollected;
    private bool OnAttack;
    private bool buttonInteracted;
    private bool onRewardVideo;
    private bool OnTimeOver;

    /// <summary>
    /// Seconds shown on the revive countdown; it is set back to 5 only after a finished ad.
    /// </summary>
    private float rewardCountDownValue = 5;

    /// <summary>
    /// Turn step in degrees applied once per button press.
    /// </summary>
    private float playerLeftTurnAngle = 90;
    private float playerRightTurnAngle = 90;



    /// <summary>
    /// Set in Awake to the most recently awakened manager; FallingObstacle reads gameStart through
    /// it every frame, so this must be assigned before such scripts update.
    /// </summary>
    public static RemoLevelManager instance = null;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Pause and resume arrive as events, so the handlers are attached only while this component is
    /// enabled and detached again in OnDisable.
    /// </summary>
    private void OnEnable()
    {
        EventManager.GamePaused += OnGamePauseButton;
        EventManager.GameResumed += OnGameResumeButton;
    }

    private void OnDisable()
    {
        EventManager.GamePaused -= OnGamePauseButton;
        EventManager.GameResumed -= OnGameResumeButton;
    }

    void Start()
    {
        OnGameInit();
    }

    /// <summary>
    /// Lookups rely on fixed child indexes under treasureBox, playerControlPanel, gameOverPanel and
    /// framePanel, and the projectile pools are created here so they exist before the first attack
    /// calls ReuseObject.
    /// </summary>
    void OnGameInit()
    {
        levelTimer = maxLevelTimer;
        // Reset on each level load, so the revive limit in GameOverCondition counts game overs
        // within this level only.
        GlobalVariables.gameOverCount = 0;
        GlobalVariables.levelID = LevelID;
        obstacleCollisionCount = 0;
        txt_rewardCountDown.text = "5";
        txt_LevelTittle.text = "Level " + LevelID;

        player_rb_1 = player1.GetComponent<Rigidbody>();
        player_rb_2 = player2.GetComponent<Rigidbody>();

        player_1_Anim = player1.GetComponent<Animator>();
        player_2_Anim = player2.GetComponent<Animator>();

        treasureBox_1_Anim = treasureBox.transform.GetChild(0).GetComponent<Animator>();
        treasureBox_2_Anim = treasureBox.transform.GetChild(1).GetComponent<Animator>();

        player_1_navMeshAgent = player1.GetComponent<NavMeshAgent>();
        player_2_navMeshAgent = player2.GetComponent<NavMeshAgent>();

        player_1_camObject = player_1_camScript.gameObject;
        player_2_camObject = player_2_camScript.gameObject;

        cam_player1 = player_1_camObject.GetComponent<Camera>();
        cam_player2 = player_2_camObject.GetComponent<Camera>();

        button_attack = attackButton.GetComponent<Button>();
        img_attack = attackButton.GetComponent<Image>();
        img_forward = playerControlPanel.transform.GetChild(0).GetComponent<Image>();

        particalBlast = gameOverPanel.transform.GetChild(1).gameObject;

        // The notification child is looked up only on level 6, so LevelConstructionNotification
        // works only there.
        if (LevelID == 6)
        {
            levelNotification = gameOverPanel.transform.GetChild(2).gameObject;
        }

        button_attack.interactable = true;

        playerControlPanel.SetActive(false);
        gamePausePanel.SetActive(false);
        inGameTopPanel.SetActive(false);
        gameOverPanel.SetActive(false);
        nextLevel.SetActive(false);

        PoolManager.instance.CreatePool(projectile_1, projectilePoolCount);
        PoolManager.instance.CreatePool(projectile_2, projectilePoolCount);

        gameStart = false;
        OnTimeOver = false;
        obstacleCollision = false;
        mapOn = false;
        pausedTimer = false;
        onRewardVideo = false;

        player_1_canMove = true;
        player_2_canMove = true;


        // Before level 2 is unlocked the tutorial runs first: image one is shown and the countdown
        // stays hidden until ObjectiveImgPointerDown starts it.
        if (PlayerPrefManager.instance.levelUnlocked < 2)
        {
            tutorialImage_1 = framePanel.transform.GetChild(1).gameObject;
            tutorialImage_2 = framePanel.transform.GetChild(2).gameObject;
            tutorialImage_1.SetActive(true);

            OnTutorialShow = true;

            countDownStart.SetActive(false);
        }
        else
        {
            AudioManager.instance.PlaySfx(SFXVAL.onLevelStart);

            OnTutorialShow = false;
            countDownStart.SetActive(true);
        }
    }
    /// <summary>
    /// Runs whether or not gameStart is set; characters stop only because their forward speeds are
    /// zeroed when play halts.
    /// </summary>
    private void FixedUpdate()
    {
        MovePlayer();
        RotatePlayer();
        TreasureCamRotation();
    }

    void Update()
    {
        if (gameStart)
        {
            if (!pausedTimer)
            {
                levelTimer -= Time.deltaTime;
                // Format "00" rounds to whole seconds, so 9.6 seconds left shows as 10.
                txt_levelTimer.text = levelTimer.ToString("00");
            }

            CheckGameStatus();
            // During the attack cooldown both button images refill: at 1.5 per second the attack
            // image goes from 0 to full in about 0.67 s, and the forward image at 0.75 per second
            // takes about 1.33 s.
            if (buttonInteracted == true)
            {
                img_attack.fillAmount += Time.deltaTime * 1.5f;
                img_forward.fillAmount += Time.deltaTime * .75f;
            }

            OnPlayerMoveUpdate();
        }

        // The revive countdown runs outside gameStart, which GameOverCondition has already
        // cleared. Starting at 5, it drops below 1 about four seconds later and falls back to the
        // loss screen; format "0" rounds, so 4.4 shows as 4.
        if (onRewardVideo)
        {
            rewardCountDownValue -= Time.deltaTime;
            txt_rewardCountDown.text = rewardCountDownValue.ToString("0");

            if(rewardCountDownValue < 1)
            {
                gameOverPanel.SetActive(true);
                img_gameOverBg.sprite = gameOverSprites[0];
                onRewardVideo = false;
                countDownReward.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Writes each agent's velocity directly along its current facing, so speed is either
    /// playerMoveSpeed or 0 and direction follows RotatePlayer's turning.
    /// </summary>
    private void MovePlayer()
    {
        Vector3 player_1_moveDir = player1.transform.forward;
        player_1_navMeshAgent.velocity = player_1_moveDir * player_1_forward;

        Vector3 player_2_moveDir = player2.transform.forward;
        player_2_navMeshAgent.velocity = player_2_moveDir * player_2_forward;
    }

    /// <summary>
    /// Eases each character toward its target yaw by turnSmoothness * Time.deltaTime of the
    /// remaining angle per physics step; with turnSmoothness 10 and a 0.02 s step, 20% of the gap
    /// closes each step.
    /// </summary>
    private void RotatePlayer()
    {
        player1.transform.rotation = Quaternion.Slerp(
            player1.transform.rotation, Quaternion.Euler(0, player1_Rotation, 0), turnSmoothness * Time.deltaTime);

        player2.transform.rotation = Quaternion.Slerp(
            player2.transform.rotation, Quaternion.Euler(0, player2_Rotation, 0), turnSmoothness * Time.deltaTime);
    }

    /// <summary>
    /// Also clears both canMove flags, so OnPlayerMoveUpdate keeps the characters still until a
    /// revive or the end of the treasure sequence sets them true again.
    /// </summary>
    public void StopPlayerAnim()
    {
        player_1_canMove = false;
        player_2_canMove = false;
        player_1_forward = 0f;
        player_2_forward = 0f;
        player_1_Anim.SetFloat("Speed", player_1_forward);
        player_2_Anim.SetFloat("Speed", player_2_forward);
    }

    /// <summary>
    /// Ignored while the button is already held or during the attack cooldown; starting to move
    /// disables the attack button.
    /// </summary>
    public void OnPlayerMoveButtonDown()
    {
        if (!playermoved && !buttonInteracted)
        {
            playermoved = true;
            button_attack.interactable = false;

            if (player_1_canMove)
            {
                player_1_forward = playerMoveSpeed;
                player_1_Anim.SetFloat("Speed", player_1_forward);
            }

            if (player_2_canMove)
            {
                player_2_forward = playerMoveSpeed;
                player_2_Anim.SetFloat("Speed", player_2_forward);
            }
        }


    }
    public void OnPlayerMoveButtonUp()
    {
        playermoved = false;
        // Attack is re-enabled only if its cooldown is over; otherwise ButtonDelay does it later.
        button_attack.interactable = !buttonInteracted;
        player_1_forward = 0f;
        player_1_Anim.SetFloat("Speed", player_1_forward);

        player_2_forward = 0f;
        player_2_Anim.SetFloat("Speed", player_2_forward);
    }
    /// <summary>
    /// Called every frame during play and wins over the move button, so a character whose canMove
    /// is false stays still even while the button is held.
    /// </summary>
    public void OnPlayerMoveUpdate()
    {
        if (!player_1_canMove)
        {
            player_1_forward = 0f;
            player_1_Anim.SetFloat("Speed", player_1_forward);
        }

        if (!player_2_canMove)
        {
            player_2_forward = 0f;
            player_2_Anim.SetFloat("Speed", player_2_forward);
        }
    }

    /// <summary>
    /// The flag latches the turn so holding the button turns only once. Player 1 rotates by -90 and
    /// player 2 by +90: from 0 and 0, one press gives -90 and 90.
    /// </summary>
    public void OnLeftTurnButtonDown()
    {
        if (!playerTurnedLeft)
        {
            player1_Rotation -= playerLeftTurnAngle;
            player2_Rotation += playerLeftTurnAngle;
            playerTurnedLeft = true;
        }
    }

    public void OnLeftTurnButtonUp()
    {
        playerTurnedLeft = false;
    }
    /// <summary>
    /// Mirror of the left turn: player 1 gains 90 degrees and player 2 loses 90.
    /// </summary>
    public void OnRightButtonDown()
    {
        if (!playerTurnedRight)
        {
            player1_Rotation += playerRightTurnAngle;
            player2_Rotation -= playerRightTurnAngle;
            playerTurnedRight = true;
        }
    }
    public void OnRightButtonUp()
    {
        playerTurnedRight = false;
    }



    /// <summary>
    /// Checks in priority order: time-out, then both characters finished, then obstacle collision.
    /// The first two clear gameStart, and Update calls this only while gameStart is true, so each
    /// ends further checks; a time-out on the same frame as finishing counts as a loss.
    /// </summary>
    public void CheckGameStatus()
    {
        if (gameStart && levelTimer < 0)
        {
            gameStart = false;
            OnTimeOver = true;
            GameOverCondition();

        }
        else if (gameStart && player_1_Finished && player_2_Finished)
        {
            gameWonCamRoataion = true;
            gameStart = false;

            // Starts the win sequence: gameWonCamRoataion selects the win branch of CamRotation,
            // and 7.25 is the wait in seconds before GameWonCondition runs.
            StartCoroutine(CamRotation(7.25f));

        }
        else if (obstacleCollision)
        {
            GameOverCondition();
        }
    }

    void GameOverCondition()
    {
        // With counts 0, 1 and 2 a revive is offered and the count rises, so the fourth game over
        // in a level (count 3) ends without revive; a time-out always ends without one.
        if (GlobalVariables.gameOverCount > 2 || OnTimeOver)
        {
            AudioManager.instance.PlaySfx(SFXVAL.levelLost);
            Debug.Log("GameOver without revive");

            img_gameOverBg.sprite = gameOverSprites[0];
            mapCam.SetActive(false);
            gameStart = false;
            gameOverPanel.SetActive(true);
            framePanel.SetActive(false);
            inGameTopPanel.SetActive(false);
            playerControlPanel.SetActive(false);
            StopPlayerAnim();
        }
        else
        {
            GlobalVariables.gameOverCount++;
            onRewardVideo = true;
            Debug.Log("GameOver with revive");
            mapCam.SetActive(false);
            gameStart = false;
            framePanel.SetActive(false);
            inGameTopPanel.SetActive(false);
            playerControlPanel.SetActive(false);
            // Cleared so that after a revive the same collision does not end the game again at the
            // next check.
            obstacleCollision = false;
            countDownReward.SetActive(true);
            StopPlayerAnim();
        }
    }

    void GameWonCondition()
    {
        Debug.Log("GameOver");

        StopPlayerAnim();
        img_gameOverBg.sprite = gameOverSprites[1];
        if (LevelID < 10)
        {
            nextLevel.SetActive(true);
        }
        mapCam.SetActive(false);
        gameStart = false;
        // Stores remaining seconds, truncated: 42.8 left gives 42.
        levelCompletedTime = (int)levelTimer;
        gameOverPanel.SetActive(true);
        inGameTopPanel.SetActive(false);
        playerControlPanel.SetActive(false);


        ScoreUpdate();
        SetStar();
        particalBlast.SetActive(true);

        // Time achievements use remaining time: more than 50 seconds left, or fewer than 30 when
        // that is also below maxLevelTimer.
        if (levelCompletedTime > 50)
        {
            AchievementManager.instance.ScarletSpeedster();
        }

        if( (levelCompletedTime < 30) && (levelCompletedTime < maxLevelTimer))
        {
            AchievementManager.instance.TooSlow();
        }

        // obstacleCollisionCount rises only when a rewarded revive finishes, so this needs a win
        // without any revive.
        if( obstacleCollisionCount < 1)
        {
            AchievementManager.instance.GoodAtThis();
        }
    }

    /// <summary>
    /// Adds to the field's running total (0 on load): 1000 for finishing, 1000 for the hidden chest
    /// and 1000 for all collectables, so chest without all collectables gives 2000. highScore is
    /// indexed by LevelID - 1, so level numbers start at 1.
    /// </summary>
    void ScoreUpdate()
    {
        levelHighScore = PlayerPrefManager.instance.highScore[LevelID-1];
        levelScore += 1000;              

        if (hiddenChestCollected)
        {
            levelScore += 1000;
        }

        if (levelCollectables == maxLevelCollectables)
        {
            AchievementManager.instance.LoveAndLoveOnly();
            levelScore += 1000;
        }
            
        if (levelScore > levelHighScore)
        {
            PlayerPrefManager.instance.SetHighScore(LevelID, levelScore);
        }

        txt_LevelScore.text = levelScore.ToString();
    }

    /// <summary>
    /// Later checks overwrite earlier ones, so the highest passed threshold wins: 1000 gives sprite
    /// 0, 2000 sprite 1, 3000 sprite 2. Since ScoreUpdate always adds at least 1000, sprite 0 is
    /// the lowest result.
    /// </summary>
    void SetStar()
    {
        if (levelScore > 1)
        {
            img_starImage.sprite = starSprites[0];
        }

        if (levelScore > 1000)
        {
            img_starImage.sprite = starSprites[1];
        }

        if (levelScore > 2000)
        {
            img_starImage.sprite = starSprites[2];
        }
    }

    /// <summary>
    /// Updates the HUD as "collected / max"; reaching maxLevelCollectables earns the bonus and
    /// achievement in ScoreUpdate.
    /// </summary>
    public void IncreaseCollectableCount()
    {
        levelCollectables++;
        txt_collectablesCount.text = levelCollectables + " / " + maxLevelCollectables;
    }

    /// <summary>
    /// First tutorial step: closes image one and starts the countdown; tutorialImage_1 is assigned
    /// only when the tutorial branch of OnGameInit ran.
    /// </summary>
    public void ObjectiveImgPointerDown()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);

        countDownStart.SetActive(true);

        OnTutorialShow = false;

        tutorialImage_1.SetActive(false);
        AudioManager.instance.PlaySfx(SFXVAL.onLevelStart);
    }

    /// <summary>
    /// Last tutorial step: closes image two and starts play.
    /// </summary>
    public void OnInstructionImgPointerDown()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        tutorialImage_2.SetActive(false);
        gameStart = true;
        AudioManager.instance.PlayGamePlayBG();
    }

    /// <summary>
    /// On the tutorial path play waits for OnInstructionImgPointerDown; otherwise it starts here.
    /// Either way the HUD and controls appear, CullingPlayer(0) hides the other character's layer
    /// on each camera, and both camera scripts are started and reset.
    /// </summary>
    public void OnCountDownOver()
    {
        if (PlayerPrefManager.instance.levelUnlocked < 2)
        {
            tutorialImage_2.SetActive(true);
            gameStart = false;
        }
        else
        {
            gameStart = true;
            AudioManager.instance.PlayGamePlayBG();
        }

        txt_collectablesCount.text = levelCollectables + " / " + maxLevelCollectables;
        countDownStart.SetActive(false);
        inGameTopPanel.SetActive(true);
        playerControlPanel.SetActive(true);
        CullingPlayer(0);
        player_1_camScript.gameStart = true;
        player_2_camScript.gameStart = true;
        player_1_camScript.ResetCameraPosition();
        player_2_camScript.ResetCameraPosition();
    }

    /// <summary>
    /// Time scale 0 also freezes the level timer, the reward countdown and every WaitForSeconds in
    /// running coroutines until resume sets it back to 1.
    /// </summary>
    public void OnGamePauseButton()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        txt_timeRemaining.text = levelTimer.ToString("00");
        txt_collectedCount.text = levelCollectables +" / "+ maxLevelCollectables;
        gameStart = false;
        gamePausePanel.SetActive(true);
        inGameTopPanel.SetActive(false);
        playerControlPanel.SetActive(false);
        Time.timeScale = 0f;
    }

    public void OnGameResumeButton()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        gameStart = true;
        gamePausePanel.SetActive(false);
        inGameTopPanel.SetActive(true);
        playerControlPanel.SetActive(true);
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Scene names follow "Level_" plus the level number; time scale is reset because a paused game
    /// leaves it at 0.
    /// </summary>
    public void OnLevelResetButton()
    {
        AudioManager.instance.IncreaseBgVolume();
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        LoadSceneManager.instance.LoadSceneAsyn("Level_"+LevelID);
        ResetTimeScale();
    }

    public void OnMainMenuButton()
    {
        AudioManager.instance.IncreaseBgVolume();
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        LoadSceneManager.instance.LoadSceneAsyn("MainMenu");
        ResetTimeScale();
    }

    /// <summary>
    /// Loads the scene for LevelID + 1; the next-level button is only shown for LevelID below 10.
    /// </summary>
    public void OnNextLevelButton()
    {
        AudioManager.instance.IncreaseBgVolume();
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        LoadSceneManager.instance.LoadSceneAsyn("Level_" + (LevelID+1));
        ResetTimeScale();
    }

    public void LevelConstructionNotification()
    {
        levelNotification.SetActive(true);
    }
    

    public void OnVideoRewardButton()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        UnityAdsManager.instance.ShowRewardedAd();
        Debug.Log("Executed Video Ads");
    }

    /// <summary>
    /// Only the exact strings "Finished" and "Failed" act; any other status leaves the revive
    /// countdown running until it shows the loss screen.
    /// </summary>
    public void OnVideoAds(string videoStatus)
    {
        switch (videoStatus)
        {
            // A finished ad revives: the collision is counted for the GoodAtThis check, the
            // countdown returns to 5, and movement, controls and HUD are restored.
            case "Finished":
                obstacleCollisionCount++;
                onRewardVideo =false;
                countDownReward.SetActive(false);
                rewardCountDownValue = 5;
                gameStart = true;
                player_1_canMove = true;
                player_2_canMove = true;
                button_attack.interactable = true;
                playermoved = false;
                gameOverPanel.SetActive(false);   
                framePanel.SetActive(true);
                playerControlPanel.SetActive(true);
                inGameTopPanel.SetActive(true);
                //Reward Player
                break;

            // A failed ad ends the level at once with the loss screen.
            case "Failed":
                Debug.Log("Failed to show ads");
                AudioManager.instance.PlaySfx(SFXVAL.levelLost);
                onRewardVideo = false;
                countDownReward.SetActive(false);
                img_gameOverBg.sprite = gameOverSprites[0];
                gameOverPanel.SetActive(true);
                break;
        }
    }

    private void ResetTimeScale()
    {
        Time.timeScale = 1f;
    }

    /// <summary>
    /// Works only during play and makes both characters attack together. The images are emptied and
    /// refill in Update while buttonInteracted is true, and ButtonDelay re-enables the button after
    /// attackButtonDelay seconds.
    /// </summary>
    public void OnAttackButton()
    {
        if (gameStart)
        {
            OnAttack = true;
            player_1_Anim.SetBool("Attack", OnAttack);
            player_2_Anim.SetBool("Attack", OnAttack);
            img_attack.fillAmount = 0f;
            img_forward.fillAmount = 0f;
            button_attack.interactable = false;

            StartCoroutine(AttackAnimDelay(attackAnimDelay));
            buttonInteracted = true;
            StartCoroutine(ButtonDelay(attackButtonDelay));
        }
    }
    /// <summary>
    /// Toggles the map: entering stops both characters and swaps the player cameras for the map
    /// camera; leaving restores them and resets playermoved so the move button responds again.
    /// </summary>
    public void OnMapButtonClick()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        if (!mapOn)
        {
            playerControlPanel.SetActive(false);
            player_1_forward = 0f;
            player_1_Anim.SetFloat("Speed", player_1_forward);
            player_2_forward = 0f;
            player_2_Anim.SetFloat("Speed", player_1_forward);
            mapOn = true;
            player_1_camObject.SetActive(false);
            player_2_camObject.SetActive(false);
            framePanel.SetActive(false);
            mapCam.SetActive(true);
        }
        else
        {
            mapOn = false;
            mapCam.SetActive(false);
            framePanel.SetActive(true);
            playerControlPanel.SetActive(true);
            player_1_camObject.SetActive(true);
            player_2_camObject.SetActive(true);
            button_attack.interactable = !buttonInteracted;
            playermoved = false;
        }
    }

    /// <summary>
    /// Case 0 removes layer 9 from player 1's camera and layer 8 from player 2's, and case 1 adds
    /// them back; only case 0 is used here.
    /// </summary>
    private void CullingPlayer(int index)
    {
        switch (index)
        {
            case 0:
                // Player 1
                cam_player1.cullingMask &= ~(1 << 9);
                // Player 2
                cam_player2.cullingMask &= ~(1 << 8);
                break;
            case 1:
                // Player 1
                cam_player1.cullingMask |= (1 << 9);
                // Player 2
                cam_player2.cullingMask |= (1 << 8);
                break;
        }

    }
    /// <summary>
    /// Polled every physics step and needs both treasure switches on. CamRotation clears them
    /// before its first yield, and StartCoroutine runs up to that yield immediately, so the
    /// sequence starts once per trigger.
    /// </summary>
    private void TreasureCamRotation()
    {
        if (player_1_treasureSwitch && player_2_treasureSwitch)
        {
            StopPlayerAnim();
            AudioManager.instance.ReduceBgVolume();
            AchievementManager.instance.TreasureHunters();
            treasurePanel.SetActive(true);
            playerControlPanel.SetActive(false);
            treasureCamRotation = true;
            StartCoroutine(CamRotation(7.25f));
        }
    }

    /// <summary>
    /// Serves both the treasure and the win sequence: the caller's flag picks the branch, and each
    /// while loop runs at most once because its body clears its own flag after the wait.
    /// </summary>
    IEnumerator CamRotation(float wait)
    {
        inGameTopPanel.SetActive(false);

        while (treasureCamRotation)
        {
            player_1_treasureSwitch = false;
            player_2_treasureSwitch = false;
            // The level timer is held during the chest animation so the player loses no time.
            pausedTimer = true;
            StopPlayerAnim();
            playermoved = false;
            AudioManager.instance.PlaySfx(SFXVAL.treasureBox);
            player_1_Anim.SetTrigger("Celebration");
            player_2_Anim.SetTrigger("Celebration");
            treasureBox_1_Anim.Play("Open");
            treasureBox_2_Anim.Play("Open");
            yield return new WaitForSeconds(wait);
            AudioManager.instance.IncreaseBgVolume();
            pausedTimer = false;
            treasurePanel.SetActive(false);
            treasureBox.SetActive(false);
            treasureCamRotation = false;
            playerControlPanel.SetActive(true);
            inGameTopPanel.SetActive(true);
            // Marks the chest as found, worth 1000 points in ScoreUpdate.
            hiddenChestCollected = true;
            player_1_camScript.ResetCameraPosition();
            player_2_camScript.ResetCameraPosition();
            player_1_canMove = true;
            player_2_canMove = true;
            button_attack.interactable = true;
        }

        while (gameWonCamRoataion)
        {
            AudioManager.instance.ReduceBgVolume();
            AudioManager.instance.PlaySfx(SFXVAL.gameWon);
            player_1_Finished = false;
            player_2_Finished = false;
            destinationFlag.SetActive(false);
            playerControlPanel.SetActive(false);
            player_1_Anim.SetTrigger("Won");
            player_2_Anim.SetTrigger("Won");
            yield return new WaitForSeconds(wait);
            gameWonCamRoataion = false;
            // Unlocks the next level only when this is the highest unlocked one, such as level 3
            // with levelUnlocked 3; replays of earlier levels skip it, and IAmDoingThis is granted
            // only when level 1 is first cleared.
            if (PlayerPrefManager.instance.levelUnlocked < LevelID + 1)
            {
                if (LevelID < 2)
                {
                    AchievementManager.instance.IAmDoingThis();
                }                            
                PlayerPrefManager.instance.UnlockNextLevel();
            }
            GameWonCondition();
        }
    }

    /// <summary>
    /// Runs once per attack: after the delay it ends the attack animation and takes one projectile
    /// per character from its pool at that character's spawn point.
    /// </summary>
    IEnumerator AttackAnimDelay(float reset)
    {
        while (OnAttack)
        {
            yield return new WaitForSeconds(reset);
            AudioManager.instance.PlaySfx(SFXVAL.attack);
            OnAttack = false;
            player_1_Anim.SetBool("Attack", OnAttack);
            player_2_Anim.SetBool("Attack", OnAttack);
            PoolManager.instance.ReuseObject(projectile_1,projectileSpawnPos_1.transform.position,Quaternion.identity);
            PoolManager.instance.ReuseObject(projectile_2,projectileSpawnPos_2.transform.position,Quaternion.identity);
        }
    }

    /// <summary>
    /// Ends the attack cooldown after the delay, making the attack and move buttons usable again.
    /// </summary>
    IEnumerator ButtonDelay(float wait)
    {
        while (buttonInteracted)
        {
            yield return new WaitForSeconds(wait);
            button_attack.interactable = true;
            buttonInteracted = false;
        }
    }
}
