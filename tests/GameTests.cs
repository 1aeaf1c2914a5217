/*
 * Plays the game through the same Host commands and frames the program uses, and checks scene
 * names, Status text, tagged objects and the GameManager's state. Engine, SceneManager,
 * Application and Host keep their state in statics, so the tests run one at a time and each one
 * loads its own scene before acting. Frames come from "wait" at 60 a second or from Engine.Frame
 * directly, so a wait of t seconds is t * 60 frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// What the game does, then the rules it rests on, played through the start's scenes and commands
public class GameTests
{
    /// <summary>
    /// Register overwrites the same builder entries each time; quitRequested is reset because an
    /// earlier test may have set it.
    /// </summary>
    public GameTests()
    {
        Host.Register();
        Application.quitRequested = false;
    }

    private static GameManager Load(string scene)
    {
        // Loaded outside a frame, the scene is built at once, so for GameScene Host.game is this
        // build's manager; for other scenes it is an earlier one, which callers ignore.
        SceneManager.LoadScene(scene);
        return Host.game;
    }

    private static void Play(params string[] commands)
    {
        foreach (string command in commands)
        {
            Host.Command(command);
        }
    }

    // Each key right after the hit before it: the next step waits until the player may move again
    private static void Walk(string keys)
    {
        foreach (char key in keys)
        {
            Play(key.ToString());
            // At most 200 frames, about 3.3 s, for each key; if the player never becomes movable,
            // the next key is tried anyway.
            for (int i = 0; i < 200 && !Host.game.player.movable; i++)
            {
                Engine.Frame(Host.step);
            }
        }
    }

    [Fact]
    public void MenuLeadsFromPanelToPanelIntoTheGame()
    {
        Load("Menu");
        // One frame runs the new scene's Start methods, as the program does after loading Menu.
        Engine.Frame(Host.step);
        Play("click Play");
        Assert.Equal("Menu: [Accept]", Host.Status());
        Play("click Accept");
        Assert.Equal("Menu: [Controls]", Host.Status());
        Play("click Controls", "click Play");
        Assert.Equal("GameScene", SceneManager.activeScene);
    }

    [Fact]
    public void LevelLoadsItsTilesInTheGridWithThePlayerAtTheStart()
    {
        GameManager game = Load("GameScene");
        // Set before any frame of the new scene runs, so the first frame sees the second level
        // chosen.
        game.currentLevel = 1;
        Play("wait 0.1");
        GameObject[] tiles = GameObject.FindGameObjectsWithTag("Tile");
        // Indices follow row * 9 + column: 10 is row 1, column 1, and 33 is row 3, column 6.
        Assert.Equal(new[] { 10, 11, 12, 18, 19, 21, 22, 24, 25, 26, 31, 32, 33 }.Select(i => "Tile" + i), tiles.Select(t => t.name));
        Assert.Equal((-5.25f, 1.5f), (tiles[0].transform.position.x, tiles[0].transform.position.y));
        Assert.Equal(-1, game.player.GetTilePosition());
        Assert.Equal("Tile: Start", game.debugText.text);
    }

    [Fact]
    public void DotsSpawnOnTheBeatInTheSequencesColoursAndRunLeft()
    {
        GameManager game = Load("GameScene");
        Play("wait 2.1");
        Dot[] dots = GameObject.FindGameObjectsWithTag("Dot").Select(d => d.GetComponent<Dot>()).ToArray();
        Assert.Equal(new[] { "Red", "Blue", "Yellow" }, dots.Select(d => d.id));
        Assert.Equal(new[] { 18, 19, 20 }, dots.Select(d => d.tile));
        Assert.Equal(game.levels[0].GetTileColor(19), dots[1].color);
        Assert.True(dots[0].transform.position.x < dots[1].transform.position.x && dots[1].transform.position.x < dots[2].transform.position.x);
    }

    [Fact]
    public void PlayerEntersAt18AndStepsAfterAHit()
    {
        GameManager game = Load("GameScene");
        Play("d");
        Assert.Equal(18, game.player.GetTilePosition());
        Play("wait 2.8", "d");
        Assert.Equal(19, game.player.GetTilePosition());
    }

    [Fact]
    public void HitFlashesTheMarkerTakesTheDotAndFreesTheNextStep()
    {
        GameManager game = Load("GameScene");
        Image marker = game.rhythmBar.GetComponent<RhythmBar>().hitMarker;
        Play("d", "wait 2.8");
        Assert.Equal(game.levels[0].GetTileColor(18), marker.color);
        Assert.DoesNotContain(GameObject.FindGameObjectsWithTag("Dot"), d => d.GetComponent<Dot>().id == "Red");
        Assert.True(game.player.movable);
        Play("wait 0.4");
        Assert.Equal(Color.white, marker.color);
    }

    [Fact]
    public void MissedDotFailsAndTheFirstLevelRestarts()
    {
        GameManager game = Load("GameScene");
        Play("d", "wait 4");
        Assert.Equal(-1, game.player.GetTilePosition());
        Assert.Empty(GameObject.FindGameObjectsWithTag("Dot"));
        Play("wait 1");
        Assert.Equal("Red", GameObject.FindGameObjectsWithTag("Dot").Single().GetComponent<Dot>().id);
    }

    [Fact]
    public void FinishingALevelLoadsTheNextAndTheLastOneFinish()
    {
        GameManager game = Load("GameScene");
        // Nine keys reach tile 26 (enter at 18, then eight steps right), and the tenth finishes
        // the first level.
        Walk("dddddddddd");
        Assert.Equal(1, game.currentLevel);
        Assert.Equal(-1, game.player.GetTilePosition());
        Walk("ddwddsdsddwddd");
        Assert.Equal("Finish", SceneManager.activeScene);
    }

    [Fact]
    public void EscapeInTheGameAndAtTheFinishAndTheQuitButtonQuit()
    {
        Load("GameScene");
        Play("esc");
        Assert.True(Application.quitRequested);
        // Each way of quitting gets a fresh Finish scene and a cleared flag, so one cannot pass
        // for the other.
        foreach (string command in new[] { "esc", "click Quit" })
        {
            Application.quitRequested = false;
            Load("Finish");
            Play(command);
            Assert.True(Application.quitRequested);
        }
    }

    [Fact]
    public void StepsAreRefusedBeforeAHitOntoNoTileAndOffTheGrid()
    {
        GameManager game = Load("GameScene");
        List<Tile> tiles = game.levels[0].tiles;
        // Entries copied before the first frame reshape the first level: index 17 ends row 1, 9
        // starts it, and 0 and 8 are the corners of row 0.
        tiles[17] = tiles[21];
        tiles[9] = tiles[19];
        tiles[0] = tiles[20];
        tiles[8] = tiles[20];
        Play("s", "d", "d");
        Assert.Equal(18, game.player.GetTilePosition());
        Play("wait 2.8", "a", "s");
        Assert.Equal(18, game.player.GetTilePosition());
        Play("w", "wait 0.5", "w", "wait 0.5", "w", "a");
        Assert.Equal(0, game.player.GetTilePosition());
    }

    [Fact]
    public void NoHitOnATileOfAnotherColourOrOnTheSameTileAgain()
    {
        GameManager game = Load("GameScene");
        // The first entry of the sequence now differs from 18, the tile the player enters.
        game.levels[0].sequence[0] = 19;
        Play("d", "wait 2.8");
        Assert.NotNull(game.rhythmBar.GetComponent<RhythmBar>().CheckDotHit());
        Assert.False(game.player.movable);

        game = Load("GameScene");
        // Here the second entry repeats 18, the tile on which the first hit was made.
        game.levels[0].sequence[1] = 18;
        Play("d", "wait 3.3");
        Assert.NotNull(game.rhythmBar.GetComponent<RhythmBar>().CheckDotHit());
    }

    [Fact]
    public void LevelFailsFiveSecondsAfterItsLastDotWhenNotFinished()
    {
        GameManager game = Load("GameScene");
        Walk("ddddddddd");
        // 3.5 s and then 0.5 s are 210 and 30 frames: the level has not failed after the first
        // wait and has failed after the second.
        Play("wait 3.5");
        Assert.Equal(26, game.player.GetTilePosition());
        Play("wait 0.5");
        Assert.Equal(-1, game.player.GetTilePosition());
    }

    [Fact]
    public void MissOnTheSecondLevelFallsBackToTheFirst()
    {
        GameManager game = Load("GameScene");
        game.currentLevel = 1;
        // 210 frames with no move on the second level; the miss sends currentLevel back to 0.
        Play("wait 3.5");
        Assert.Equal(0, game.currentLevel);
    }
}
