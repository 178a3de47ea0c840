/*
 * Moves an enemy one unit per step along a single axis and reverses it at registered bounds.
 * AddBound keeps only bounds that lie on the enemy's axis. Destination reads them to pick the
 * direction and flips the sprite on each reversal, and Move tweens to that point over 0.3 s. An
 * enemy with two or more bounds stays in place until one is removed.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{
    [SerializeField] EnemyMoveAxis moveAxis;
    [SerializeField] MoveDir moveDir;
    /// <summary>
    /// Direction saved while the enemy is boxed in, and restored once it can move again.
    /// </summary>
    MoveDir oldMovedir = MoveDir.None;
    List<PositionBound> bounds = new List<PositionBound>();

    public void Move(DoneMove _DoneMove = null)
    {
        Vector3 dest = Destination();
        this.transform.DOMove(dest, 0.3f).OnComplete(()=> 
        {
            if(_DoneMove != null)
                _DoneMove();
        });
    }

    /// <summary>
    /// There is no duplicate check, so adding the same bound twice counts twice toward the boxed-in
    /// test.
    /// </summary>
    public void AddBound(PositionBound _bound)
    {
        if (moveAxis == EnemyMoveAxis.x)
        {
            if (_bound.GetBound() == Bound.NegativeX || _bound.GetBound() == Bound.PositiveX)
            {
                bounds.Add(_bound);
            }
        }
        else if (moveAxis == EnemyMoveAxis.y)
        {
            if (_bound.GetBound() == Bound.NegativeY || _bound.GetBound() == Bound.PositiveY)
            {
                bounds.Add(_bound);
            }
        }
    }

    public void RemoveBound(PositionBound _bound)
    {
        if (bounds.Contains(_bound))
        {
            bounds.Remove(_bound);
        }
    }

    public void RemoveAllBounds()
    {
        bounds.Clear();
    }

    /// <summary>
    /// Changes moveDir and the sprite flip as side effects as well as computing the target point.
    /// </summary>
    public Vector3 Destination()
    {
        if (moveAxis == EnemyMoveAxis.x)
        {
            if(bounds.Count >= 2)
            {
                if(moveDir != MoveDir.None)
                    oldMovedir = moveDir;
                moveDir = MoveDir.None;
            }
            else
            {
                if(moveDir == MoveDir.None)
                {
                    moveDir = oldMovedir;
                }
                foreach (PositionBound _bound in bounds)
                {
                    // Reverses when heading into the bound's side or when no direction is set, and
                    // None becomes Left. Example: moving Right with a PositiveX bound gives Left,
                    // flipX toggles, and the result is x - 1.
                    if ((_bound.GetBound() == Bound.NegativeX && moveDir == MoveDir.Left) || (_bound.GetBound() == Bound.PositiveX && moveDir == MoveDir.Right) || moveDir == MoveDir.None)
                    {
                        moveDir = (moveDir == MoveDir.Left) ? MoveDir.Right : MoveDir.Left;
                        this.GetComponent<SpriteRenderer>().flipX = !this.GetComponent<SpriteRenderer>().flipX;
                        break;
                    }
                }
            }
        }
        else if(moveAxis == EnemyMoveAxis.y)
        {
            if (bounds.Count >= 2)
            {
                if (moveDir != MoveDir.None)
                    oldMovedir = moveDir;
                moveDir = MoveDir.None;
            }
            else
            {
                if (moveDir == MoveDir.None)
                {
                    moveDir = oldMovedir;
                }
                foreach (PositionBound _bound in bounds)
                {
                    if ((_bound.GetBound() == Bound.NegativeY && moveDir == MoveDir.Down) || (_bound.GetBound() == Bound.PositiveY && moveDir == MoveDir.Up) || moveDir == MoveDir.None)
                    {
                        moveDir = (moveDir == MoveDir.Up) ? MoveDir.Down : MoveDir.Up;
                        this.GetComponent<SpriteRenderer>().flipY = !this.GetComponent<SpriteRenderer>().flipY;
                        break;
                    }
                }
            }
        }
        // Left and Right shift x by one unit, Up and Down shift y by one unit, None returns the
        // current position, and z is kept.
        return new Vector3((moveDir == MoveDir.Left) ? this.transform.position.x - 1 : (moveDir == MoveDir.Right) ? this.transform.position.x + 1 : this.transform.position.x, (moveDir == MoveDir.Up) ? this.transform.position.y + 1 : (moveDir == MoveDir.Down) ? this.transform.position.y - 1 : this.transform.position.y, this.transform.position.z);
    }
}
