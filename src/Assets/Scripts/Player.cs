/*
 * Moves the player around the 9-by-5 grid with W, A, S and D, one step per unlock. Each step
 * clears movable, and GameManager sets it again on a hit. position holds the grid index, with -1
 * for the start and 100 for the finish. Every frame the transform slides toward that index's
 * screen spot, and the effect spawns and the camera shakes once per step.
 */
using UnityEngine;

public class Player : MonoBehaviour
{
    [SerializeField]
    public bool movable = false;
    /// <summary>
    /// Set by a step and cleared after the landing effect plays, so the effect fires once per move.
    /// </summary>
    private bool moved = false;
    [SerializeField]
    private int position = -1;
    public GameManager gameManager;
    public GameObject effect;
    public Animator cameraAnimator;

    // Start is called before the first frame update
    void Start()
    {
        SetTilePosition(position);
        movable = true;
    }

    // Update is called once per frame
    void Update()
    {
        SetTilePosition(position);
        ManageInput();
    }

    private void ManageInput()
    {
        if (movable)
        {
            if (Input.GetKeyDown(KeyCode.W))
            {
                // Moving up subtracts a row. The lower bound also blocks moving up from the start,
                // since -1 - 9 is negative.
                if (position - 9 >= 0 && gameManager.CheckValidMove(position - 9))
                {
                    position -= 9;
                    moved = true;
                    movable = false;
                }
            }
            else if (Input.GetKeyDown(KeyCode.S))
            {
                // Moving down needs a board position and must stay at or below index 44, the last
                // of the 45 slots.
                if (position >= 0 && position + 9 <= 44 && gameManager.CheckValidMove(position + 9))
                {
                    position += 9;
                    moved = true;
                    movable = false;
                }
            }
            else if (Input.GetKeyDown(KeyCode.A))
            {

                // Stops wrapping between rows: from 9, the left neighbour 8 is column 8 of the row
                // above, so the move is refused.
                if (position - 1 >= 0 && (position - 1) % 9 != 8 && gameManager.CheckValidMove(position - 1))
                {
                    position--;
                    moved = true;
                    movable = false;
                }
            }
            else if (Input.GetKeyDown(KeyCode.D))
            {
                // From the start, D enters tile 18, which is column 0 of the middle row. From tile
                // 26, the end of that row, D goes to the finish. Neither jump calls
                // CheckValidMove.
                if (position == -1)
                {
                    position = 18;
                    moved = true;
                    movable = false;
                }
                else if (position == 26)
                {
                    position = 100;
                    movable = false;
                    moved = true;
                }
                else if (position + 1 <= 44 && (position + 1) % 9 != 0 && gameManager.CheckValidMove(position + 1))
                {
                    position++;
                    moved = true;
                    movable = false;
                }
            }
        }
    }

    public int GetTilePosition()
    {
        return position;
    }

    private void SetTilePosition(int tile)
    {
        switch (tile)
        {
            case -1:
                transform.position = new Vector2(-8.45f, 0.4f);
                break;
            case 100:
                this.transform.position = Vector2.MoveTowards(transform.position, new Vector2(8.5f, 0.4f), 50.0f * Time.deltaTime);
                if (moved)
                {
                    Instantiate(effect, new Vector2(8.5f, 0.4f), Quaternion.identity);
                    cameraAnimator.SetTrigger("shake");
                    moved = false;
                }
                break;
            default:
                // Index 18 gives x 0 and y 2, so the target is (-6.95, 0.4): the tile's spot from
                // GameManager plus a small offset.
                int x = tile % 9;
                int y = tile / 9;
                this.transform.position = Vector2.MoveTowards(transform.position, new Vector2(1.75f * x - 7f + .05f, y * -1.5f + 3 + .4f), 75.0f * Time.deltaTime);
                if (moved)
                {
                    Instantiate(effect, new Vector2(1.75f * x - 7f + .05f, y * -1.5f + 3 + .4f), Quaternion.identity);
                    cameraAnimator.SetTrigger("shake");

                    moved = false;
                }
                break;
        }
    }

    public void ResetPlayer()
    {
        // Returns to the start with movement unlocked, so the first step needs no hit.
        position = -1;
        movable = true;
        moved = false;
    }
}
