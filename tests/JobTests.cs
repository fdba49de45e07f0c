/*
 * Drives the game scene through one test per job: each test first calls Start, then steers play
 * with Do commands such as click, wait, hold, release, press, axis, set, unplug and overlay. It
 * checks what comes out in UI texts, components, GameController state and the mixer's exposed
 * values. Helpers from Play place or move a ball by position and velocity, run it into a named
 * block, count a paddle's pieces and clear blocks. Game, Time, Screen and the event system's
 * selection are static and seen by every test. Some tests undo what a block met at round start may
 * have done, such as a widened beam or a damaged paddle, before they check exact numbers.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using Xunit;
using static Play;

/// <summary>
/// One test a job, through the scene as the example builds it.
/// </summary>
public class JobTests
{
    [Fact]
    public void MenuChoicesStayInRangeAndModesWrap()
    {
        Start();
        Game.limitToTwoPlayer = true;
        // With the two-player limit on, two raises are expected to stop at 2. With the limit
        // lifted, three more stop at 4, and four lowers bottom out at 1, so the count is held to
        // the range 1 to 4.
        Do("click MainMenu ChangeNumberOfPlayers true", "click MainMenu ChangeNumberOfPlayers true");
        Assert.Equal("2", Text("PlayerCountText"));
        Game.limitToTwoPlayer = false;
        Do("click MainMenu ChangeNumberOfPlayers true", "click MainMenu ChangeNumberOfPlayers true", "click MainMenu ChangeNumberOfPlayers true");
        Assert.Equal("4", Text("PlayerCountText"));
        for (int i = 0; i < 4; i++)
        {
            Do("click MainMenu ChangeNumberOfPlayers false");
        }
        Assert.Equal("1", Text("PlayerCountText"));

        // Three lowers are expected to reach 1 and twelve raises to reach 10, so points to win
        // stay between 1 and 10.
        Do("click MainMenu ChangePointsToWin false", "click MainMenu ChangePointsToWin false", "click MainMenu ChangePointsToWin false");
        Assert.Equal("1", Text("PointsToWinText"));
        for (int i = 0; i < 12; i++)
        {
            Do("click MainMenu ChangePointsToWin true");
        }
        Assert.Equal("10", Text("PointsToWinText"));

        // Stepping back from the starting mode is expected to land on All Drunk. Two steps forward
        // reach Speedy, which sets the music pitch to 1.2, and one more step away from Speedy puts
        // the pitch back to 1.
        Do("click MainMenu ChangeGameMode false");
        Assert.Equal("All Drunk", Text("GameModeNameText"));
        Assert.Equal("Every ball is drunk.", Text("GameModeDescriptionText"));
        Do("click MainMenu ChangeGameMode true", "click MainMenu ChangeGameMode true");
        Assert.Equal("Speedy", Text("GameModeNameText"));
        Assert.Equal(1.2f, Game.musicAudioSource.pitch);
        Do("click MainMenu ChangeGameMode true");
        Assert.Equal(1f, Game.musicAudioSource.pitch);
    }

    [Fact]
    public void OnePlayerGameStartsAgainstTheComputerAfterReadyAndGo()
    {
        Start();
        // One second after MoveToGame the Ready text shows and effects play at 0 dB. Before a game
        // starts, the demo holds them at -80.
        Do("click MainMenu MoveToGame", "wait 1");
        Assert.True(Engine.Find("ReadyText").activeSelf);
        Assert.Equal(0f, Scene.Mixer.exposed["gameSoundsVolume"]);
        Do("wait 1");
        Assert.True(Engine.Find("GoText").activeSelf);
        // After 0.8 s more, Go has gone and the round runs. In a one-player game the right paddle
        // is the computer's and Paddle3 stays hidden.
        Do("wait 0.8");

        Assert.True(Game.isRoundInProgress);
        Assert.False(Engine.Find("GoText").activeSelf);
        Assert.Equal("Game Mode - Normal", Text("GameModeText"));
        Assert.Equal("Player 1", Text("LeftPlayerName"));
        Assert.Equal("Computer", Text("RightPlayerName"));
        Assert.False(Get<PaddleStandard>("Paddle1").isAI);
        Assert.True(Get<PaddleStandard>("Paddle2").isAI);
        Assert.False(Engine.Find("Paddle3").activeSelf);
        // There are three power-up blocks at round start, while the ball count is only expected to
        // lie between one and three.
        Assert.Equal(3, GameObject.FindGameObjectsWithTag("PowerUpBlock").Length);
        Assert.InRange(GameObject.FindGameObjectsWithTag("Ball").Length, 1, 3);
    }

    [Fact]
    public void BallsBounceAndTakeTheColourOfThePaddleThatHitsThem()
    {
        Start();
        StartGame(2);
        // The ball is sent right at speed 6. Within 0.5 s it should come back off the right
        // paddle, keep speed 6 to three places and take the right player's colour in both its
        // light and its material.
        GameObject ball = OneBall(6.5f, 0f, 6f, 0f);
        Do("wait 0.5");
        Rigidbody body = ball.GetComponent<Rigidbody>();
        Assert.True(body.velocity.x < 0f);
        Assert.Equal(6f, body.velocity.magnitude, 3);
        Assert.Equal(Game.rightColor, ball.GetComponent<Light>().color);
        Assert.Equal(Game.rightColor, ball.GetComponent<Renderer>().material.GetColor("_Color"));

        // With the ball moved to y 3.9 and heading mostly upward, a vertical velocity that turns
        // negative within 0.2 s shows that it bounced off the top.
        Move(ball, 0f, 3.9f, 1f, 6f);
        Do("wait 0.2");
        Assert.True(body.velocity.y < 0f);

        // Player 0's keys move Paddle1 above 1.5 and then below -1.5. Player 1's analogue axis at
        // -0.5 must also carry Paddle2 below -1.5 within half a second.
        Do("hold 0 MoveUp", "wait 0.25");
        Assert.True(Engine.Find("Paddle1").transform.position.y > 1.5f);
        Do("release 0 MoveUp", "hold 0 MoveDown", "wait 0.5");
        Assert.True(Engine.Find("Paddle1").transform.position.y < -1.5f);
        Do("axis 1 -0.5", "wait 0.5");
        Assert.True(Engine.Find("Paddle2").transform.position.y < -1.5f);
    }

    [Fact]
    public void LastBallInAGoalScoresAndTheWinnerIsAnnounced()
    {
        Start();
        // One lower makes the win come at the second goal: the first goal only scores, the second
        // wins.
        Do("click MainMenu ChangePointsToWin false");
        StartGame(1);
        OneBall(-9f, 4f, -6f, 0f);
        Do("wait 0.2");
        Assert.False(Game.isRoundInProgress);
        // The background flashes in the scorer's colour at some brightness, so the flash is scaled
        // until its red part is 1 before the comparison. This only matches if the right colour's
        // red part is 1.
        Color flash = Get<Renderer>("Background").material.GetColor("_EmissionColor");
        Assert.Equal(Game.rightColor.ToString(), (flash * (1f / flash.r)).ToString());
        // The scoring announcement shows after about 1 s, the score text updates by 2 s, and the
        // next round is running 4 s after that.
        Do("wait 1");
        Assert.Equal("COMPUTER\n SCORES !", Text("PointAnnounceText"));
        Do("wait 1");
        Assert.Equal("1", Text("RightScore"));
        Assert.Equal("0", Text("LeftScore"));
        Do("wait 4");
        Assert.True(Game.isRoundInProgress);

        OneBall(-9f, 4f, -6f, 0f);
        Do("wait 1.2");
        Assert.Equal("COMPUTER\n WINS !", Text("PointAnnounceText"));
        // On the win, focus moves to MainMenuButton so a controller can leave the game.
        Assert.Equal("MainMenuButton", EventSystem.current.currentSelectedGameObject.name);
        // The border light is sampled twice, half a second apart. It is expected to alternate
        // between the winner's colour and white, and the cursor is shown again.
        Do("wait 1.1");
        Color first = Get<Light>("BorderLight1").color;
        Do("wait 0.5");
        Color second = Get<Light>("BorderLight1").color;
        Assert.Contains(Game.rightColor, new[] { first, second });
        Assert.Contains(Color.white, new[] { first, second });
        Assert.True(UnityEngine.Cursor.visible);
    }

    [Fact]
    public void BlockPowerUpsChangeTheBall()
    {
        Start();
        StartGame(2);
        GameObject ball = OneBall(0f, 0f, 6f, 0f);
        // A block met at the start of the round may have changed the ball's size.
        ball.transform.localScale = new Vector3(0.3f, 0.3f, 0.3f);
        StandardBall script = ball.GetComponent<StandardBall>();

        // Each block acts on the result of the one before: speed up takes 6 to 7, grow takes scale
        // 0.3 to 0.4, shrink brings it back, and plus ball makes two balls active.
        HitBlock(ball, "speedUp");
        Assert.Equal(7f, ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
        HitBlock(ball, "grow");
        Assert.Equal(0.4f, ball.transform.localScale.x, 3);
        HitBlock(ball, "shrink");
        Assert.Equal(0.3f, ball.transform.localScale.x, 3);
        HitBlock(ball, "plusBall");
        Assert.Equal(2, Game.activeBallCount);
        // Drunk changes the ball's type and light colour. Minus ball then destroys this very ball,
        // which after 0.1 s compares equal to null through the stub's == for destroyed objects and
        // leaves one ball active.
        HitBlock(ball, "drunk");
        Assert.Equal("drunk", script.ballType);
        Assert.Equal(Game.drunkColor, ball.GetComponent<Light>().color);
        HitBlock(ball, "minusBall");
        Do("wait 0.1");
        Assert.True(ball == null);
        Assert.Equal(1, Game.activeBallCount);
    }

    [Fact]
    public void HeartShieldAndLaserBlocksHelpTheBallsOwner()
    {
        Start();
        StartGame(2);
        // A laser block met at the start of the round may have widened the beam.
        Game.ResetLaser(0);
        GameObject ball = OneBall(0f, 0f, 6f, 0f);
        // The ball is inactive, so only player 1's laser can reach Paddle1, which is expected to
        // lose some of its 13 pieces. The heart block, hit once the ball is active again, restores
        // all 13.
        ball.SetActive(false);
        Do("press 1 FireWeapon", "wait 1");
        Assert.True(Pieces("Paddle1") < 13);
        ball.SetActive(true);
        HitBlock(ball, "heart");
        Assert.Equal(13, Pieces("Paddle1"));

        // The shield flag is read by name through the Field helper. While the shield is up, a
        // laser from player 1 with its charge set to the full recharge time leaves Paddle1 whole.
        HitBlock(ball, "shield");
        Assert.True((bool)Field(Get<PaddleStandard>("Paddle1"), "isShieldActive"));
        Game.LaserCharges[1] = Game.currentLaserRechargeTime;
        Do("press 1 FireWeapon", "wait 1");
        Assert.Equal(13, Pieces("Paddle1"));

        // The laser block sets player 0's beam size to 1, and five seconds later the shield is
        // expected to have run out.
        HitBlock(ball, "laser");
        Assert.Equal(1f, Game.LaserSizes[0], 3);
        Do("wait 5");
        Assert.False((bool)Field(Get<PaddleStandard>("Paddle1"), "isShieldActive"));
    }

    [Fact]
    public void BombExplodesInAGoalShakesTheCameraAndBreaksPieces()
    {
        Start();
        StartGame(2);
        GameObject ball = OneBall(0f, 0f, 6f, 0f);
        // Once the ball is a bomb and is sent low into the left goal, the blast should move the
        // camera away from (0, 0, -10) within 0.1 s, put it back within a second and break some of
        // Paddle1's pieces.
        HitBlock(ball, "bomb");
        Assert.Equal("bomb", ball.GetComponent<StandardBall>().ballType);
        Move(ball, -9.5f, -1.6f, -6f, 0f);
        Do("wait 0.1");
        Vector3 shaken = Engine.Find("Camera").transform.position;
        Assert.NotEqual(new Vector3(0f, 0f, -10f).ToString(), shaken.ToString());
        Do("wait 1");
        Assert.Equal(new Vector3(0f, 0f, -10f).ToString(), Engine.Find("Camera").transform.position.ToString());
        Assert.True(Pieces("Paddle1") < 13);

        // The second Start turns screen shake off. The same kind of blast must then leave the
        // camera at rest at every 0.02 s step for 0.4 s.
        Start();
        StartGame(2);
        Do("set ScreenShakeToggle false");
        ball = OneBall(0f, 0f, 6f, 0f);
        HitBlock(ball, "bomb");
        Move(ball, -9.5f, 3f, -6f, 0f);
        for (int i = 0; i < 20; i++)
        {
            Do("wait 0.02");
            Assert.Equal(new Vector3(0f, 0f, -10f).ToString(), Engine.Find("Camera").transform.position.ToString());
        }
    }

    [Fact]
    public void LaserBreaksTheOtherPaddlesPiecesInItsBandAndRecharges()
    {
        Start();
        StartGame(2);
        // A laser block met at the start of the round may have widened the beam.
        Game.ResetLaser(0);
        // The ball moves straight up and is made inactive, so only the laser reaches the paddles.
        GameObject ball = OneBall(0f, 0f, 0f, 6f);
        ball.SetActive(false);
        // Within 0.04 s, player 0's beam is expected to break 3 of Paddle2's 13 pieces, leave
        // Paddle1 whole and drop LaserSlider1, which shows that charge, to 0. The beam light then
        // keeps moving right in player 0's colour.
        Do("press 0 FireWeapon", "wait 0.04");
        Assert.Equal(10, Pieces("Paddle2"));
        Assert.Equal(13, Pieces("Paddle1"));
        Assert.Equal(0f, Get<UnityEngine.UI.Slider>("LaserSlider1").value, 1);
        BeamRider rider = Get<BeamRider>("BeamLight0");
        Light light = rider.GetComponent<Light>();
        float x = rider.transform.position.x;
        Do("wait 0.1");
        Assert.True(rider.transform.position.x > x);
        Assert.True(light.enabled);
        Assert.Equal(Game.leftColor, light.color);

        Do("press 1 FireWeapon", "wait 0.1");
        Assert.True(Get<BeamRider>("BeamLight0").transform.position.x < 7.7f);
        // After 3 s the slider is back at 3, the full charge it was emptied from.
        Do("wait 3");
        Assert.Equal(3f, Get<UnityEngine.UI.Slider>("LaserSlider1").value, 1);

        // The enumeration runs over a copy of the children list, so pieces that remove themselves
        // during the loop do not break it. Children without a PaddlePiece are skipped.
        foreach (Transform child in Engine.Find("Paddle2").transform)
        {
            child.GetComponent<PaddlePiece>()?.RemovePiece();
        }
        // With every piece of Paddle2 gone, player 1's charge is expected to sit at 0. After a
        // goal on the left and a new round, Paddle2 is rebuilt to 13 and its charge grows again.
        Do("wait 1");
        Assert.Equal(0f, Game.LaserCharges[1]);
        ball.SetActive(true);
        Move(ball, -9.5f, 4f, -6f, 0f);
        Do("wait 4");
        Assert.Equal(13, Pieces("Paddle2"));
        Assert.True(Game.LaserCharges[1] > 0f);
    }

    [Fact]
    public void ComputerFollowsABallComingItsWayAndFiresAtAPaddleInLine()
    {
        Start();
        StartGame(1);
        // Blocks are cleared and the computer's charge emptied, so at first it can only move, not
        // fire.
        ClearBlocks();
        Game.LaserCharges[1] = 0f;
        // A ball at y 2.5 heading toward the computer should draw Paddle2 above y 1 within 0.3 s.
        // The ball is then recentred and made inactive.
        GameObject ball = OneBall(4f, 2.5f, 6f, 0f);
        Do("wait 0.3");
        Assert.True(Engine.Find("Paddle2").transform.position.y > 1f);
        Move(ball, 4f, 0f, 6f, 0f);
        Do("wait 0.3");
        ball.SetActive(false);

        // Paddle1 is moved down out of line and repaired. With full charge and no blocks in the
        // way, the computer must not fire within 0.1 s, and its charge stays full.
        Do("hold 0 MoveDown", "wait 0.6");
        // The computer may have fired at the start of the round.
        Game.RepairPaddle(0);
        int pieces = Pieces("Paddle1");
        Game.LaserCharges[1] = Game.currentLaserRechargeTime;
        ClearBlocks();
        Do("wait 0.1");
        Assert.Equal(pieces, Pieces("Paddle1"));
        Assert.True(Game.LaserCharges[1] >= Game.currentLaserRechargeTime);
        // Once Paddle1 is moved back up into line and blocks are cleared every 0.1 s for half a
        // second, the computer is expected to fire and cost pieces.
        Do("release 0 MoveDown", "hold 0 MoveUp", "wait 0.4", "release 0 MoveUp");
        for (int i = 0; i < 5; i++)
        {
            ClearBlocks();
            Do("wait 0.1");
        }
        Assert.True(Pieces("Paddle1") < pieces);
    }

    [Fact]
    public void DemoPlaysComputerAgainstComputerQuietlyWithNoScore()
    {
        Start();
        // With no game started the demo runs: both paddles are AI and effects sit at -80 dB. A
        // ball into the left goal adds no score and shows no point display, and play goes on.
        Do("wait 1");
        Assert.True(Get<PaddleStandard>("Paddle1").isAI);
        Assert.True(Get<PaddleStandard>("Paddle2").isAI);
        Assert.Equal(-80f, Scene.Mixer.exposed["gameSoundsVolume"]);
        OneBall(-9f, 4f, -6f, 0f);
        Do("wait 2");
        Assert.Equal("0", Text("RightScore"));
        Assert.False(Engine.Find("PointScoredDisplay").activeSelf);
        Assert.True(Game.isRoundInProgress);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("Ball"));
    }

    [Fact]
    public void PauseStopsTimeAndLowersTheMusicUntilResumed()
    {
        Start("Alice");
        // Pause before any game starts is expected to do nothing.
        Do("press system Pause", "wait 0.1");
        Assert.False(Game.isGamePaused);
        StartGame(1);
        // In a game with music at -10, pause stops time and freezes the ball, opens the pause menu
        // with Resume selected and drops the music to -60. A second pause restores a time scale of
        // 1 and music at -10.
        Do("set MusicSlider -10", "press system Pause", "wait 0.1");
        Vector3 ball = GameObject.FindGameObjectWithTag("Ball").transform.position;
        Do("wait 1");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(ball, GameObject.FindGameObjectWithTag("Ball").transform.position);
        Assert.True(Engine.Find("PauseMenu").activeSelf);
        Assert.Equal("ResumeButton", EventSystem.current.currentSelectedGameObject.name);
        Assert.Equal(-60f, Scene.Mixer.exposed["musicVolume"]);

        Do("press system Pause", "wait 0.1");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(-10f, Scene.Mixer.exposed["musicVolume"]);
        Assert.False(Engine.Find("PauseMenu").activeSelf);

        // Losing a controller pauses the game. The Steam stub sends the overlay callback only
        // while signed in, so this test gives Start a persona name, and opening the overlay after
        // an unpause pauses again.
        Do("unplug");
        Assert.True(Game.isGamePaused);
        Do("click GameController UnPauseGame", "overlay");
        Assert.True(Game.isGamePaused);
    }

    [Fact]
    public void MusicMovesToTheNextTrackOnTheButtonAndEveryNewGame()
    {
        Start();
        // The music button moves to track 1 and a new game moves on to 2. A restart moves on once
        // more, and the test expects track0 there.
        Do("press system ChangeMusic", "wait 0.1");
        Assert.Equal("1", Text("MusicTrackNumber"));
        Assert.Equal("track1", Game.musicAudioSource.clip.name);
        Assert.True(Game.musicAudioSource.isPlaying);
        Do("click MainMenu MoveToGame");
        Assert.Equal("2", Text("MusicTrackNumber"));
        Do("click GameController RestartRound");
        Assert.Equal("track0", Game.musicAudioSource.clip.name);
    }

    [Fact]
    public void OptionsReachTheMixerAndComeBackAtTheNextStart()
    {
        // Start's result is kept and handed back to the second Start, which must read the saved
        // options again.
        string preferences = Start();
        Assert.True(Screen.fullScreen);
        // Setting the sliders and toggles fires their change listeners, which should reach the
        // mixer, the shake flag and Screen.fullScreen at once.
        Do("set EffectsSlider -20", "set MusicSlider -30", "set ScreenShakeToggle false", "set FullscreenToggle false");
        Assert.Equal(-20f, Scene.Mixer.exposed["gameSoundsVolume"]);
        Assert.Equal(-30f, Scene.Mixer.exposed["musicVolume"]);
        Assert.False(Game.isScreenShakeAllowed);
        Assert.False(Screen.fullScreen);

        // After the second Start every value must be back before a game starts, and the effects
        // level must also carry into the game in place of the level used before a game.
        Start(null, preferences);
        Assert.Equal(-20f, Get<UnityEngine.UI.Slider>("EffectsSlider").value);
        Assert.Equal(-30f, Scene.Mixer.exposed["musicVolume"]);
        Assert.False(Get<UnityEngine.UI.Toggle>("ScreenShakeToggle").isOn);
        Assert.False(Game.isScreenShakeAllowed);
        Assert.False(Get<UnityEngine.UI.Toggle>("FullscreenToggle").isOn);
        Do("click MainMenu MoveToGame");
        Assert.Equal(-20f, Scene.Mixer.exposed["gameSoundsVolume"]);
    }

    [Fact]
    public void RestartKeepsTheSettingsAndResetFieldStopsTheGame()
    {
        Start();
        // Speedy is chosen, and a ball sent into the right goal scores for the left player within
        // 2.5 s.
        Do("click MainMenu ChangeGameMode true");
        StartGame(2);
        OneBall(9f, 4f, 6f, 0f);
        Do("wait 2.5");
        Assert.Equal("1", Text("LeftScore"));
        // RestartRound is expected to clear the score but keep the player names and the mode.
        Do("click GameController RestartRound", "wait 2.8");
        Assert.Equal("0", Text("LeftScore"));
        Assert.Equal("Player 2", Text("RightPlayerName"));
        Assert.Equal("Game Mode - Speedy", Text("GameModeText"));

        // ResetField stops the round and puts Paddle1 back at y 0 even while its up key is still
        // held.
        Do("hold 0 MoveUp", "wait 0.3", "click GameController ResetField");
        Assert.False(Game.isRoundInProgress);
        Assert.Equal(0f, Engine.Find("Paddle1").transform.position.y);
    }

    [Fact]
    public void ControlsPanelSuitsThePlatformAndSelectsItsBackButton()
    {
        Start();
        // The controls panel is chosen by platform and by the player limit, and each panel selects
        // its own back button.
        Do("click GameController OpenControlsMenu", "wait 0.1");
        Assert.True(Engine.Find("ControlsPanelPC").activeSelf);
        Assert.Equal("ControlsPanelPCBack", EventSystem.current.currentSelectedGameObject.name);
        Game.limitToTwoPlayer = true;
        Do("click GameController OpenControlsMenu", "wait 0.1");
        Assert.Equal("ControlsPanelPC2PBack", EventSystem.current.currentSelectedGameObject.name);
        Game.scenePlatform = GameController.Platform.Xbox;
        Do("click GameController OpenControlsMenu", "wait 0.1");
        Assert.Equal("ControlsPanelXboxBack", EventSystem.current.currentSelectedGameObject.name);
    }

    [Fact]
    public void MenuLinksOpenAndQuitEndsThePlay()
    {
        Start();
        // Console output is captured because the stub's OpenURL prints instead of opening a
        // browser. The previous writer is put back before the asserts, and line endings are
        // normalised.
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Do("click MainMenu OpenZENVETOWebsiteLink", "click MainMenu OpenZENVETODiscordLink");
        Console.SetOut(console);
        Assert.Equal("open http://gamestudio.example/\nopen https://discord.gg/INVITE_CODE\n", output.ToString().Replace(Environment.NewLine, "\n"));
        // PlayClick should play the clip named click on MainMenu's audio source. QuitGame should
        // leave Engine.Running false.
        Do("click MainMenu PlayClick");
        Assert.Equal(new[] { "click" }, Get<AudioSource>("MainMenu").played);
        Do("click MainMenu QuitGame");
        Assert.False(Engine.Running);
    }

    [Fact]
    public void SteamPersonaNamesTheLeftPlayer()
    {
        // The persona name given to Start is expected to name the left player in the score and in
        // the announcement.
        Start("Alice");
        StartGame(1);
        Assert.Equal("Alice", Text("LeftPlayerName"));
        OneBall(9f, 4f, 6f, 0f);
        Do("wait 1.2");
        Assert.Equal("Alice\n SCORES !", Text("PointAnnounceText"));
    }

    [Fact]
    public void TestBlockNotesAColliderThatEntersIt()
    {
        Start();
        StartGame(2);
        // The flag is cleared first, so only a ball passing into the block afterwards can set it.
        Get<TestBlockScript>("TestBlock").isObstaclePresent = false;
        OneBall(-1.5f, 3.5f, 6f, 0f);
        Do("wait 0.3");
        Assert.True(Get<TestBlockScript>("TestBlock").isObstaclePresent);
    }
}
