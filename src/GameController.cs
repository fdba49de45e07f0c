/*
 * Runs a paddle game for one to four players: it starts games and rounds, spawns balls and
 * power-up blocks, tracks scores, charges lasers, and drives lights, music, pause and menus.
 * BeginGame records the player count, points to win and game mode, then goes through ResetGame to
 * the BeginRound coroutine, which places the paddles, balls and three blocks and sets
 * isRoundInProgress. Update charges lasers, counts down to the next block and fades border lights
 * each frame, while other scripts call public methods like GoalScored, AddBall, LaserFired and
 * PowerUpBlockRemoved to keep the shared counters right. When the last ball leaves, a chain of
 * timed coroutines announces the point and either starts the next round or the winner display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Audio;
using TMPro;
using Rewired;

public class GameController : MonoBehaviour
{
    
    /// <summary>
    /// Set only at the end of BeginRound and cleared when the last ball scores or the field is
    /// reset; block placement and the pause menu only work while it is true.
    /// </summary>
    public bool isRoundInProgress = false;
    /// <summary>
    /// Cleared on a win or field reset, which stops DimBorderLights from fading the lights.
    /// </summary>
    private bool isGameInProgress = true;

    //Lets us set our own event delegates
    public delegate void ClearPreviousGame();
    /// <summary>
    /// Raised by ResetGame before scores are cleared; it needs at least one subscriber, since
    /// raising an event with none throws.
    /// </summary>
    public static event ClearPreviousGame GameClear;


    /// <summary>
    /// The two bounds are the top and bottom edges of a laser beam around its firing point, sent to
    /// listeners of PaddleHit.
    /// </summary>
    public delegate void ReportPaddleHit(int PaddleID, float topBound, float bottomBound);

    /// <summary>
    /// Raised by LaserFired and ShrinkBeam each time a beam's extent changes; like GameClear it
    /// must have a subscriber when raised.
    /// </summary>
    public static event ReportPaddleHit PaddleHit;

    //SINGLETON
    public static GameController instance = null;

    [Header("Platform")]
    public bool test = false;
    /// <summary>
    /// Read by OpenControlsMenu to choose which controls panel to show.
    /// </summary>
    public Platform scenePlatform;

    public enum Platform
    {
        PC,
        Xbox,
        HTML5
    }

    //BORDER LIGHT CONFIG
    public bool areBorderLightsDynamic;

    //BALL LIGHT CONFIG
    public bool areBallLightsOn;

    //CONTROL MENU CONFIG
    [SerializeField]
    private GameObject controlsPanelPC;
    [SerializeField]
    private GameObject controlsPanelPC_2pOnly;
    [SerializeField]
    private GameObject controlsPanelXbox;
    /// <summary>
    /// Chooses the two-player PC controls panel on PC and HTML5.
    /// </summary>
    public bool limitToTwoPlayer = false;
    private Button controlsButton;

    //PADDLES
    [Header("Paddles")]
    [SerializeField]
    private GameObject paddle1; //only displayed in 3P+ games
    [SerializeField]
    private GameObject paddle2;
    [SerializeField]
    private GameObject paddle3; //only displayed in 3P+ games
    [SerializeField]
    private GameObject paddle4; //only displayed in 4P games
    [SerializeField]
    private PaddleStandard paddle1_leftScript;
    [SerializeField]
    private PaddleStandard paddle2_rightScript;
    [SerializeField]
    private PaddleStandard paddle3Script; //only enabled in 3P+ games
    [SerializeField]
    private PaddleStandard paddle4Script; //only enabled in 4P games
    [SerializeField]
    private GameObject leftPaddlePiece;
    [SerializeField]
    private GameObject rightPaddlePiece;
    [SerializeField]
    private GameObject player3PaddlePiece;
    [SerializeField]
    private GameObject player4PaddlePiece;
    [SerializeField]
    private int pointsToWin;
    private Player uiPlayer;
    /// <summary>
    /// One flag per paddle in order left, right, 3, 4; a false flag holds that paddle's laser
    /// charge at zero each frame.
    /// </summary>
    private bool[] isPaddleAlive = new bool[4];
    public float paddleMovementSpeed_NonPhysics;

    //COLORS
    [Header("Colors")]
    public Color leftColor;
    public Color rightColor;
    public Color player3Color;
    public Color player4Color;
    public Color drunkColor;
    public Color speedUpColor;
    public Color bombColor;
    [SerializeField]
    private TMP_ColorGradient leftGradient;
    [SerializeField]
    private TMP_ColorGradient rightGradient;

    //GAME UI
    [Header("GameUI")]
    [SerializeField]
    private GameObject mainMenuObject;
    [SerializeField]
    private GameObject mainMenuCanvas;
    [SerializeField]
    private GameObject readyTextObject;
    [SerializeField]
    private GameObject goTextObject;
    [SerializeField]
    private float menuPauseTime;
    [SerializeField]
    private GameObject pauseMenu;
    [SerializeField]
    private Button pauseMenuResumeButton;
    [SerializeField]
    private TextMeshProUGUI leftScoreDisplay;
    [SerializeField]
    private TextMeshProUGUI rightScoreDisplay;
    [SerializeField]
    private TextMeshProUGUI leftPlayerId;
    [SerializeField]
    private TextMeshProUGUI rightPlayerId;
    [SerializeField]
    private TextMeshProUGUI player3Id;
    [SerializeField]
    private TextMeshProUGUI player4Id;
    private int leftScore = 0;
    private int rightScore = 0;
    [SerializeField]
    private GameObject pointScoredDisplay;
    [SerializeField]
    private TextMeshProUGUI pointAnnounceText;
    [SerializeField]
    private TextMeshProUGUI pointAnnounceGreenScore;
    [SerializeField]
    private TextMeshProUGUI pointAnnouncePinkScore;
    [SerializeField]
    private GameObject scoreDisplayMainMenuButton;
    [SerializeField]
    private AudioClip pointAnnounceSound1;
    [SerializeField]
    private AudioClip pointAnnounceSound2;
    [SerializeField]
    private TextMeshProUGUI gameModeText;

    //BALLS
    [Header("Balls")]
    [SerializeField]
    private GameObject[] ballTypes;
    [SerializeField]
    private float newRoundBallDelay;
    /// <summary>
    /// Lowest number of balls a round starts with; BeginRound adds up to two more at random.
    /// </summary>
    private int minInitialBallQty = 0;
    /// <summary>
    /// Set from the game mode's starting speed in Start and BeginGame.
    /// </summary>
    public float ballSpeed;
    [SerializeField]
    private int normalInitialBallMinimum;
    [SerializeField]
    private float normalStartingSpeed;
    [SerializeField]
    private int speedyInitialBallMinimum;
    [SerializeField]
    private float speedyStartingSpeed;
    [SerializeField]
    private int carnageInitialBallMinimum;
    [SerializeField]
    private int carnageStartingSpeed;
    /// <summary>
    /// Raised by AddBall and lowered by GoalScored and RecordBallRemoved; a round ends when
    /// GoalScored brings it to zero, so every ball that leaves must be reported exactly once.
    /// </summary>
    public int activeBallCount = 0;
    [SerializeField]
    private int maxBallCount;

    //LASERS
    [Header("Lasers")]
    [SerializeField]
    private float defaultLaserSize;
    [SerializeField]
    private float maxLaserSize;
    [SerializeField]
    private float laserSizeStep;
    public float normalLaserRechargeTime;
    public float laserRechargeTimefast;
    public float currentLaserRechargeTime;
    /// <summary>
    /// Seconds of charge per paddle, indexed like isPaddleAlive; a paddle is fully charged once its
    /// value reaches currentLaserRechargeTime.
    /// </summary>
    private float[] laserCharges = new float[4];
    [SerializeField]
    private Slider leftLaserChargeSlider;
    [SerializeField]
    private Slider rightLaserChargeSlider;
    [SerializeField]
    private Slider player3LaserChargeSlider;
    [SerializeField]
    private Slider player4LaserChargeSlider;

    /// <summary>
    /// Beam length per paddle; null until Start runs, then reset to defaultLaserSize each round and
    /// after each beam ends.
    /// </summary>
    private float[] laserSizes;

    /// <summary>
    /// Returns the array itself, so callers that write to it change the charge state directly.
    /// </summary>
    public float[] LaserCharges
    {
        get { return laserCharges; }
    }

    public float[] LaserSizes
    {
        get { return laserSizes; }
    }

    //POWERUPS
    [Header("PowerUps")]
    public int powerUpMode;
    public float defaultPowerUpBlockLifetime;
    /// <summary>
    /// Count of live power-up blocks; AddPowerUpBlock raises it and PowerUpBlockRemoved lowers it,
    /// so each removed block must report once.
    /// </summary>
    private int powerUpBlocksCount;
    public float maxGlow;
    public float blockGlowFadeRate;
    [SerializeField]
    private int powerUpBlockCountMax;
    [SerializeField]
    private float blockPlacementTimeMinimum;
    [SerializeField]
    private float blockPlacementTimeMaximum;
    [SerializeField]
    private float blockPlacementMax_x;
    [SerializeField]
    private float blockPlacementMax_y;
    [SerializeField]
    private float minBlockSpacing;
    /// <summary>
    /// Counts down to the next block placement; it is drawn again between the minimum and maximum
    /// after each placement and at round start.
    /// </summary>
    private float blockPlacementTimer;
    [SerializeField]
    private string[] powerUpTypes;
    [SerializeField]
    private string[] speedyModePowerUps;
    [SerializeField]
    private string[] carnageModePowerUps;
    [SerializeField]
    private string[] bigBallModePowerups;
    [SerializeField]
    private string[] acclerationModePowerups;
    [SerializeField]
    private string[] allCrazyModePowerups;

    //SQUARE BLOCKS
    [SerializeField]
    private GameObject block_cube_normal;
    [SerializeField]
    private GameObject block_cube_drunk;
    [SerializeField]
    private GameObject block_cube_speedup;
    [SerializeField]
    private GameObject block_cube_plus;
    [SerializeField]
    private GameObject block_cube_minus;
    [SerializeField]
    private GameObject block_cube_bomb;
    [SerializeField]
    private GameObject block_cube_heart;
    [SerializeField]
    private GameObject block_cube_shield;
    [SerializeField]
    private GameObject block_cube_laser;
    [SerializeField]
    private GameObject block_cube_grow;
    [SerializeField]
    private GameObject block_cube_shrink;

    //ROUND BLOCKS
    [SerializeField]
    private GameObject block_round_normal;
    [SerializeField]
    private GameObject block_round_drunk;
    [SerializeField]
    private GameObject block_round_speedup;
    [SerializeField]
    private GameObject block_round_plus;
    [SerializeField]
    private GameObject block_round_minus;
    [SerializeField]
    private GameObject block_round_bomb;
    [SerializeField]
    private GameObject block_round_heart;
    [SerializeField]
    private GameObject block_round_shield;
    [SerializeField]
    private GameObject block_round_laser;
    [SerializeField]
    private GameObject block_round_grow;
    [SerializeField]
    private GameObject block_round_shrink;

    //FIELD ANIMATIONS
    [Header("Field")]
    private Coroutine backgroundFlash;
    /// <summary>
    /// Current brightness factor of the background flash; it equals backgroundFlashMaxValue right
    /// after a flash and decays to zero.
    /// </summary>
    private float emissionValue = 0f;
    [SerializeField]
    private float tubesDefaultIdensity;
    [SerializeField]
    private float tubesFlashIntensity;
    [SerializeField]
    private Light[] borderLights;
    [SerializeField]
    private float borderLightsDefaultIntensity;
    [SerializeField]
    private float borderLightsFlashIntensity;
    [SerializeField]
    private float lightFadeMultiplier;
    [SerializeField]
    private Material colorFlashMaterial;
    [SerializeField]
    private Color defaultEmission;
    [SerializeField]
    private float backgroundFlashMaxValue;
    [SerializeField]
    private Renderer backgroundRend;
    [SerializeField]
    private CameraControl cameraController;
    public bool isScreenShakeAllowed;


    //AUDIO
    [Header("Audio")]
    [SerializeField]
    private AudioMixer audioMixer;
    [SerializeField]
    private float defaultGameVolume;
    [SerializeField]
    private AudioClip[] musicSongs;
    /// <summary>
    /// Index into musicSongs of the playing track.
    /// </summary>
    private int currentMusic = 0;
    public AudioSource musicAudioSource;
    public float speedyMusicPitch;
    private AudioSource audioSource;
    /// <summary>
    /// Music level saved by PauseGame and put back by UnPauseGame.
    /// </summary>
    private float setMusicVolume;
    [SerializeField]
    private TextMeshProUGUI musicTrackNumber;

    //AI SETTINGS
    [Header("AI")]
    public float aiSearchRate;
    public float aiTrackingDistance;
    public bool startAIinDemoMode;

    //LAST MENU SELECTION
    private bool isOnWinScreen;

    public bool isGamePaused;

    private bool isDemoModeActive = true;

    //STEAMWORKS
    [Header("Steamworks")]
    public string steamName = "Player 1";
    private int currentPlayerCount = 1;

    #region Methods
    /// <summary>
    /// Keeps the first GameController in the static instance field and destroys any later one, then
    /// keeps this object across scene loads.
    /// </summary>
    private void Awake()
    {
        //SINGLETON
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);

        //REWIRED VARIABLES
        uiPlayer = ReInput.players.GetSystemPlayer();

        //AUDIO COMPONENTS
        audioSource = GetComponent<AudioSource>();

       //WATCH FOR A DISCONNECTED CONTROLLER
        ReInput.ControllerDisconnectedEvent += OnControllerDisconnected;


    }
    /// <summary>
    /// The coroutine started here waits half a second before its body runs, so the ball settings
    /// and flash material set further down in Start are ready by the time BeginRound uses them.
    /// </summary>
    private void Start()
    {
        //PREPARE LASERS
        laserSizes = new float[] { defaultLaserSize, defaultLaserSize, defaultLaserSize, defaultLaserSize };
        currentLaserRechargeTime = normalLaserRechargeTime;
        // Charges start full so lasers can fire at once.
        laserCharges = new float[] { currentLaserRechargeTime, currentLaserRechargeTime, currentLaserRechargeTime, currentLaserRechargeTime };
        // Only values are set here; slider maximums are set per round by ConfigureLaserCharging.
        UpdateLaserChargeSliders();


        //SET THE ROUND
        // Demo mode begins its own round below; a second BeginRound would place everything twice.
        if (!startAIinDemoMode)
        {
            StartCoroutine(BeginRound(0.5f));
        }


        //PREPARE BORDER LIGHTS
        foreach (Light light in borderLights)
        {
            light.color = Color.white;
            light.intensity = borderLightsDefaultIntensity;
        }

        //MUSIC VOLUME
        audioMixer.SetFloat("mainVolume", -2f); //set to -2 because -2 is where you hear it loudly, but sliderbar is at the bottom.  This solves the reset bug.
        

        //PRESET GAME SETTINGS
        if (startAIinDemoMode)
        {
            // Turns on AI for the two main paddles and starts the demo round, since the earlier
            // BeginRound call is skipped in this case.
            SetToDemoMode();
        }

        //STARTING MENU
        mainMenuObject.SetActive(true);
        mainMenuCanvas.SetActive(true);
        mainMenuObject.GetComponent<MainMenuScript>().DefaultSelectPlayButton();

        minInitialBallQty = normalInitialBallMinimum;
        ballSpeed = normalStartingSpeed;

        // Only the left and right paddles start alive; BeginGame can turn on paddles 3 and 4, and
        // UpdatePaddleStatus changes these flags later.
        isPaddleAlive[0] = isPaddleAlive[1] = true;
        isPaddleAlive[2] = isPaddleAlive[3] = false; //start off IsAlive value for paddle3&4 as false
        // Every flash method writes emission to this material, so it must be set before the first
        // BeginRound body runs.
        colorFlashMaterial = backgroundRend.material;
    }

    /// <summary>
    /// Runs every frame, even while paused, so the pause button can still toggle; charging and
    /// dimming use Time.deltaTime, which is zero while timeScale is zero.
    /// </summary>
    private void Update()
    {
        ChargeLasers();

        ManagePowerUpBlocks();

        DimBorderLights();

        if (uiPlayer.GetButtonDown("Pause"))
        {
            CheckforPause();
        }

        if (uiPlayer.GetButtonDown("ChangeMusic"))
        {
            ChangeMusic(false);
        }
    }

    private void SetPlatform()
    {
        switch (scenePlatform)
        {
            case Platform.PC:
                break;
            case Platform.Xbox:
                break;
            case Platform.HTML5:
                foreach (Light light in borderLights)
                {
                }
                break;
            default:
                break;
        }

    }

    /// <summary>
    /// Shows the ready and go texts in turn; with menuPauseTime 1, ready appears at 0.5 s, go at
    /// 1.5 s and both are hidden by 2.5 s.
    /// </summary>
    IEnumerator RoundIntro()
    {
        pointScoredDisplay.SetActive(false);
        yield return new WaitForSeconds(menuPauseTime * 0.5f);
        readyTextObject.SetActive(true);
        yield return new WaitForSeconds(menuPauseTime);
        readyTextObject.SetActive(false);
        goTextObject.SetActive(true);
        yield return new WaitForSeconds(menuPauseTime);
        goTextObject.SetActive(false);
    }

    /// <summary>
    /// Resets every border light to white, but only when dynamic border lights are enabled.
    /// </summary>
    private void SetBorderLights()
    {
        if (areBorderLightsDynamic)
        {
            foreach (Light light in borderLights)
            {
                light.color = Color.white;
            }
        }

    }
    /// <summary>
    /// Puts the field into an AI-only attract loop with game sounds muted at -80 dB; BeginGame puts
    /// defaultGameVolume back.
    /// </summary>
    public void SetToDemoMode()
    {
        isDemoModeActive = true;
        gameModeText.gameObject.SetActive(false);
        paddle1_leftScript.ToggleAI(true);
        paddle2_rightScript.ToggleAI(true);

        audioMixer.SetFloat("gameSoundsVolume", -80);

        // Starts a round only when none is running, so calling this mid-round does not spawn a
        // second set of balls and blocks.
        if(!isRoundInProgress)
        {
            StartCoroutine(BeginRound(0.5f));

        }
        foreach (Light light in borderLights)
        {
            light.color = Color.white;
            light.intensity = borderLightsDefaultIntensity;
        }

    }

    /// <summary>
    /// Leaves every mode flag off and resets the paddles without spawning balls, so nothing moves
    /// until a new game starts.
    /// </summary>
    public void ResetField()
    {
        isDemoModeActive = false;
        isGameInProgress = false;
        isRoundInProgress = false;

        paddle1_leftScript.StartRound();
        paddle2_rightScript.StartRound();
        // Paddles 3 and 4 are only reset when BeginGame has made them active.
        if (paddle3.activeSelf)
        {
            paddle3Script.StartRound();
        }
        if (paddle4.activeSelf)
        {
            paddle4Script.StartRound();
        }
    }

    #region Start Round
    /// <summary>
    /// The ball count is cleared before the delay so GoalScored calls during the wait count from
    /// zero.
    /// </summary>
    IEnumerator BeginRound(float _delay) //This begins a round and checks to see if that begininning constitutes the beginning of a game
    {
        activeBallCount = 0;
        yield return new WaitForSeconds(_delay);
        pointScoredDisplay.SetActive(false);
        emissionValue = 0f;
        // LinearToGammaSpace(0) is 0, so this sets the background emission to black and ends any
        // leftover flash.
        colorFlashMaterial.SetColor("_EmissionColor", defaultEmission * Mathf.LinearToGammaSpace(emissionValue));
        paddle1_leftScript.StartRound();
        paddle2_rightScript.StartRound();
        if (paddle3.activeSelf)
        {
            paddle3Script.StartRound();
        }
        if (paddle4.activeSelf)
        {
            paddle4Script.StartRound();
        }
        
        // Demo rounds skip the ready and go texts and start at once.
        if (!isDemoModeActive)
        {
            yield return new WaitForSeconds(menuPauseTime * 0.5f);
            readyTextObject.SetActive(true);
            yield return new WaitForSeconds(menuPauseTime);
            readyTextObject.SetActive(false);
            goTextObject.SetActive(true);
            yield return new WaitForSeconds(menuPauseTime);
            goTextObject.SetActive(false);            
        }


        // Each call places one block at a free random spot, so each round opens with three blocks
        // in addition to those from earlier rounds.
        CheckPowerUpBlockLocation();
        CheckPowerUpBlockLocation();
        CheckPowerUpBlockLocation();

        

        // Drawn once, so the count is uniform over the range.
        int startingBallCount = Random.Range(minInitialBallQty, minInitialBallQty + 3);  //CHANGE THIS TO CHANGE THE STARTING QUANTITY
        for (int i = 0; i < startingBallCount; i++)
        {
            AddBall(0);
        }

        laserSizes = new float[] { defaultLaserSize, defaultLaserSize, defaultLaserSize, defaultLaserSize };

        // Mode 7 uses the fast recharge time; the next line then gives mode 8 a recharge time of
        // zero and leaves every other mode as it is.
        currentLaserRechargeTime = powerUpMode == 7 ? laserRechargeTimefast : normalLaserRechargeTime;
        currentLaserRechargeTime = powerUpMode == 8 ? 0f : currentLaserRechargeTime;

        // Charges start full at the new recharge time; in mode 8 that is 0, which already meets
        // the target, so ChargeLasers never adds to it.
        laserCharges = new float[] { currentLaserRechargeTime, currentLaserRechargeTime, currentLaserRechargeTime, currentLaserRechargeTime };
        ConfigureLaserCharging();
        UpdateLaserChargeSliders();

        blockPlacementTimer = Random.Range(blockPlacementTimeMinimum, blockPlacementTimeMaximum);
        // Set last, so pause and block timing only begin once balls and blocks are in place.
        isRoundInProgress = true;

        gameModeText.gameObject.SetActive(true);
        // gameModes on the main menu script is indexed by powerUpMode, so it needs an entry for
        // every mode used.
        gameModeText.text = string.Format("Game Mode - {0}", mainMenuObject.GetComponent<MainMenuScript>().gameModes[powerUpMode]);
    }

    /// <summary>
    /// Clears scores and any running coroutines, then starts the first round of a new game after
    /// 0.25 s.
    /// </summary>
    private void ResetGame()
    {
        // Moves to the next music track for the new game.
        ChangeMusic(false);
        GameClear(); //Invoke the TurnPaddlesOff function in each Paddle script (assigned that function in the Unity "Event")
        leftScore = 0;
        rightScore = 0;
        // Also ends the winner light loop, a pending score announcement or round start, and any
        // background flash.
        StopAllCoroutines(); //This has to happen before beginround (which calls CheckPowerUpBlocks)
        isGameInProgress = true;
        UpdateScoreText();

        pointScoredDisplay.SetActive(false);
        StartCoroutine(BeginRound(0.25f));

    }

    /// <summary>
    /// Called with the menu's choices; player count sets which paddles are human, AI or hidden, and
    /// game mode sets starting ball count and speed.
    /// </summary>
    public void BeginGame(int _playerCount, int _pointsToWin, int _gameMode) //This starts a game
    {
        
        UnityEngine.Cursor.visible = false;

        isDemoModeActive = false;
        // The left paddle is always human once a game starts.
        paddle1_leftScript.ToggleAI(false);
        currentPlayerCount = _playerCount;

        switch (_playerCount)
        {
            // Any count other than 2, 3 or 4 is played as one human against the computer on the
            // right paddle.
            default:
                // Falls back to a fixed name when no name is set, and again if the label is still
                // empty.
                if(steamName == string.Empty)
                {
                    steamName = "Player 1";
                }
                leftPlayerId.text = steamName;
                if(leftPlayerId.text == string.Empty)
                {
                    leftPlayerId.text = "Player 1";
                }
                paddle2_rightScript.ToggleAI(true); 
                paddle3.SetActive(false);
                player3Id.gameObject.SetActive(false);
                paddle4.SetActive(false);
                player4Id.gameObject.SetActive(false);
                rightPlayerId.text = "Computer";
                break;
            case 2:
                paddle2_rightScript.ToggleAI(false);
                paddle3.SetActive(false);
                player3Id.gameObject.SetActive(false);
                paddle4.SetActive(false);
                player4Id.gameObject.SetActive(false);
                rightPlayerId.text = "Player 2";
                break;
            case 3:
                paddle2_rightScript.ToggleAI(false);
                paddle3.SetActive(true);
                player3Id.gameObject.SetActive(true);
                paddle3Script.ToggleAI(false);
                paddle4.SetActive(true);
                player4Id.gameObject.SetActive(true);
                // In a three-player game the fourth paddle is run by the computer.
                paddle4Script.ToggleAI(true);
                rightPlayerId.text = "Player 2";
                player4Id.text = "Computer";
                break;
            case 4:
                paddle2_rightScript.ToggleAI(false);
                paddle3.SetActive(true);
                player3Id.gameObject.SetActive(true);
                paddle3Script.ToggleAI(false);
                paddle4.SetActive(true);
                player4Id.gameObject.SetActive(true);
                paddle4Script.ToggleAI(false);
                rightPlayerId.text = "Player 2";
                player4Id.text = "Player 4";
                break;
        }
        pointsToWin = _pointsToWin;
        powerUpMode = _gameMode;
        switch (_gameMode)
        {
            // Only modes 1 and 2 have their own ball settings; every other mode uses the normal
            // ones.
            default:
                minInitialBallQty = normalInitialBallMinimum;
                ballSpeed = normalStartingSpeed;
                break;
            case 1:
                minInitialBallQty = speedyInitialBallMinimum;
                ballSpeed = speedyStartingSpeed;
                break;
            case 2:
                minInitialBallQty = carnageInitialBallMinimum;
                ballSpeed = carnageStartingSpeed;
                break;
        }
        
        // Puts back the game sound level that demo mode muted.
        audioMixer.SetFloat("gameSoundsVolume", defaultGameVolume);
        ResetGame();
    }
    #endregion

    /// <summary>
    /// Places blocks only while a round runs and fewer than powerUpBlockCountMax exist; with no
    /// blocks on the field the timer also loses one whole unit per frame, so an empty field fills
    /// much faster.
    /// </summary>
    private void ManagePowerUpBlocks()
    {
        if (powerUpBlocksCount < powerUpBlockCountMax && isRoundInProgress)
        {
            if (powerUpBlocksCount < 1)
            {
                blockPlacementTimer--;
            }

            blockPlacementTimer -= Time.deltaTime;
            if (blockPlacementTimer <= 0 && powerUpBlocksCount < powerUpBlockCountMax)
            {
                CheckPowerUpBlockLocation();
                blockPlacementTimer = Random.Range(blockPlacementTimeMinimum, blockPlacementTimeMaximum);
            }
        }
    }

    /// <summary>
    /// Called for each ball that enters a goal; only the ball that brings activeBallCount to zero
    /// ends the round, and the goal it enters decides who scores.
    /// </summary>
    public void GoalScored(bool _isLeftGoal)
    {
        activeBallCount--;
        if (activeBallCount == 0)
        {
            isRoundInProgress = false;
            // A ball in the left goal scores for the right side, and the other way round.
            if (_isLeftGoal)
            {
                rightScore = rightScore + 1;
                // The flash colour is set first, and FlashColors then dims it from that value.
                colorFlashMaterial.SetColor("_EmissionColor", rightColor * Mathf.LinearToGammaSpace(backgroundFlashMaxValue));
                FlashColors();
                if (!isDemoModeActive)
                {
                    // With one player the right side is the computer, so the announcement names
                    // it.
                    if(currentPlayerCount == 1)
                    {
                        StartCoroutine(DisplayScoreAnnouncement("COMPUTER", rightColor, false));
                    }
                    else
                    {
                        StartCoroutine(DisplayScoreAnnouncement("Player 2", rightColor, false));
                    }
                    
                }
                else  //In demo mode no goal is scored, we just need to keep round going
                {
                    // Demo mode keeps the score tally but starts the next round at once without an
                    // announcement.
                    StartCoroutine(BeginRound(newRoundBallDelay)); //Extra delay to counteract the beginround delay
                }
                
            }
            else
            {
                leftScore ++;
                colorFlashMaterial.SetColor("_EmissionColor", leftColor * Mathf.LinearToGammaSpace(backgroundFlashMaxValue));
                FlashColors();
                if (!isDemoModeActive)
                {
                    // The left side is announced by steamName whatever the player count.
                    StartCoroutine(DisplayScoreAnnouncement(steamName, leftColor, true));
                }
                else  //In demo mode no goal is scored, we just need to keep round going
                {
                    StartCoroutine(BeginRound(newRoundBallDelay)); //Extra delay to counteract the beginround delay
                }
                
            }
        }
    }
    /// <summary>
    /// Starts a new dimming pass only when the flash is not already at its peak, stopping the
    /// previous pass so two never run together.
    /// </summary>
    public void FlashColors()
    {
        if(emissionValue != backgroundFlashMaxValue)
        {
            emissionValue = backgroundFlashMaxValue;
            if (backgroundFlash != null)
            {
                StopCoroutine(backgroundFlash);
            }
            backgroundFlash = StartCoroutine(DimColorFlash());

        }
    }

    #region Ball Methods
    /// <summary>
    /// Each pass multiplies the material's current emission by the gamma-corrected factor, so the
    /// fade compounds, then lowers the factor by 0.005 every 0.02 s; from a peak of 1 that takes
    /// about 200 passes, roughly 4 seconds.
    /// </summary>
    private IEnumerator DimColorFlash()
    {
        
        colorFlashMaterial.SetColor("_EmissionColor", colorFlashMaterial.GetColor("_EmissionColor") * Mathf.LinearToGammaSpace(emissionValue));
        emissionValue -= 0.005f;
        if (emissionValue > 0.001f)
        {
            yield return new WaitForSeconds(0.02f);
            // Each pass starts the next and stores it, so FlashColors can always stop the one that
            // is running.
            backgroundFlash = StartCoroutine(DimColorFlash());
        }
        else
        {
            // Once the factor is at or below 0.001 it is set to zero, which leaves the emission
            // black.
            emissionValue = 0f;
            colorFlashMaterial.SetColor("_EmissionColor", defaultEmission * Mathf.LinearToGammaSpace(emissionValue));
        }
       
            
    }

    /// <summary>
    /// Spawns a ball of the given prefab index at a random spot near the centre, x in -1 to 1 and y
    /// in -2 to 2.
    /// </summary>
    public void AddBall(int _ballType)
    {
        // The test runs before the increment, so with maxBallCount 10 a ball is still added at a
        // count of 10, bringing it to 11.
        if (activeBallCount <= maxBallCount)
        {
            GameObject newBall = Instantiate(ballTypes[_ballType],
                new Vector3(Random.Range(-1f, 1f), Random.Range(-2f, 2f), -0.65f), Quaternion.identity);

            newBall.name = "StandardBall"; //Just gave balls a proper name tag too, because "ball2d(clone($))" was a pain.

            // In mode 4 every new ball starts at full size.
            if (powerUpMode == 4)
            {
                newBall.GetComponent<StandardBall>().MaxBallSize();
            }

            activeBallCount++;
        }
        
    }

    /// <summary>
    /// Lowers the count for a ball removed without a goal; unlike GoalScored, reaching zero here
    /// does not end the round.
    /// </summary>
    public void RecordBallRemoved()
    {
        activeBallCount--;
    }

    #endregion 

    #region Power Up Methods
    /// <summary>
    /// Picks random points within the placement bounds and retries until one is at least
    /// minBlockSpacing from every tagged block, so the area must have room for one more block.
    /// </summary>
    private void CheckPowerUpBlockLocation()
    {
        bool canPlace = true;

        float x = Random.Range(-blockPlacementMax_x, blockPlacementMax_x);
        float y = Random.Range(-blockPlacementMax_y, blockPlacementMax_y);

        GameObject[] currentBlocks = GameObject.FindGameObjectsWithTag("PowerUpBlock");


        foreach (GameObject block in currentBlocks)
        {
            // The test point sits at z -0.25 while blocks are spawned at -0.875, so each measured
            // distance includes that 0.625 depth gap.
            if (Vector3.Distance(block.transform.position, new Vector3(x, y, -0.25f)) < minBlockSpacing)
            {
                canPlace = false;
            }

        }
        if (canPlace)
        {
            AddPowerUpBlock(x, y);
        }
        else
        {
            CheckPowerUpBlockLocation();
            return;
        }
    }

    /// <summary>
    /// Draws a type name from the list for the current mode, turns it into a block model and tells
    /// the new block its type.
    /// </summary>
    private void AddPowerUpBlock(float _x, float _y)
    {
        string newBlockType;
        switch (powerUpMode)
        {
            case 1:
                newBlockType = speedyModePowerUps[Random.Range(0, speedyModePowerUps.Length)];
                break;
            case 2:
                newBlockType = carnageModePowerUps[Random.Range(0, carnageModePowerUps.Length)];
                break;
            case 3:
                // Modes 3, 6, 7, 8 and any unknown mode draw from the full powerUpTypes list.
                newBlockType = powerUpTypes[Random.Range(0, powerUpTypes.Length)];
                break;
            case 4:
                newBlockType = bigBallModePowerups[Random.Range(0, bigBallModePowerups.Length)];
                break;
            case 5:
                newBlockType = acclerationModePowerups[Random.Range(0, acclerationModePowerups.Length)];
                break;
            case 6:
                newBlockType = powerUpTypes[Random.Range(0, powerUpTypes.Length)];
                break;
            case 7:
                newBlockType = powerUpTypes[Random.Range(0, powerUpTypes.Length)];
                break;
            case 8:
                newBlockType = powerUpTypes[Random.Range(0, powerUpTypes.Length)];
                break;
            case 9:
                newBlockType = allCrazyModePowerups[Random.Range(0, allCrazyModePowerups.Length)];
                break;
            default:
                newBlockType = powerUpTypes[Random.Range(0, powerUpTypes.Length)];
                break;
        }

        GameObject blockPrefab;
        // Only mode 3 uses the round models; the type names map the same way in both sets.
        if (powerUpMode == 3) //Use Round Models
        {
            switch (newBlockType)
            {
                case "normal":
                    blockPrefab = block_round_normal;
                    break;
                case "drunk":
                    blockPrefab = block_round_drunk;
                    break;
                case "plusBall":
                    blockPrefab = block_round_plus;
                    break;
                case "minusBall":
                    blockPrefab = block_round_minus;
                    break;
                case "speedUp":
                    blockPrefab = block_round_speedup;
                    break;
                case "bomb":
                    blockPrefab = block_round_bomb;
                    break;
                case "heart":
                    blockPrefab = block_round_heart;
                    break;
                case "shield":
                    blockPrefab = block_round_shield;
                    break;
                case "laser":
                    blockPrefab = block_round_laser;
                    break;
                case "grow":
                    blockPrefab = block_round_grow;
                    break;
                case "shrink":
                    blockPrefab = block_round_shrink;
                    break;
                // A name that matches no case falls back to the normal block.
                default:
                    blockPrefab = block_round_normal;
                    break;
            }
        }
        else //Use Cube Models
        {
            switch (newBlockType)
            {
                case "normal":
                    blockPrefab = block_cube_normal;
                    break;
                case "drunk":
                    blockPrefab = block_cube_drunk;
                    break;
                case "plusBall":
                    blockPrefab = block_cube_plus;
                    break;
                case "minusBall":
                    blockPrefab = block_cube_minus;
                    break;
                case "speedUp":
                    blockPrefab = block_cube_speedup;
                    break;
                case "bomb":
                    blockPrefab = block_cube_bomb;
                    break;
                case "heart":
                    blockPrefab = block_cube_heart;
                    break;
                case "shield":
                    blockPrefab = block_cube_shield;
                    break;
                case "laser":
                    blockPrefab = block_cube_laser;
                    break;
                case "grow":
                    blockPrefab = block_cube_grow;
                    break;
                case "shrink":
                    blockPrefab = block_cube_shrink;
                    break;
                default:
                    blockPrefab = block_cube_normal;
                    break;
            }
        }

        GameObject block = Instantiate(blockPrefab, new Vector3(_x, _y, -0.875f), Quaternion.identity);

        // The block gets the drawn name, not the model's own, so with an unmatched name a normal
        // model carries that type.
        block.GetComponent<PowerUpBlock>().SetBlockType(newBlockType);
        powerUpBlocksCount++;
    }

    /// <summary>
    /// Called by a block when it leaves the field, which frees room for ManagePowerUpBlocks to
    /// place another.
    /// </summary>
    public void PowerUpBlockRemoved()
    {
        powerUpBlocksCount--;
    }

    #endregion

    #region Paddle Upgrades
    /// <summary>
    /// Owner indexes 0 to 3 map to left, right, paddle 3 and paddle 4; any other value does
    /// nothing, here and in AddShield and NotePaddleDamage.
    /// </summary>
    public void RepairPaddle(int ballOwner)
    {
        switch (ballOwner)
        {
            case 0:
                paddle1_leftScript.RegeneratePaddle();
                break;
            case 1:
                paddle2_rightScript.RegeneratePaddle();
                break;
            case 2:
                paddle3Script.RegeneratePaddle();
                break;
            case 3:
                paddle4Script.RegeneratePaddle();
                break;
        }
    }

    public void AddShield(int _ballOwner)
    {
        switch (_ballOwner)
        {
            case 0:
                paddle1_leftScript.ActivateShield();
                break;
            case 1:
                paddle2_rightScript.ActivateShield();
                break;
            case 2:
                paddle3Script.ActivateShield();
                break;
            case 3:
                paddle4Script.ActivateShield();
                break;
        }
    }

    /// <summary>
    /// Each boost adds one step and clamps the result; with default 1, step 0.5 and max 2, sizes go
    /// 1, 1.5, 2, 2.
    /// </summary>
    public void LaserBoost(int _ballOwner)
    {
        laserSizes[_ballOwner] += laserSizeStep;
        laserSizes[_ballOwner] = Mathf.Clamp(laserSizes[_ballOwner], defaultLaserSize, maxLaserSize);
    }

    #endregion

    #region Laser Methods
    /// <summary>
    /// Slider maximums follow the round's recharge time so a full slider means a full charge.
    /// </summary>
    private void ConfigureLaserCharging()
    {
        leftLaserChargeSlider.maxValue = currentLaserRechargeTime;
        rightLaserChargeSlider.maxValue = currentLaserRechargeTime;
        player3LaserChargeSlider.maxValue = currentLaserRechargeTime;
        player4LaserChargeSlider.maxValue = currentLaserRechargeTime;
    }

    /// <summary>
    /// Charges grow by frame time until they reach the recharge time and can end slightly above it;
    /// a dead paddle is held at zero.
    /// </summary>
    private void ChargeLasers()
    {
        for (int i = 0; i < 4; i++)
        {
            if (laserCharges[i] < currentLaserRechargeTime)
            {
                laserCharges[i] += Time.deltaTime;
            }

            if (!isPaddleAlive[i])
            {
                laserCharges[i] = 0;
            }

        }
        UpdateLaserChargeSliders();
    }

    private void UpdateLaserChargeSliders()
    {
        leftLaserChargeSlider.value = laserCharges[0];
        rightLaserChargeSlider.value = laserCharges[1];
        player3LaserChargeSlider.value = laserCharges[2];
        player4LaserChargeSlider.value = laserCharges[3];
    }


    /// <summary>
    /// Called when a beam has shrunk away, so boosts from LaserBoost last for one shot.
    /// </summary>
    public void ResetLaser(int _paddleID)
    {
        laserSizes[_paddleID] = defaultLaserSize;
    }

    #endregion

    public void NotePaddleDamage(int _paddleID)
    {
        switch (_paddleID)
        {
            case 0:
                paddle1_leftScript.NotePaddleDamage();
                break;
            case 1:
                paddle2_rightScript.NotePaddleDamage();
                break;
            case 2:
                paddle3Script.NotePaddleDamage();
                break;
            case 3:
                paddle4Script.NotePaddleDamage();
                break;
        }
    }

    /// <summary>
    /// Plays this object's AudioSource and, if allowed, shakes the camera.
    /// </summary>
    public void PlayExplosionSound()
    {
        if (isScreenShakeAllowed)
        {
            cameraController.Shake(0.05f, 8, 2f);
        }
        audioSource.Play();
    }

    /// <summary>
    /// Reports the beam's full extent at once, then shrinks it over time; the charge is emptied so
    /// the paddle must recharge.
    /// </summary>
    public void LaserFired(int _paddleID, float _firingPointY)
    {
        float _beamSize = LaserSizes[_paddleID];
        // The beam loses a tenth of its size per step and waits that many seconds between steps,
        // so a size 2 beam steps every 0.2 s and lasts about 2 seconds.
        float _shrinkStep = _beamSize / 10;


        PaddleHit(_paddleID, (_firingPointY + (_beamSize * 0.5f)), (_firingPointY - (_beamSize * 0.5f)) );
        StartCoroutine(ShrinkBeam(_beamSize, _shrinkStep, _paddleID, _firingPointY));

        laserCharges[_paddleID] = 0f;
        UpdateLaserChargeSliders();
    }

    /// <summary>
    /// Each step reports the smaller extent around the same firing point and starts the next step;
    /// once the size reaches zero or less the paddle's beam size is reset.
    /// </summary>
    private IEnumerator ShrinkBeam(float _size, float _shrinkStep, int _paddleID, float _firingPointY)
    {

        yield return new WaitForSeconds(_shrinkStep);
        _size -= _shrinkStep;
        if (_size > 0)
        {
            PaddleHit(_paddleID, (_firingPointY + (_size * 0.5f)), (_firingPointY - (_size * 0.5f)));
            StartCoroutine(ShrinkBeam(_size, _shrinkStep, _paddleID, _firingPointY));
        }
        else
        {
            ResetLaser(_paddleID);
        }
        
                                
    }

    #region Scoring and Game WinPoints Methods
    /// <summary>
    /// Runs one second after the last ball scores; scores were already raised in GoalScored, so the
    /// win test here sees the new totals.
    /// </summary>
    IEnumerator DisplayScoreAnnouncement(string _goalScorer, Color _color, bool _didLeftScore)
    {       
        yield return new WaitForSeconds(1f);        
        pointScoredDisplay.SetActive(true);
        scoreDisplayMainMenuButton.SetActive(false);
        pointAnnounceText.text = _goalScorer + "\n SCORES !";
        // The scorer's colour and left or right gradient are applied to the announcement text.
        pointAnnounceText.color = new Color(_color.r, _color.g, _color.b, 255f);
        if (_didLeftScore)
        {
            pointAnnounceText.colorGradientPreset = leftGradient;
        }
        else
        {
            pointAnnounceText.colorGradientPreset = rightGradient;
        }
        audioSource.PlayOneShot(pointAnnounceSound1, 1f);        
        if (rightScore >= pointsToWin || leftScore >= pointsToWin)
        {
            // On a win the text is replaced and the menu button is shown and selected so a
            // controller can reach it.
            pointAnnounceText.text = _goalScorer + "\n WINS !";
            scoreDisplayMainMenuButton.SetActive(true);
            EventSystem.current.SetSelectedGameObject(scoreDisplayMainMenuButton);
           
            
        }

        StartCoroutine(UpdateScoreDisplay(_color));
        

    }

    /// <summary>
    /// The main score labels and the announcement labels all show the same totals.
    /// </summary>
    private void UpdateScoreText()
    {
        leftScoreDisplay.text = leftScore.ToString();
        rightScoreDisplay.text = rightScore.ToString();
        pointAnnounceGreenScore.text = leftScore.ToString();
        pointAnnouncePinkScore.text = rightScore.ToString();
    }

    /// <summary>
    /// One second after the announcement the numbers change; without a winner the next round starts
    /// after one more second plus BeginRound's 0.25 s delay.
    /// </summary>
    IEnumerator UpdateScoreDisplay(Color _winColor)
    {
        yield return new WaitForSeconds(1f);
        UpdateScoreText();
        audioSource.PlayOneShot(pointAnnounceSound2, 1f);       

        if (rightScore < pointsToWin && leftScore < pointsToWin)
        {
            yield return new WaitForSeconds(1f);
            StartCoroutine(BeginRound(0.25f)); //Set a small delay to help with physics
        }
        else
        {
            // Ends the game, so DimBorderLights stops and the winner loop controls the lights.
            isGameInProgress = false;
            isOnWinScreen = true;
            StartCoroutine(WeHaveAWinner(_winColor));

            UnityEngine.Cursor.visible = true;
        }
    }

    /// <summary>
    /// Every half second each light switches between white and the winner's colour, starting from
    /// white after a round; the loop restarts itself until StopAllCoroutines in ResetGame ends it.
    /// </summary>
    IEnumerator WeHaveAWinner(Color _winColor)
    {
        foreach (Light light in borderLights)
        {
            if (light.color == _winColor)
            {
                light.color = Color.white;
            }
            else
            {
                light.color = _winColor;
            }
        }
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(WeHaveAWinner(_winColor));
    }
    #endregion

    public void ProcessPaddleHit(int _whichRay, int _hitPaddle, Vector3 hitLocation)
    {
        
    }

    /// <summary>
    /// Called with a paddle index 0 to 3; ChargeLasers reads the flag every frame.
    /// </summary>
    public void UpdatePaddleStatus(bool _isAlive, int _paddleID)
    {
        isPaddleAlive[_paddleID] = _isAlive;
    }
    /// <summary>
    /// Checks only the first light's intensity, so the lights need to share the same level; they
    /// fade by lightFadeMultiplier per second and can end one frame below the default.
    /// </summary>
    private void DimBorderLights()
    {
        if(isGameInProgress && borderLights[0].intensity > borderLightsDefaultIntensity)
        {
            foreach(Light light in borderLights)
            {
                light.intensity -= Time.deltaTime * lightFadeMultiplier;
            }
        }
    }

    #region Audio Methods
    /// <summary>
    /// The value is written in mixer units and stored as defaultGameVolume so BeginGame can put it
    /// back after demo mode mutes it.
    /// </summary>
    public void SetGameVolume(float _volume)
    {
        audioMixer.SetFloat("gameSoundsVolume", _volume);
        mainMenuCanvas.GetComponent<AudioSource>().Play();
        defaultGameVolume = _volume;
    }

    public void SetMusicVolume(float _volume)
    {
        audioMixer.SetFloat("musicVolume", _volume);
    }

    public void ToggleMusic()
    {
    }

    #endregion


    /// <summary>
    /// Pausing is only offered during a running round outside demo mode; a second press resumes.
    /// </summary>
    public void CheckforPause()
    {
        if (isRoundInProgress && !isDemoModeActive) //Can SHOW pause menu if and only if not in demo mode
        {
            if (isGamePaused) //If already paused, unpause
            {
                UnPauseGame();
            }
            else //If not paused,  pause
            {
                PauseGame();
                pauseMenuResumeButton.Select(); //Autoselect resume
            }
        }
    }

    /// <summary>
    /// A time scale of zero stops frame-time charging and every WaitForSeconds coroutine, so
    /// rounds, flashes and announcements freeze until UnPauseGame.
    /// </summary>
    public void PauseGame()
    {
        isGamePaused = true;
        Time.timeScale = 0f;
        pauseMenu.SetActive(true);
        pauseMenuResumeButton.Select();
        

        UnityEngine.Cursor.visible = true;

        // The current music level is saved before muting so UnPauseGame can restore it.
        audioMixer.GetFloat("musicVolume", out setMusicVolume);
        audioMixer.SetFloat("musicVolume", -60);
    }

    public void UnPauseGame()
    {
        isGamePaused = false;
        pauseMenu.SetActive(false);
        Time.timeScale = 1f;
        UnityEngine.Cursor.visible = false;
        audioMixer.SetFloat("musicVolume", setMusicVolume);

    }

    /// <summary>
    /// Pauses on any disconnect outside demo mode, even between rounds, where CheckforPause would
    /// not.
    /// </summary>
    void OnControllerDisconnected(ControllerStatusChangedEventArgs args)
    {
        if (!isDemoModeActive && !isGamePaused)
        {
            PauseGame(); //Pause if a controller is disconnected
        }
        
    }

    public void ShowCursor()
    {
        UnityEngine.Cursor.visible = true;
    }

    /// <summary>
    /// HTML5 shows the same panels as PC; no branch hides the panel.
    /// </summary>
    public void OpenControlsMenu()
    {
        switch (scenePlatform)
        {
            case Platform.PC:
                if (limitToTwoPlayer)
                {
                    controlsPanelPC_2pOnly.SetActive(true);
                }
                else
                {
                    controlsPanelPC.SetActive(true);
                }
                
               
                break;
            case Platform.Xbox:
                controlsPanelXbox.SetActive(true);
                break;
            case Platform.HTML5:
                
                if (limitToTwoPlayer)
                {
                    controlsPanelPC_2pOnly.SetActive(true);
                }
                else
                {
                    controlsPanelPC.SetActive(true);
                }
                
                break;
        }
    }

    /// <summary>
    /// Moves to the next track and wraps; with three songs, index 2 goes to 3 and then to 0.
    /// </summary>
    private void ChangeMusic(bool _isMenu)
    {
        

        currentMusic += 1;

        if (currentMusic >= musicSongs.Length)
        {
            currentMusic = 0;
        }

        if (_isMenu)
        {
            // The menu flag forces track 0 after the advance.
            currentMusic = 0; //Menu music is track 0, don't want it switching the the game_ready track during a game
        }

        musicAudioSource.Stop();
        musicAudioSource.clip = musicSongs[currentMusic];
        // The label shows the zero-based track index.
        musicTrackNumber.text = currentMusic.ToString();
        musicAudioSource.Play();
    }
    #endregion
    #region  OLD Methods

	/// <summary>
	/// Starts a new game with the stored player count, points to win and mode.
	/// </summary>
	public void RestartRound()
    {
        instance.BeginGame(currentPlayerCount, pointsToWin, powerUpMode);
    }

    private void OnDestroy()
    {
        ReInput.ControllerDisconnectedEvent -= OnControllerDisconnected;
    }

    #endregion
}
