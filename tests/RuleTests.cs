using System;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class RuleTests
{
    [Fact]
    public void PlayerCountsSetWhoPlaysAndTheInsidePaddlesStartInPlace()
    {
        Start();
        StartGame(2);
        Assert.Equal("Player 2", Text("RightPlayerName"));
        Assert.False(Get<PaddleStandard>("Paddle2").isAI);

        Game.BeginGame(3, 3, 0);
        Do("wait 1");
        Assert.Equal(new Vector3(-5f, 0f, 0f), Engine.Find("Paddle3").transform.position);
        Assert.Equal(13, Pieces("Paddle3"));
        Do("wait 1.8");
        Assert.False(Get<PaddleStandard>("Paddle3").isAI);
        Assert.True(Get<PaddleStandard>("Paddle4").isAI);
        Assert.Equal("Computer", Text("Player4Name"));

        Game.BeginGame(4, 3, 0);
        Do("wait 2.8");
        Assert.False(Get<PaddleStandard>("Paddle4").isAI);
        Assert.Equal("Player 4", Text("Player4Name"));

        Game.BeginGame(1, 3, 0);
        Do("wait 0.1");
        Assert.False(Engine.Find("Paddle3").activeSelf);
        Assert.False(Engine.Find("Player4Name").activeSelf);
    }

    [Fact]
    public void EachGameModeSetsItsOwnRules()
    {
        Start();
        Game.BeginGame(2, 3, 1);
        Do("wait 2.8");
        GameObject[] balls = GameObject.FindGameObjectsWithTag("Ball");
        Assert.True(balls.Length >= 2);
        Do("wait 0.1");
        Assert.Equal(8f, balls[0].GetComponent<Rigidbody>().velocity.magnitude, 3);
        foreach (GameObject block in GameObject.FindGameObjectsWithTag("PowerUpBlock"))
        {
            Assert.Contains(block.GetComponent<PowerUpBlock>().powerUpType, new[] { "normal", "speedUp", "plusBall", "minusBall", "bomb" });
        }

        Game.BeginGame(2, 3, 2);
        Do("wait 2.8");
        Assert.True(GameObject.FindGameObjectsWithTag("Ball").Length >= 4);

        Game.BeginGame(2, 3, 3);
        Do("wait 2.8");
        Assert.Equal("RoundBlock", GameObject.FindGameObjectWithTag("PowerUpBlock").transform.Find("Plane").GetComponent<Renderer>().material.name);

        Game.BeginGame(2, 3, 4);
        Do("wait 2.8");
        Game.AddBall(0);
        GameObject[] bigBalls = GameObject.FindGameObjectsWithTag("Ball");
        Assert.Equal(0.6f, bigBalls[bigBalls.Length - 1].transform.localScale.x, 3);

        Game.BeginGame(2, 3, 5);
        Do("wait 2.8");
        GameObject ball = OneBall(6.5f, 3.8f, 0f, 6f);
        Do("wait 0.02");
        float speed = ball.GetComponent<Rigidbody>().velocity.magnitude;
        Do("wait 0.1");
        Assert.Equal(speed + 0.25f, ball.GetComponent<Rigidbody>().velocity.magnitude, 3);

        Game.BeginGame(2, 3, 6);
        Do("wait 2.8");
        ClearBlocks();
        ball = OneBall(0f, 0f, 6f, 0f);
        Do("wait 0.2");
        Assert.True(ball.GetComponent<Rigidbody>().velocity.y < 0f);

        Game.BeginGame(2, 3, 7);
        Do("wait 2.8");
        Assert.Equal(1f, Get<UnityEngine.UI.Slider>("LaserSlider1").maxValue);

        Game.BeginGame(2, 3, 8);
        Do("wait 2.8", "press 0 FireWeapon", "wait 0.1", "press 0 FireWeapon", "wait 0.1");
        Assert.Equal(2, Engine.Live().FindAll(go => go.name == "Laser").Count);

        Game.BeginGame(2, 3, 9);
        Do("wait 2.8");
        Assert.All(GameObject.FindGameObjectsWithTag("Ball"), b => Assert.Equal("drunk", b.GetComponent<StandardBall>().ballType));
    }

    [Fact]
    public void BlocksAppearUpToTheCapAndGoAfterTheirLifetime()
    {
        Start();
        StartGame(2);
        OneBall(0f, 0f, 6f, 0f).SetActive(false);
        GameObject first = GameObject.FindGameObjectWithTag("PowerUpBlock");
        int most = 0;
        for (int i = 0; i < 30; i++)
        {
            Do("wait 1");
            most = Math.Max(most, GameObject.FindGameObjectsWithTag("PowerUpBlock").Length);
        }
        Assert.Equal(5, most);
        Assert.True(first == null);
        Assert.NotEmpty(GameObject.FindGameObjectsWithTag("PowerUpBlock"));
    }

    [Fact]
    public void BlocksGlowWhenHitAndBreakAfterTheirHits()
    {
        Start();
        StartGame(2);
        GameObject ball = OneBall(0f, 0f, 6f, 0f);
        GameObject block = LaneBlock("normal");
        Material plane = block.transform.Find("Plane").GetComponent<Renderer>().material;
        Color glow = plane.GetColor("_EmissionColor");
        Move(ball, -0.6f, -4f, 6f, 0f);
        Do("wait 0.04");
        Assert.True(plane.GetColor("_EmissionColor").r > glow.r);
        Do("wait 0.5");
        Assert.Equal(glow.r, plane.GetColor("_EmissionColor").r, 3);
        block.SetActive(false);

        foreach ((string type, int hits) in new[] { ("normal", 3), ("plusBall", 2) })
        {
            block = LaneBlock(type);
            for (int hit = 1; hit <= hits; hit++)
            {
                Assert.True(block != null);
                Move(ball, -0.6f, -4f, 6f, 0f);
                Do("wait 0.2");
            }
            Assert.True(block == null);
        }
    }

    [Fact]
    public void OnlyTheLastBallInAGoalEndsTheRound()
    {
        Start();
        StartGame(2);
        GameObject ball = OneBall(0f, 0f, 6f, 0f);
        Game.activeBallCount = 2;
        Move(ball, -9f, 4f, -6f, 0f);
        Do("wait 2.5");
        Assert.True(Game.isRoundInProgress);
        Assert.Equal("0", Text("RightScore"));

        Game.AddBall(0);
        OneBall(-9f, 4f, -6f, 0f);
        Do("wait 2.2");
        Assert.Equal("Player 2\n SCORES !", Text("PointAnnounceText"));
        Assert.Equal("1", Text("RightScore"));
    }

    [Fact]
    public void ANewGameTakesNoBallFromTheDemo()
    {
        Start();
        Do("wait 0.5");
        OneBall(-0.5f, -4f, 6f, 0f);
        LaneBlock("plusBall");
        Do("click MainMenu MoveToGame");
        Engine.Frame();
        Assert.Empty(GameObject.FindGameObjectsWithTag("Ball"));
        Assert.Equal(0, Game.activeBallCount);
    }

    [Fact]
    public void PauseWaitsForALiveRoundAndKeepsTheMusicLevelItSaved()
    {
        Start();
        Do("click MainMenu MoveToGame", "wait 1", "press system Pause", "wait 0.1");
        Assert.False(Game.isGamePaused);
        Do("wait 2", "set MusicSlider -10", "press 0 Pause", "wait 0.1", "unplug", "press system Pause", "wait 0.1");
        Assert.False(Game.isGamePaused);
        Assert.Equal(-10f, Scene.Mixer.exposed["musicVolume"]);
    }

    [Fact]
    public void LaserBoostWidensOneShotUpToTheMaximum()
    {
        Start();
        StartGame(2);
        OneBall(0f, 0f, 6f, 0f).SetActive(false);
        for (int i = 0; i < 5; i++)
        {
            Game.LaserBoost(0);
        }
        Assert.Equal(1.8f, Game.LaserSizes[0], 3);
        Do("press 0 FireWeapon", "wait 3");
        Assert.Equal(4, Pieces("Paddle2"));
        Assert.Equal(0.6f, Game.LaserSizes[0], 3);
    }

    [Fact]
    public void BallSpeedIsCappedAndTheLastBallIsNeverRemoved()
    {
        Start();
        StartGame(2);
        GameObject ball = OneBall(0f, 0f, 6f, 0f);
        for (int i = 0; i < 8; i++)
        {
            HitBlock(ball, "speedUp");
        }
        Assert.Equal(12f, ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
        HitBlock(ball, "minusBall");
        Do("wait 0.1");
        Assert.True(ball != null);
        Assert.Equal(1, Game.activeBallCount);
    }
}
