using UnityEngine;
using Xunit;

/// <summary>
/// The level as the example builds it. A note flies 300 units to its target at 1000 units a
/// second, 16.7 units a frame; it is judged by its distance when the key goes down.
/// </summary>
public class RhythmTests : SceneTest
{
    static R_GameManager Level()
    {
        R_GameManager game = RhythmLevel.Build();
        Engine.Frame();
        return game;
    }

    /// <summary>
    /// Lets the notes in flight move that many frames.
    /// </summary>
    static void Fly(int frames) => Engine.Run(frames / 60f);

    [Fact]
    public void ANoteHitOnTimeIsPerfect()
    {
        R_GameManager game = Level();
        game.SpawnNote(0);
        Fly(16);
        Engine.Frame(KeyCode.A);

        Assert.Equal("PERFECT", game.judgmentText.text);
        Assert.Equal("Score: 100", game.scoreText.text);
        Assert.Equal("Combo: 1", game.comboText.text);
        Assert.Equal("Accuracy: 100.0%", game.accuracyText.text);
        Engine.Run(0.5f);
        Assert.False(game.judgmentParent.activeSelf);
    }

    [Fact]
    public void ANoteReachingItsTargetIsMissed()
    {
        R_GameManager game = Level();
        game.SpawnNote(2);
        Fly(16);
        Assert.True(game.judgmentText.text == "");
        Fly(2);
        Assert.Equal("MISS", game.judgmentText.text);
        Assert.Equal("Combo: 0", game.comboText.text);

        // The missed note counts toward accuracy beside a PERFECT one.
        game.SpawnNote(2);
        Fly(16);
        Engine.Frame(KeyCode.LeftArrow);
        Assert.Equal("Accuracy: 50.0%", game.accuracyText.text);
    }

    [Fact]
    public void LateIsGoodEarlierIsMissAndAnEmptyLaneBreaksTheCombo()
    {
        R_GameManager game = Level();
        game.SpawnNote(1);
        Fly(13);
        Engine.Frame(KeyCode.D);
        Assert.Equal("GOOD", game.judgmentText.text);
        Assert.Equal("Combo: 1", game.comboText.text);

        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal("MISS", game.judgmentText.text);
        Assert.Equal("Combo: 0", game.comboText.text);

        game.SpawnNote(3);
        Fly(8);
        Engine.Frame(KeyCode.RightArrow);
        Assert.Equal("MISS", game.judgmentText.text);
        Assert.Equal("Score: 50", game.scoreText.text);
        Assert.Equal("Accuracy: 25.0%", game.accuracyText.text);
    }

    [Fact]
    public void TheComboDoublesThePointsFromTheEleventhHit()
    {
        R_GameManager game = Level();
        for (int round = 0; round < 3; round++)
        {
            for (int lane = 0; lane < 4; lane++) game.SpawnNote(lane);
            Fly(16);
            Engine.Frame(KeyCode.A, KeyCode.D, KeyCode.LeftArrow, KeyCode.RightArrow);
        }

        Assert.Equal("Score: 1400", game.scoreText.text);
        Assert.Equal("Combo: 12", game.comboText.text);
    }
}
