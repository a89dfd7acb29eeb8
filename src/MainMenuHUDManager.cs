/*
 * Runs the main menu scene. SceneStart caches components from the inspector objects and builds
 * per-level lists of buttons, star images and star counts. It also restores the mute icon and the
 * saved player and gun choices, then starts a coroutine that plays the menu entry animation after
 * a delay. Pressing Play enables the unlocked level buttons, then SetLevelStar turns high scores
 * into stars, sums them and checks achievements, and GetScore fills the score texts. The remaining
 * public methods are button handlers that share the settingsOn flag, so opening Play or Exit also
 * retracts the settings menu.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using UnityEngine.UI.Extensions;


public class MainMenuHUDManager : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake so other scripts can reach this menu without a reference; if several
    /// copies exist, the last one to wake is the one kept.
    /// </summary>
    public static MainMenuHUDManager instance;

    [Header("Reference Settings")]
    //==============Other Reference Settings============
    public HorizontalScrollSnap scrollSnapScript;

    public GameObject mainMenuPanel;
    public GameObject settingsButton;
    public GameObject exitPanel;
    public GameObject exitButton;
    public GameObject instructionPanel;
    public GameObject levelUnderWork;
    public GameObject audioButton;
    public GameObject mainMenuBg;
    public GameObject[] gameLevels;
    public Renderer particleSystemTex;
    public Image player_1_imgRef, player_2_imgRef, gunPower_ImgRef, gunReload_imgRef;

    
    
    [Header("Animator Controller Reference")]
    public Animator mainMenuAnim;
    public Animator buttonAnim_1;
    public Animator buttonAnim_2;
    

    [Header("UI Settings")]
    //==================UI Settings=======================
    public Sprite[] player_1_image,player_2_image, bulletImage, starSpriteImage, volumeImage, mainMenuBG_list;
    public GameObject[] tutorialImage;
    public Texture[] particle_texture;
    public Text[] txt_scoreList;

    [Header("Variable Settings")]
    public int emptyStarScore;
    public int oneStarScore, twoStarScore, threeStarScore;
   
    /// <summary>
    /// -80 dB is the lowest level of a Unity AudioMixer volume, so writing it to "masterVolume"
    /// silences the mix.
    /// </summary>
    public const float muteOnVolume = -80.0f;
    Animator settingsButtonAnim;
    Image audioButtonImage;
    List<Button> levelButtons;
    List<Image> levelStarSprite;
    List<int> starCount;
    SpriteRenderer img_mainMenuBG;
    /// <summary>
    /// levelUnlocked is read when Play is pressed and used as a count from index 0 into
    /// levelButtons, starCount, levelStarSprite and txt_scoreList, so it must not exceed
    /// gameLevels.Length.
    /// </summary>
    int totalStarsCollected, levelUnlocked;
    int player_1_ID, player_2_ID, gunPower, gunReload;

    private bool settingsOn;
    private bool underConstruction;
    private bool instructionOn;
    /// <summary>
    /// Ends the StartDelay loop after its first wait; SceneStart resets it so the entry animation
    /// can play again.
    /// </summary>
    bool isCoroutine;

    //Control the Main Menu HUD Objects and their functionalities.

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Called at the onset of the scene.
    /// </summary>
    void Start()
    {
        SceneStart();
    }



    //scene initialization
    public void SceneStart()
    {
        AudioManager.instance.general_SFX.Play();

        // Every handler below uses these cached components, so SceneStart must run before any
        // button is pressed.
        img_mainMenuBG = mainMenuBg.GetComponent<SpriteRenderer>();
        settingsButtonAnim = settingsButton.GetComponent<Animator>();
        audioButtonImage = audioButton.GetComponent<Image>();

        // The three lists are parallel: index i of each refers to gameLevels[i].
        levelButtons = new List<Button>(gameLevels.Length);
        levelStarSprite = new List<Image>(gameLevels.Length);
        starCount = new List<int>(gameLevels.Length);   //How many stars the player got.

        for (int i = 0; i < gameLevels.Length; i++)
        {
            levelButtons.Add(gameLevels[i].GetComponent<Button>());
            // The star image is taken from the first child of each level object, so that child
            // must carry an Image.
            levelStarSprite.Add(gameLevels[i].transform.GetChild(0).gameObject.GetComponent<Image>());
            starCount.Add(0);
            // All level buttons start disabled; OnPlayButton enables only the unlocked ones.
            levelButtons[i].interactable = false;
        }

        // volumeImage[1] is shown while sound is on and volumeImage[0] while muted; OnAudioButton
        // uses the same mapping.
        if (GlobalVariables.isMuted == false)
        {
            audioButtonImage.sprite = volumeImage[1];
        }

        else
        {
            audioButtonImage.sprite = volumeImage[0];
        }

        // Browsing and upgrades go on from the saved choices.
        player_1_ID = PlayerPrefManager.instance.GetPlayerID(1);
        player_2_ID = PlayerPrefManager.instance.GetPlayerID(2);
        // Saved IDs index the sprite arrays directly, so a stored ID at or past an array's length
        // throws here.
        player_1_imgRef.sprite = player_1_image[player_1_ID];
        player_2_imgRef.sprite = player_2_image[player_2_ID];
        gunPower = PlayerPrefManager.instance.gunPower_ID;
        gunReload = PlayerPrefManager.instance.gunReload_ID;

        mainMenuPanel.SetActive(true);
        settingsOn = false;
        isCoroutine = false;
        instructionOn = false;
        // With a wait of 1.0 the menu entry animation starts about one second after the scene
        // begins.
        StartCoroutine(StartDelay(1.0f));
      


        SetMainMenuBG();
    }

    void SetMainMenuBG()
    {
        // Level IDs 1, 3 and 5 select background and particle texture index 0; any other value,
        // including 0, selects index 1. For example, levelID 4 gives index 1.
        if(GlobalVariables.levelID == 1 || GlobalVariables.levelID == 3 || GlobalVariables.levelID == 5)
        {
            img_mainMenuBG.sprite = mainMenuBG_list[0];
            particleSystemTex.material.mainTexture = particle_texture[0];
        }

        else
        {
            img_mainMenuBG.sprite = mainMenuBG_list[1];
            particleSystemTex.material.mainTexture = particle_texture[1];
        }
    }

    public void ShowAd()
    {
        UnityAdsManager.instance.ShowAd();
    }



    public void ShowAchievements()
    {
        Debug.Log("showing achievements");
        PlayServicesManager.instance.ShowAchievements();
    }

    public void OnPlayButton()
    {
        // Closing the settings dropdown here means it is not left open when the player returns
        // from level selection.
        mainMenuAnim.Play("MainMenuExit");
        if (settingsOn == true)
        {
            settingsOn = false;
            settingsButtonAnim.Play("SettingsButtonReverse");
        }

        levelUnlocked = PlayerPrefManager.instance.levelUnlocked;

        // For example, levelUnlocked = 3 enables buttons 0, 1 and 2, and the rest stay disabled
        // from SceneStart.
        for (int i=0; i<levelUnlocked ; i++)
        {
            levelButtons[i].interactable = true;
        }

        // SetLevelStar must run before GetScore, because GetScore ends by returning both level
        // animators to idle.
        SetLevelStar();
        GetScore();
        
    }

    public void OnBackToMainMenu()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        mainMenuAnim.Play("MainMenuStart");
        scrollSnapScript.snappingStarted = true; //Set Scroll Snap to Game Level
        scrollSnapScript.OnPlayButton();
        // Index 0 puts both level-group animators back to their idle states.
        PlayButtonAnim(0);
    }

    //Controls the scene loading based on the button.
    public void OnLoadLevelButton(int LevelID)
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);

        // The scene name is built from the ID, so LevelID 4 loads "Level_4"; a scene with that
        // exact name must exist in the build.
        LoadSceneManager.instance.LoadSceneAsyn("Level_"+LevelID);
    }


    //=========================PRIVATE FUNCTIONS===============================
    //Sets star as the player achieves a new score
    //if the player gets higher score from previous record.
    void SetLevelStar()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        for (int i=0; i <PlayerPrefManager.instance.levelUnlocked; i++)
        {
            // The thresholds are independent ifs checked in ascending order, so the highest one
            // passed wins. With example thresholds 100, 200 and 300, a score of 250 passes the
            // first two and ends at two stars. Comparisons are strict, so a score equal to a
            // threshold does not earn it. A score between emptyStarScore and oneStarScore matches
            // no branch and keeps the previous count and sprite.
            if(PlayerPrefManager.instance.highScore[i] < emptyStarScore)
            {
                starCount[i] = 0;
                levelStarSprite[i].sprite = starSpriteImage[0];
            }

            if (PlayerPrefManager.instance.highScore[i] > oneStarScore)
            {
                starCount[i] = 1;
                levelStarSprite[i].sprite = starSpriteImage[1];
            }
            if (PlayerPrefManager.instance.highScore[i] > twoStarScore)
            {
                starCount[i] = 2;
                levelStarSprite[i].sprite = starSpriteImage[2];
            }
            if (PlayerPrefManager.instance.highScore[i] > threeStarScore)
            {
                starCount[i] = 3;
                levelStarSprite[i].sprite = starSpriteImage[3];
            }
        }

        // starCount must be updated before the total is summed, and CheckAchievements reads the
        // total.
        TotalStarsCount();
        CheckAchievements();
    }

    void GetScore()
    {
        for (int i=0; i<PlayerPrefManager.instance.levelUnlocked; i++)
        {
            // Only the first levelUnlocked score texts are written; the others keep their
            // inspector text.
            txt_scoreList[i].text = PlayerPrefManager.instance.highScore[i].ToString();
        }

        PlayButtonAnim(0);
    }

    //Plays the button animations
    public void PlayButtonAnim(int index)
    {
        // Index 0 resets both animators without a sound. Indices 1–5 animate buttonAnim_1 and 6–10
        // animate buttonAnim_2, each with a click. Any other value does nothing.
        switch(index)
        {
            case 0:
                buttonAnim_1.Play("Idle_1");
                buttonAnim_2.Play("Idle_2");
                break;

            case 1:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_1.Play("Level_1");
                break;

            case 2:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_1.Play("Level_2");
                break;

            case 3:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_1.Play("Level_3");
                break;

            case 4:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_1.Play("Level_4");
                break;

            case 5:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_1.Play("Level_5");
                break;

            case 6:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_2.Play("Level_6");
                break;

            case 7:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_2.Play("Level_7");
                break;

            case 8:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_2.Play("Level_8");
                break;

            case 9:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_2.Play("Level_9");
                break;

            case 10:
                AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
                buttonAnim_2.Play("Level_10");
                break;
        }
    }

    public void OnSettingsButton()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        // Each press flips between the forward and reverse settings animations, and settingsOn
        // records which one played last.
        if (settingsOn == false)
        {
            settingsButtonAnim.Play("SettingsButtonForward");
            settingsOn = true;
        }
        else
        {
            settingsButtonAnim.Play("SettingsButtonReverse");
            settingsOn = false;
        }
    }

    public void OnAudioButton()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        // Unmuting clears the exposed parameter so the mixer returns to its own initial volume
        // instead of a hard-coded one.
        if (GlobalVariables.isMuted == true)
        {
            audioButtonImage.sprite = volumeImage[1];
            GlobalVariables.isMuted = false;
            AudioManager.instance.audioMixer.ClearFloat("masterVolume");
        }

        else
        {
            audioButtonImage.sprite = volumeImage[0];
            GlobalVariables.isMuted = true;
            AudioManager.instance.audioMixer.SetFloat("masterVolume", muteOnVolume );
        }
    }

    public void OnInstructionPanel()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        // Opening always starts on the first tutorial image. Closing also retracts the settings
        // button and clears settingsOn.
        if (instructionOn == false)
        {
            instructionOn = true;
            instructionPanel.SetActive(true);
            tutorialImage[0].SetActive(true);
            tutorialImage[1].SetActive(false);
        }
            
        else
        {
            instructionPanel.SetActive(false);
            settingsButtonAnim.Play("SettingsButtonReverse");
            settingsOn = false;
            instructionOn = false;
        }
    }

    //Switches between the instruction images
    public void SwitchTutorialImage(int imageIndex)
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        // 1 shows tutorialImage[0] and 2 shows tutorialImage[1]; other values only play the click.
        switch(imageIndex)
        {
            case 1:
                tutorialImage[1].SetActive(false);
                tutorialImage[0].SetActive(true);
                break;

            case 2:
                tutorialImage[1].SetActive(true);
                tutorialImage[0].SetActive(false);
                break;
        }
    }




    //BUTTON TO BE AVAILABLE IN THE GAME LATER ON
    public void OnLevelConstruction()
    {
        // Each call toggles the notice panel, and closing it also returns buttonAnim_1 to Idle_1.
        if (underConstruction == false)
        {
            levelUnderWork.SetActive(true);
            underConstruction = true;
            
        }

        else
        {
            buttonAnim_1.Play("Idle_1");
            levelUnderWork.SetActive(false);
            underConstruction = false;
        }
    }


    //Count the total stars the user has got.
    void TotalStarsCount()
    {
        totalStarsCollected = 0;

        // The sum covers every level, not only unlocked ones; levels never scored still hold 0
        // from SceneStart.
        for (int i=0; i<gameLevels.Length; i++)
        {
            totalStarsCollected = totalStarsCollected + starCount[i];
        }
    }

    void CheckAchievements()
    {
        // Each threshold is checked separately, so 25 stars calls the first two achievements. The
        // bounds are strict: 10, 20 and 30 stars are the minimums. A total of exactly 9 triggers
        // nothing and logs nothing.
        if(totalStarsCollected > 9)
        {
            AchievementManager.instance.Amature();
        }

        if (totalStarsCollected > 19)
        {
            AchievementManager.instance.IAmPro();
        }

        if (totalStarsCollected > 29)
        {
            AchievementManager.instance.CollectEmAll();
        }

        if(totalStarsCollected < 9)
        {
            Debug.Log("Get More Starts to unloack a achievenemt");
        }
    }

    //player selection change 
    public void OnPlayerDec(int player)
    {
        switch(player)
        {
            case 1:
                // The selection stops at 0 and only changes the preview; nothing is saved until
                // OnEquipButton.
                if(player_1_ID>0)
                {
                    player_1_ID--;
                    player_1_imgRef.sprite = player_1_image[player_1_ID];
                }
                break;

            case 2:
                if(player_2_ID > 0)
                {
                    player_2_ID--;
                    player_2_imgRef.sprite = player_2_image[player_2_ID];
                }
                break;
        }
        
    }

    public void OnPlayerInc(int player)
    {
        switch (player)
        {
            case 1:
                // Upper bound of the same clamp.
                if (player_1_ID < (player_1_image.Length-1))
                {
                    player_1_ID++;
                    player_1_imgRef.sprite = player_1_image[player_1_ID];
                }
                break;
            case 2:
                // Same upper clamp for the second player, using its own sprite array length.
                if (player_2_ID < (player_2_image.Length-1))
                {
                    player_2_ID++;
                    player_2_imgRef.sprite = player_2_image[player_2_ID];
                }
                break;
        }
    }

    //has only player ID to save in the PlayerPrefs
    public void OnEquipButton(int player)
    {
        switch(player)
        {
            case 1:
                // Saves whichever preview ID is current, even if the player never browsed.
                PlayerPrefManager.instance.SetPlayerID(1, player_1_ID);
                break;

            case 2:
                PlayerPrefManager.instance.SetPlayerID(2, player_2_ID);
                break;
        }
        
        
    }


    //BULLET SELECTION DISPLAY AND BUTTON MECHANISM
    public void GunPowerPurchase()
    {
        // Both upgrades are bounded by the bulletImage length; with 4 images, a level of 3 is the
        // cap and further calls do nothing. The icon is read back from PlayerPrefManager after
        // GunProperties, so it shows the stored level rather than the local counter.
        if(gunPower < (bulletImage.Length - 1))
        {
            gunPower++;
            PlayerPrefManager.instance.GunProperties("gunPower", gunPower);
            gunPower_ImgRef.sprite = bulletImage[PlayerPrefManager.instance.gunPower_ID];
        }
        
    }

    public void GunReloadSpeedPurchase()
    {
        // Uses the same bulletImage bound and sprites as gun power.
        if (gunReload < (bulletImage.Length - 1))
        {
            gunReload++;
            PlayerPrefManager.instance.GunProperties("gunReload", gunReload);
            gunReload_imgRef.sprite = bulletImage[PlayerPrefManager.instance.gunReload_ID];
        }
    }

    //Exit Game Panel buttons 
    public void OnExitButton()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        exitPanel.SetActive(true);
        // Exiting retracts an open settings menu so it is closed if the exit is cancelled.
        if (settingsOn == true)
        {
            settingsOn = false;
            settingsButtonAnim.Play("SettingsButtonReverse");
        }
    }

    public void OnCancelExit()
    {
        AudioManager.instance.PlaySfx(SFXVAL.buttonClick);
        exitPanel.SetActive(false);
    }

    public void OnApplicationQuit()
    {
        // This is both a button handler and the name of the Unity message sent when the
        // application is quitting.
        Application.Quit();
    }

    IEnumerator StartDelay(float wait)
    {
        // The flag is set after the first wait, so the loop body runs once; if isCoroutine is
        // already true, the coroutine ends without playing the animation.
        while(!isCoroutine)
        {
            yield return new WaitForSeconds(wait);
            isCoroutine = true;
            mainMenuAnim.Play("MainMenuStart");
        }
        
    }
}
