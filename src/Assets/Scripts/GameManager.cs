/*
 * Runs play: loads a Level's tiles into a 9-by-5 grid, spawns its dot sequence on a timer, then
 * checks hits, misses and arrival at the finish each frame. A dot counts as hit only while it is
 * in the rhythm bar's marker and the player stands on a tile with the same id, and each hit
 * unlocks one player step. A miss, or running out of sequence, sends the game back one level,
 * while reaching position 100 advances. The loading flag pauses these checks while a level is
 * rebuilt.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    public GameObject world;
    public List<Level> levels = new List<Level>();
    public Player player;

    public GameObject dotSpawner;
    public GameObject rhythmBar;
    public Text debugText;

    public int currentLevel = 0;
    private int sequencePos = 0;
    public bool endOfLevel = false;
    private bool loading = true;

    public float spawnTimer = 1.0f;

    /// <summary>
    /// Tile where the last hit was scored, so standing still cannot score several dots. The value
    /// -1 matches the start position.
    /// </summary>
    private int lastPlayerPosition = -1;

    void Start()
    {
        Debug.Log("Starting level generation...");
        LoadLevel(levels[currentLevel]);
    }
    // Update is called once per frame
    void Update()
    {
        debugText.text = "Tile: " + levels[currentLevel].GetTileID(player.GetTilePosition());
        if (!loading)
        {
            RunLevel();
            CheckHit();
            CheckFailed();
            CheckLevelComplete();
        }
        CheckForQuit();
    }

    private void RunLevel()
    {
        spawnTimer -= Time.deltaTime;
        // The first dot spawns after 1.0 s, then one every 0.4688 s, so a five-entry sequence
        // finishes spawning at about 2.88 s.
        if (spawnTimer <= 0 && sequencePos < levels[currentLevel].GetSequenceSize())
        {
            //Spawn dot with speed value of 256
            string id = levels[currentLevel].GetSequenceID(sequencePos);
            int next = levels[currentLevel].GetSequenceTile(sequencePos);

            dotSpawner.GetComponent<DotSpawner>().Spawn(id, next, 128.0f*2);
            spawnTimer = 0.4688f;
            sequencePos++;
        }
        else if (spawnTimer <= 0 && sequencePos >= levels[currentLevel].GetSequenceSize() && !endOfLevel)
        {
            spawnTimer = 5.0f;
            endOfLevel = true;
        }
        else if (spawnTimer <= 0 && endOfLevel)
        {
            endOfLevel = false;
            FailLevel();
        }
    }

    private void CheckHit()
    {
        Dot currentHit = rhythmBar.GetComponent<RhythmBar>().CheckDotHit();
        if (currentHit != null)
        {
            // A hit needs three things: the tile under the player shares the dot's id, the dot is
            // not already hit, and the player has moved since the last hit.
            if (levels[currentLevel].GetTileID(player.GetTilePosition()) == currentHit.id && !currentHit.hit && player.GetTilePosition() != lastPlayerPosition)
            {
                Debug.Log("Hit tile (" + player.GetTilePosition() + " != " + currentHit.tile + ")");
                rhythmBar.GetComponent<RhythmBar>().SuccessfulHit(currentHit.color);
                currentHit.hit = true;
                lastPlayerPosition = player.GetTilePosition();
                // Unlocks one step. Player locks itself again after every step, so each step has
                // to be earned by a hit.
                player.movable = true;
                Destroy(currentHit.gameObject);
            }
            else
            {
                if (!currentHit.hit)
                {
                    Debug.Log("Player Position: " + levels[currentLevel].GetTileID(player.GetTilePosition()) + "; Tile Pos: " + currentHit.id);
                }
            }
        }
    }

    private void CheckFailed()
    {
        if(rhythmBar.GetComponent<RhythmBar>().dotDestroyer.CheckFailedDot() && !loading)
        {
            FailLevel();
        }
    }

    private void CheckLevelComplete()
    {
        // Player sets position 100 only by pressing D on tile 26, so this is the finish.
        if(player.GetTilePosition() == 100 && !loading)
        {
            loading = true;
            Debug.Log("Winner Winner Chicken Dinner");
            if (currentLevel < levels.Count - 1)
            {
                player.ResetPlayer();
                currentLevel++;
                LoadLevel(levels[currentLevel]);
            }
            else
            {
                SceneManager.LoadScene("Finish");
            }
           
        }
    }

    private void FailLevel()
    {
        loading = true;
        endOfLevel = false;
        Debug.Log("Big Loser!");
        rhythmBar.GetComponent<RhythmBar>().Reset();
        // Clears dots left over from the failed run so they cannot reach the destroyer and fail
        // the reloaded level.
        GameObject[] dots = GameObject.FindGameObjectsWithTag("Dot");
        foreach (GameObject dot in dots)
        {
            Destroy(dot);
        }


        // Failing drops back one level. On level 0 the same level is reloaded instead.
        if (currentLevel != 0 && loading)
        {
            player.ResetPlayer();
            currentLevel--;
            LoadLevel(levels[currentLevel]);
        }
        else if(currentLevel == 0 && loading)
        {
            player.ResetPlayer();
            LoadLevel(levels[currentLevel]);
        }
    }

    /// <summary>
    /// Resets the player, hit tracking, sequence position, timer and rhythm bar before rebuilding
    /// the grid, so the next run starts from clean state.
    /// </summary>
    private void LoadLevel(Level level)
    {
        /*
         * Structure
         * - GameManager.cs
         *  - World
         *  - Player
         *  - Dot Spawner
         * 
         */

        loading = true;
        player.ResetPlayer();
        lastPlayerPosition = -1;
        sequencePos = 0;
        spawnTimer = 1.0f;

        rhythmBar.GetComponent<RhythmBar>().Reset();

        GameObject[] objs = GameObject.FindGameObjectsWithTag("Tile");
        foreach (GameObject obj in objs)
        {
            Destroy(obj);
        }

        //Create 45 tiles in a grid
        for (int j = 0; j < 5; j++)
        {
            for(int i = 0; i < 9; i++)
            {
                if (level.tiles[i + j * 9] != null)
                {
                    // Index i + j*9 maps to column i and row j. For example, index 20 is i=2, j=2
                    // and is placed at (-3.5, 0).
                    GameObject tile = GameObject.Instantiate(level.tiles[i + j * 9].Get(), new Vector2(1.75f * i - 7f, j * -1.5f + 3), Quaternion.identity);
                    tile.transform.parent = world.transform;
                    tile.transform.localScale = new Vector2(.7f, .7f);
                    tile.transform.name = "Tile" + (i + j * 9);
                }
            }
        }

        loading = false;
        endOfLevel = false;
    }

    /// <summary>
    /// A move is valid when the level has a tile at that index, so null grid holes block movement.
    /// </summary>
    public bool CheckValidMove(int position)
    {
        if (levels[currentLevel].GetTileID(position) != null)
        {
            Debug.Log("Attempted Valid Move at " + position);
            return true;
        }
        else
        {
            Debug.Log("Attempted Invalid Move at " + position);
            return false;
        }
    }

    private void CheckForQuit()
    {
        if(Input.GetKeyDown(KeyCode.Escape))
        {
            Application.Quit();
        }
        
    }
}
