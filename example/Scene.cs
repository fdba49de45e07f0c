/*
 * Build creates every object through Make and attaches each component through Add. Add hands the
 * new component its settings through Wire as alternating name and value arguments, so one call
 * both creates and configures a component, and its result can be passed straight in as another
 * component's value. Paddle, Laser, Ball and Block each build a template, pass it through
 * Engine.Prefab, and return it to become a field of a game script. Build has to run before the
 * first frame, and it ends with Engine.Load once every field and listener is set. Mixer stays
 * public after Build so that Commands.Show can read it.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene in code, as Unity's scene file would, and loads it. Art and sound are
/// placeholders: plain materials and empty named clips. The field runs from x -10 to 10 and y -4.5
/// to 4.5, with the paddles at x ±8 and the inside paddles at ±5.
/// </summary>
public static class Scene
{
    /// <summary>
    /// Created by Build, passed to GameController as audioMixer, and read by Commands.Show for its
    /// exposed values.
    /// </summary>
    public static AudioMixer Mixer;

    /// <summary>
    /// The eleven power-up names given to GameController as powerUpTypes; each mode list further
    /// down draws from these same names.
    /// </summary>
    private static readonly string[] allBlocks = { "normal", "drunk", "speedUp", "plusBall", "minusBall", "bomb", "heart", "shield", "laser", "grow", "shrink" };

    public static void Build()
    {
        Mixer = new AudioMixer();
        // All three volumes start at 0, the top of the -80 to 0 range of the options sliders.
        Mixer.SetFloat("mainVolume", 0f);
        Mixer.SetFloat("gameSoundsVolume", 0f);
        Mixer.SetFloat("musicVolume", 0f);
        // left is the green side and right the pink. They colour Paddle1 and Paddle2 and are
        // GameController's leftColor and rightColor.
        Color left = new Color(0.1f, 1f, 0.4f), right = new Color(1f, 0.2f, 0.6f);

        Add<EventSystem>(Make("EventSystem"));
        // The CameraControl is handed to GameController as cameraController. Its shake always
        // returns to the position the camera holds when the shake starts, which here is z -10.
        CameraControl cameraControl = Add<CameraControl>(Make("Camera", new Vector3(0f, 0f, -10f)));

        // The field
        Add<Collider>(Make("TopWall", new Vector3(0f, 4.75f, 0f), new Vector3(22f, 0.5f, 1f), "SideWalls"));
        // The walls are 0.5 thick and centred at y ±4.75, so their inner faces lie at ±4.5, the
        // field's edges. At 22 wide they cover x from -11 to 11.
        Add<Collider>(Make("BottomWall", new Vector3(0f, -4.75f, 0f), new Vector3(22f, 0.5f, 1f), "SideWalls"));
        // The goals are 1 wide and centred at x ±10.5, so they span 10 to 11, just past each end
        // of the field. They are triggers, tagged by side.
        Add<Collider>(Make("GoalLeft", new Vector3(-10.5f, 0f, 0f), new Vector3(1f, 9f, 1f), "GoalZoneLeft"), "isTrigger", true);
        Add<Collider>(Make("GoalRight", new Vector3(10.5f, 0f, 0f), new Vector3(1f, 9f, 1f), "GoalZoneRight"), "isTrigger", true);
        // The trigger block sits at (0, 3.5). Show reports whether its TestBlockScript sees an
        // obstacle.
        GameObject testBlock = Make("TestBlock", new Vector3(0f, 3.5f, 0f), new Vector3(1f, 0.5f, 1f));
        Add<Collider>(testBlock, "isTrigger", true);
        Add<TestBlockScript>(testBlock);
        Renderer background = Add<Renderer>(Make("Background"), "sharedMaterial", Mat("Background", new Color(0.1f, 0.1f, 0.15f)));
        Light[] borderLights = new Light[4];
        for (int i = 0; i < 4; i++)
        {
            // Named BorderLight1 to BorderLight4, the names Show looks up.
            borderLights[i] = Add<Light>(Make("BorderLight" + (i + 1)));
        }

        // The UI
        GameObject readyText = Text("ReadyText", "READY", false).gameObject;
        // ReadyText and GoText start hidden.
        GameObject goText = Text("GoText", "GO!", false).gameObject;
        GameObject pauseMenu = Make("PauseMenu");
        // The button is made under the still-active pause menu, and then the whole menu is hidden
        // by deactivating only the parent.
        Button resumeButton = Add<Button>(Make("ResumeButton", Vector3.zero, Vector3.one, "Untagged", pauseMenu));
        pauseMenu.SetActive(false);
        GameObject pointScored = Make("PointScoredDisplay");
        TextMeshProUGUI announce = Text("PointAnnounceText", "", true, pointScored);
        TextMeshProUGUI greenScore = Text("GreenScore", "0", true, pointScored);
        TextMeshProUGUI pinkScore = Text("PinkScore", "0", true, pointScored);
        GameObject mainMenuButton = Make("MainMenuButton", Vector3.zero, Vector3.one, "Untagged", pointScored);
        Add<Button>(mainMenuButton);
        // Deactivating the parent leaves its texts and button active themselves but inactive in
        // the hierarchy, so Show leaves them out.
        pointScored.SetActive(false);
        Slider[] laserSliders = new Slider[4];
        for (int i = 0; i < 4; i++)
        {
            // LaserSlider1 to LaserSlider4 are in player order and are wired below as left, right,
            // player 3 and player 4.
            laserSliders[i] = Add<Slider>(Make("LaserSlider" + (i + 1)));
        }
        // GameController receives the panels by position: PC, PC two-player only, Xbox. Each panel
        // gets a back button known to its HighlightBackButton, and the panel is hidden afterwards.
        GameObject[] controlsPanels = { Make("ControlsPanelPC"), Make("ControlsPanelPC2P"), Make("ControlsPanelXbox") };
        foreach (GameObject panel in controlsPanels)
        {
            Button back = Add<Button>(Make(panel.name + "Back", Vector3.zero, Vector3.one, "Untagged", panel));
            Add<HighlightBackButton>(panel, "backButton", back);
            panel.SetActive(false);
        }

        // The main menu
        GameObject mainMenu = Make("MainMenu");
        // gameModes and gameModeDescriptors are parallel arrays of ten entries. The mode texts
        // start on entry 0, and the points text shows 3 to match pointsToWin, out of a maximum of
        // 10. uiAudioClick gets an AudioSource that the nested Add puts on mainMenu itself.
        Add<MainMenuScript>(mainMenu,
            "playerCountText", Text("PlayerCountText", "1", true, mainMenu),
            "pointsToWin", 3, "pointsToWinText", Text("PointsToWinText", "3", true, mainMenu), "maxPointsToWin", 10,
            "uiAudioClick", Add<AudioSource>(mainMenu, "clip", Clip("click")),
            "gameModes", new[] { "Normal", "Speedy", "Carnage", "Round Blocks", "Big Ball", "Acceleration", "Gravity", "Fast Recharge", "Instant Lasers", "All Drunk" },
            "gameModeDescriptors", new[] { "The classic game.", "Faster balls, faster music.", "More balls, more bombs.", "Round blocks.", "Every ball at its biggest.", "Balls speed up on every hit.", "Balls fall toward the floor.", "Lasers recharge fast.", "Lasers never need to recharge.", "Every ball is drunk." },
            "gameModeText", Text("GameModeNameText", "Normal", true, mainMenu),
            "gameModeDescriptionText", Text("GameModeDescriptionText", "The classic game.", true, mainMenu),
            "playButton", Add<Button>(Make("PlayButton", Vector3.zero, Vector3.one, "Untagged", mainMenu)));
        GameObject mainMenuCanvas = Make("MainMenuCanvas");
        Add<AudioSource>(mainMenuCanvas, "clip", Clip("volumePreview"));

        // The options, read from the saved preferences at start
        GameObject options = Make("Options");
        // Both volume sliders run from -80 to 0 and stay at 0 until PlayerPreferences sets them.
        Slider effects = Add<Slider>(Make("EffectsSlider", Vector3.zero, Vector3.one, "Untagged", options), "minValue", -80f, "maxValue", 0f);
        Slider music = Add<Slider>(Make("MusicSlider", Vector3.zero, Vector3.one, "Untagged", options), "minValue", -80f, "maxValue", 0f);
        // Starting on, to agree with the isScreenShakeAllowed true given to both PlayerPreferences
        // and GameController.
        Toggle screenShake = Add<Toggle>(Make("ScreenShakeToggle", Vector3.zero, Vector3.one, "Untagged", options), "isOn", true);
        Toggle fullScreen = Add<Toggle>(Make("FullscreenToggle", Vector3.zero, Vector3.one, "Untagged", options));
        // PlayerPreferences holds the same slider and toggle objects that the change events below
        // are attached to.
        PlayerPreferences preferences = Add<PlayerPreferences>(options, "soundEffectsSlider", effects, "musicSlider", music,
            "screenShakeToggle", screenShake, "isScreenShakeAllowed", true, "fullScreenToggle", fullScreen);

        Add<SteamScript>(Make("Steam"));

        // The paddles and the ball
        PaddleStandard paddle1 = Paddle(0, "Paddle1", -8f, left);
        // Ids 0 to 3 follow the names. Paddle1 and Paddle2 sit at the ends, x -8 and 8, and
        // Paddle3 and Paddle4 are the inside paddles at -5 and 5.
        PaddleStandard paddle2 = Paddle(1, "Paddle2", 8f, right);
        PaddleStandard paddle3 = Paddle(2, "Paddle3", -5f, new Color(0.2f, 0.6f, 1f));
        PaddleStandard paddle4 = Paddle(3, "Paddle4", 5f, new Color(1f, 0.6f, 0.1f));
        // The inside paddles start inactive, so Show reports them as off.
        paddle3.gameObject.SetActive(false);
        paddle4.gameObject.SetActive(false);
        GameObject ball = Ball();
        // One cube and one round block template, shared by every power-up type below.
        GameObject cube = Block("CubeBlock"), round = Block("RoundBlock");

        GameObject controller = Make("GameController");
        Add<AudioSource>(controller, "clip", Clip("explosion"));
        // Every name here has to match a field or property of GameController or of a base type,
        // because Wire looks members up by name. The explosion AudioSource is added to the
        // controller before its GameController. The music source is a new object named Music,
        // which Show later finds by that name.
        GameController game = Add<GameController>(controller,
            "scenePlatform", GameController.Platform.PC, "areBorderLightsDynamic", true, "areBallLightsOn", true,
            "controlsPanelPC", controlsPanels[0], "controlsPanelPC_2pOnly", controlsPanels[1], "controlsPanelXbox", controlsPanels[2],
            "paddle1", paddle1.gameObject, "paddle2", paddle2.gameObject, "paddle3", paddle3.gameObject, "paddle4", paddle4.gameObject,
            "paddle1_leftScript", paddle1, "paddle2_rightScript", paddle2, "paddle3Script", paddle3, "paddle4Script", paddle4,
            "pointsToWin", 3, "paddleMovementSpeed_NonPhysics", 8f,
            "leftColor", left, "rightColor", right, "player3Color", new Color(0.2f, 0.6f, 1f), "player4Color", new Color(1f, 0.6f, 0.1f),
            "drunkColor", new Color(0.6f, 0.3f, 1f), "speedUpColor", new Color(1f, 1f, 0f), "bombColor", new Color(1f, 0.1f, 0f),
            "leftGradient", new TMP_ColorGradient(), "rightGradient", new TMP_ColorGradient(),
            "mainMenuObject", mainMenu, "mainMenuCanvas", mainMenuCanvas, "readyTextObject", readyText, "goTextObject", goText,
            "menuPauseTime", 1f, "pauseMenu", pauseMenu, "pauseMenuResumeButton", resumeButton,
            "leftScoreDisplay", Text("LeftScore", "0"), "rightScoreDisplay", Text("RightScore", "0"),
            "leftPlayerId", Text("LeftPlayerName", "Player 1"), "rightPlayerId", Text("RightPlayerName", "Computer"),
            "player3Id", Text("Player3Name", "Player 3", false), "player4Id", Text("Player4Name", "Player 4", false),
            "pointScoredDisplay", pointScored, "pointAnnounceText", announce, "pointAnnounceGreenScore", greenScore, "pointAnnouncePinkScore", pinkScore,
            "scoreDisplayMainMenuButton", mainMenuButton, "pointAnnounceSound1", Clip("announce1"), "pointAnnounceSound2", Clip("announce2"),
            "gameModeText", Text("GameModeText", ""),
            "ballTypes", new[] { ball }, "newRoundBallDelay", 1f, "normalInitialBallMinimum", 1, "normalStartingSpeed", 6f,
            "speedyInitialBallMinimum", 2, "speedyStartingSpeed", 8f, "carnageInitialBallMinimum", 4, "carnageStartingSpeed", 6, "maxBallCount", 6,
            "defaultLaserSize", 0.6f, "maxLaserSize", 1.8f, "laserSizeStep", 0.4f, "normalLaserRechargeTime", 3f, "laserRechargeTimefast", 1f,
            "leftLaserChargeSlider", laserSliders[0], "rightLaserChargeSlider", laserSliders[1],
            "player3LaserChargeSlider", laserSliders[2], "player4LaserChargeSlider", laserSliders[3],
            "defaultPowerUpBlockLifetime", 10f, "maxGlow", 2f, "blockGlowFadeRate", 0.05f, "powerUpBlockCountMax", 5,
            "blockPlacementTimeMinimum", 1f, "blockPlacementTimeMaximum", 3f, "blockPlacementMax_x", 5f, "blockPlacementMax_y", 3f, "minBlockSpacing", 1.5f,
            "powerUpTypes", allBlocks,
            "speedyModePowerUps", new[] { "normal", "speedUp", "plusBall", "minusBall", "bomb" },
            "carnageModePowerUps", new[] { "normal", "bomb", "plusBall", "laser", "shield", "heart" },
            "bigBallModePowerups", new[] { "normal", "grow", "shrink", "heart", "shield", "laser" },
            "acclerationModePowerups", new[] { "normal", "speedUp", "plusBall", "minusBall", "laser" },
            "allCrazyModePowerups", new[] { "drunk", "speedUp", "plusBall", "minusBall", "grow", "shrink" },
            "borderLights", borderLights, "borderLightsDefaultIntensity", 1f, "borderLightsFlashIntensity", 3f, "lightFadeMultiplier", 2f,
            "defaultEmission", new Color(0f, 0f, 0f), "backgroundFlashMaxValue", 1f, "backgroundRend", background,
            "cameraController", cameraControl, "isScreenShakeAllowed", true,
            "audioMixer", Mixer, "defaultGameVolume", 0f, "musicSongs", new[] { Clip("track0"), Clip("track1"), Clip("track2") },
            "musicAudioSource", Add<AudioSource>(Make("Music"), "clip", Clip("track0")), "speedyMusicPitch", 1.2f,
            "musicTrackNumber", Text("MusicTrackNumber", "0"), "startAIinDemoMode", true);
        // Sets 22 fields, block_cube_X and block_round_X for each of the eleven suffixes, all
        // pointing to the same two templates. The suffixes are parts of field names, not entries
        // of allBlocks, and are spelled differently.
        foreach (string type in new[] { "normal", "drunk", "speedup", "plus", "minus", "bomb", "heart", "shield", "laser", "grow", "shrink" })
        {
            Wire(game, "block_cube_" + type, cube, "block_round_" + type, round);
        }

        // The options menu's change events
        effects.onValueChanged.AddListener(preferences.ChangeEffectsVolume);
        // Each options control feeds both PlayerPreferences and GameController, so one slider
        // change reaches both.
        effects.onValueChanged.AddListener(game.SetGameVolume);
        music.onValueChanged.AddListener(preferences.ChangeMusicVolume);
        music.onValueChanged.AddListener(game.SetMusicVolume);
        screenShake.onValueChanged.AddListener(preferences.ToggleScreenShake);
        fullScreen.onValueChanged.AddListener(preferences.ToggleFullscreenMode);

        // Called last, when every field and listener above is in place.
        Engine.Load();
    }

    /// <summary>
    /// A paddle with its light, firing point and laser size markers; its pieces and laser are
    /// prefabs of its own.
    /// </summary>
    private static PaddleStandard Paddle(int _id, string _name, float _x, Color _color)
    {
        // A negative x makes a left paddle: tag PaddleLeft, laser facing +x, and laser offset
        // +0.3. Paddle3 at -5 is therefore a left paddle, and with id 2 it is also an inside
        // paddle.
        bool isLeft = _x < 0f;
        Material material = Mat(_name + "Material", _color);
        // A 0.25 by 0.2 piece template tagged PaddlePiece, the tag Show counts by. It shares the
        // paddle's material object.
        GameObject piece = Engine.Prefab(Make("paddlePiece", Vector3.zero, new Vector3(0.25f, 0.2f, 0.25f), "PaddlePiece"));
        Add<Renderer>(piece, "sharedMaterial", material);
        Add<Collider>(piece);
        Add<PaddlePiece>(piece);

        GameObject paddle = Make(_name, new Vector3(_x, 0f, 0f), Vector3.one, isLeft ? "PaddleLeft" : "PaddleRight");
        Add<Rigidbody>(paddle);
        Add<Renderer>(paddle, "sharedMaterial", material);
        // The firing point is a child of the paddle, and the two size markers are children of the
        // firing point. All three start at the paddle's position.
        GameObject firingPoint = Make("LaserFiringPoint", paddle.transform.position, Vector3.one, "Untagged", paddle);
        // The LineRenderer is added to the paddle itself and given to PaddleStandard as lr.
        return Add<PaddleStandard>(paddle, "playerId", _id, "lr", Add<LineRenderer>(paddle), "paddlePiece", piece,
            "paddleShieldMaterial", Mat("Shield", new Color(0.5f, 0.9f, 1f)), "shieldLifetime", 5f, "shieldLightColor", new Color(0.5f, 0.9f, 1f),
            "defaultEmission", _color, "startingPaddleWidth", 2.4f,
            "paddleLight", Add<Light>(Make("Light", paddle.transform.position, Vector3.one, "Untagged", paddle)),
            "defaultLightIntensity", 1f, "maxLightFlashIntensity", 2f, "lightFlashTime", 0.2f, "lightFlashStep", 0.1f,
            "isLeftPaddle", isLeft, "isInsidePaddle", _id > 1, "laserFiringPoint", firingPoint,
            "laserSizeMarkerTop", Make("LaserSizeMarkerTop", paddle.transform.position, Vector3.one, "Untagged", firingPoint),
            "laserSizeMarkerBottom", Make("LaserSizeMarkerBottom", paddle.transform.position, Vector3.one, "Untagged", firingPoint),
            "laserWeapon", Laser(isLeft), "laserPositionOffset", isLeft ? 0.3f : -0.3f);
    }

    /// <summary>
    /// The beam, its collider and its lights lie along x from where it is fired toward the other
    /// side, since no rotation is modelled.
    /// </summary>
    private static GameObject Laser(bool _isLeft)
    {
        // +1 for a left paddle, -1 for a right one; every x offset below is multiplied by it.
        float direction = _isLeft ? 1f : -1f;
        GameObject laser = Engine.Prefab(Make("Laser"));
        GameObject beam = Make("Beam", new Vector3(direction * 8f, 0f, 0f), new Vector3(1f, 16f, 0.1f), "Untagged", laser);
        // Centred 8 along the direction and 16 long in x, the collider spans 0 to 16 from the
        // laser's origin for a left laser and 0 to -16 for a right one.
        GameObject laserCollider = Make("LaserCollider", new Vector3(direction * 8f, 0f, 0f), new Vector3(16f, 0.1f, 0.1f), "Untagged", laser);
        Add<Collider>(laserCollider, "isTrigger", true);
        Add<LaserColliderScript>(laserCollider);
        GameObject[] beamLights = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            // The lights start at 1, 6 and 11 units along the direction; on a right laser,
            // BeamLight2 is at x -11.
            beamLights[i] = Make("BeamLight" + i, new Vector3(direction * (1f + 5f * i), 0f, 0f), Vector3.one, "Untagged", laser);
            Add<BeamRider>(beamLights[i], "leftStartX", -8f, "rightStartX", 8f, "travelDistance", 16f,
                "pointLight", Add<Light>(beamLights[i], "enabled", false));
        }
        Add<AudioSource>(laser);
        Add<LaserWeaponScript>(laser, "beamVisual", beam, "beamLights", beamLights, "beamLightSpeed", 20f,
            "audioClips", new[] { Clip("laser1"), Clip("laser2") }, "beamRend", Add<Renderer>(beam, "sharedMaterial", Mat("Beam", Color.white)));
        return laser;
    }

    private static GameObject Ball()
    {
        // The explosion template is built first because the ball's StandardBall holds it as
        // bombExplosion.
        GameObject bombExplosion = Engine.Prefab(Make("BombExplosion"));
        Add<Collider>(bombExplosion, "isTrigger", true);
        Add<BombExplosionScript>(bombExplosion, "explosionLifetime", 1f, "startSize", 0.5f, "maxSize", 5f, "lightIntensityStep", 0.1f,
            "explosionLight", Add<Light>(bombExplosion));
        // Tagged Ball, which Show searches for. A scale of 0.3 is one 0.1 step above minimumSize
        // and three below maximumSize.
        GameObject ball = Engine.Prefab(Make("StandardBall", Vector3.zero, new Vector3(0.3f, 0.3f, 0.3f), "Ball"));
        Add<Rigidbody>(ball);
        Add<Collider>(ball);
        Add<Renderer>(ball, "sharedMaterial", Mat("Ball", Color.white));
        Add<AudioSource>(ball, "clip", Clip("paddleHit"));
        Add<StandardBall>(ball, "ballLight", Add<Light>(ball), "trailRend", Add<TrailRenderer>(ball),
            "drunkBallMaterial", Mat("DrunkBall", new Color(0.6f, 0.3f, 1f)), "bombBallMaterial", Mat("BombBall", new Color(1f, 0.1f, 0f)),
            "startingForce", 50f, "startingSpeed", 6f, "maxSpeed", 12f, "paddleBoost", 2f, "paddleVertBoost", 0.3f,
            "explosionPS", Engine.Prefab(Make("Explosion")), "bombExplosion", bombExplosion,
            "swerveTimerThreshold", 0.5f, "crazyForce", 100f, "speedUpAmount", 1f, "gravityValue", 5f,
            "minimumSize", 0.2f, "maximumSize", 0.6f, "sizeChangeStepSize", 0.1f,
            "bounceSound", Clip("bounce"), "alertSound", Clip("alert"), "popSound", Clip("pop"), "popFinalSound", Clip("popFinal"));
        return ball;
    }

    private static GameObject Block(string _name)
    {
        // Tagged PowerUpBlock, the tag Show finds blocks by.
        GameObject block = Engine.Prefab(Make(_name, Vector3.zero, new Vector3(0.6f, 0.6f, 0.6f), "PowerUpBlock"));
        Add<Collider>(block);
        Add<PowerUpBlock>(block, "powerUpLabels", new Material[0], "addBallLimit", 2, "hitCountMax", 3);
        // The Plane's material is named after the block, so Show prints CubeBlock or RoundBlock
        // after each power-up type.
        Add<Renderer>(Make("Plane", Vector3.zero, Vector3.one, "Untagged", block), "sharedMaterial", Mat(_name, new Color(0.8f, 0.8f, 0.8f)));
        return block;
    }

    /// <summary>
    /// _scale is nullable because Vector3.one is not a compile-time constant and so cannot be a
    /// parameter default; null becomes Vector3.one below. Without an explicit argument, an object
    /// sits at the origin, tagged Untagged, with no parent.
    /// </summary>
    private static GameObject Make(string _name, Vector3 _position = default(Vector3), Vector3? _scale = null, string _tag = "Untagged", GameObject _parent = null)
    {
        GameObject go = new GameObject(_name);
        go.tag = _tag;
        go.transform.position = _position;
        go.transform.localScale = _scale ?? Vector3.one;
        // The position is set before parenting, so it is given in world space. A null parent
        // leaves the object at the top level.
        go.transform.SetParent(_parent?.transform);
        return go;
    }

    private static TextMeshProUGUI Text(string _name, string _text, bool _isActive = true, GameObject _parent = null)
    {
        // The text is set through Wire, and the object is then shown or hidden as _isActive asks.
        TextMeshProUGUI text = Add<TextMeshProUGUI>(Make(_name, Vector3.zero, Vector3.one, "Untagged", _parent), "text", _text);
        text.gameObject.SetActive(_isActive);
        return text;
    }

    private static Material Mat(string _name, Color _color)
    {
        Material material = new Material { name = _name };
        // The base colour and the emission colour are set to the same value.
        material.SetColor("_Color", _color);
        material.SetColor("_EmissionColor", _color);
        return material;
    }

    private static AudioClip Clip(string _name)
    {
        return new AudioClip { name = _name };
    }

    private static T Add<T>(GameObject _go, params object[] _fields) where T : Component, new()
    {
        // Returns the component, so an Add call can be written directly as another component's
        // field value.
        return Wire(_go.AddComponent<T>(), _fields);
    }

    /// <summary>
    /// Sets serialized fields (or properties) by name, as Unity's scene loading does.
    /// </summary>
    private static T Wire<T>(T _target, params object[] _fields)
    {
        // DeclaredOnly is combined with the walk up BaseType below, so private fields declared on
        // base classes are reached as well.
        const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        for (int i = 0; i < _fields.Length; i += 2)
        {
            // Arguments come in pairs: the name at an even index, its value right after it.
            string name = (string)_fields[i];
            bool isSet = false;
            for (System.Type type = _target.GetType(); !isSet; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, any);
                // A field is preferred; a property is looked up only when no field of that name is
                // declared on the current type.
                PropertyInfo property = field == null ? type.GetProperty(name, any) : null;
                // Values are stored as given, with no conversion, so each one must already be of
                // the member's type.
                field?.SetValue(_target, _fields[i + 1]);
                property?.SetValue(_target, _fields[i + 1]);
                isSet = field != null || property != null;
            }
        }
        return _target;
    }
}
