/*
 * Moves one board tile toward a target each frame and reports a finished merge slide to its Game.
 * Setting TargetPos or TargetTile starts a slide, and ReadyForUserInput is false until the tile
 * arrives.
 */
using UnityEngine;
using UnityEngine.UI;

public class NumberTile : MonoBehaviour
{
    public int id;
    public int value;
    public bool willMerge;
    static float SlideSpeed = 16f;
    private Vector3 targetPos;
    private NumberTile targetTile;
    private bool isSliding = false;
    Game game;

    /// <summary>
    /// This must be set before a merge slide ends, because Update calls game.TileMerge.
    /// </summary>
    public Game Game
    {
        set
        {
            game = value;
        }
    }

    public Vector3 TargetPos
    {
        set
        {
            targetPos = value;
            isSliding = true;
        }
    }

    public NumberTile TargetTile
    {
        set
        {
            targetTile = value;
            isSliding = true;
        }
    }

    public bool ReadyForUserInput()
    {
        return !isSliding;
    }

    // Update is called once per frame
    void Update()
    {
        if (isSliding)
        {
            if (targetTile != null)
            {
                // Following the other tile's own target sends a merging tile to where that tile is
                // heading, even while it is still moving.
                targetPos = targetTile.targetPos;
            }
            var step = SlideSpeed * Time.deltaTime;

            gameObject.transform.position = Vector3.MoveTowards(gameObject.transform.position, targetPos, step);

            // MoveTowards lands exactly on the target once the step covers the rest of the
            // distance, so exact equality ends the slide; at 60 fps each step is 16/60 ≈ 0.27
            // units.
            if (gameObject.transform.position == targetPos)
            {
                isSliding = false;
                if (targetTile != null)
                {
                    game.TileMerge(this, targetTile);
                    // Cleared so that a later TargetPos slide does not follow this tile, since
                    // that setter leaves targetTile as it is.
                    targetTile = null;
                }
            }
        }
    }
}
