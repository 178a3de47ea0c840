/*
 * Feeds movement-axis permissions to a PuzzleKnob when a BoundDetector-tagged collider overlaps
 * this trigger. The knob is reached through the parent of that collider. The moveX/moveY flags
 * decide the call: both axes go to SetDirection, a single axis goes to SetMoveX or SetMoveY, and
 * neither sends nothing. DisableForPlayer can switch this off or on while a detector is still
 * inside, by re-running the enter logic on the remembered collider.
 */
using UnityEngine;

public class Director : MonoBehaviour
{
    [SerializeField] bool moveX;
    [SerializeField] bool moveY;

    Collider2D mCol;

    public bool disableForPlayer { get; private set; }
    private void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "BoundDetector")
        {
            // Only the first detector to enter is remembered, and any BoundDetector leaving clears
            // it.
            if (mCol == null)
            {
                mCol = col;
            }
            if (!disableForPlayer)
            {
                if (moveX && moveY)
                {
                    col.transform.parent.GetComponent<PuzzleKnob>().SetDirection(moveX, moveY);
                }
                else if (moveX)
                {
                    col.transform.parent.GetComponent<PuzzleKnob>().SetMoveX(moveX);
                }
                else if (moveY)
                {
                    col.transform.parent.GetComponent<PuzzleKnob>().SetMoveY(moveY);
                }
            }
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "BoundDetector")
        {
            mCol = null;
        }
    }

    public void DisableForPlayer(bool disable)
    {
        disableForPlayer = disable;
        if (mCol != null)
        {
            // When disabling, the axes this director granted are revoked first, because the re-run
            // enter below does nothing while disabled.
            if (disableForPlayer)
            {
                if (moveX)
                {
                    mCol.transform.parent.GetComponent<PuzzleKnob>().SetMoveX(false);
                }
                if (moveY)
                {
                    mCol.transform.parent.GetComponent<PuzzleKnob>().SetMoveY(false);
                }
            }
            OnTriggerEnter2D(mCol);
        }
    }

    public void SetDir(bool _moveX, bool _moveY)
    {
        this.moveX = _moveX;
        this.moveY = _moveY;
    }

    public bool GetX()
    {
        return moveX;
    }

    public bool GetY()
    {
        return moveY;
    }
}
