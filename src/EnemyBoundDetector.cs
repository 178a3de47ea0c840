/*
 * Tracks which colliders tagged Bound and Director an enemy's detector overlaps, so that when its
 * layer is deactivated the enemy can join the layer it stands in. SetActive(false) starts a short
 * wait, then ChangeParent moves the enemy under the first overlapped director whose layer is
 * enabled. The component removes itself when no Chapter03 game manager exists.
 */
using Chapter03;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyBoundDetector : MonoBehaviour
{
    private bool scriptActive;

    private bool active;
    /// <summary>
    /// Both lists hold no duplicates and drop colliders on exit, so they describe what the detector
    /// overlaps at this moment.
    /// </summary>
    private List<Collider2D> directors = new List<Collider2D>();
    private List<Collider2D> bounds = new List<Collider2D>();

    private void Awake()
    {
        active = true;
        scriptActive = true;
    }

    private void Start()
    {
        if (GameManager.instance == null)
        {
            scriptActive = false;
            Destroy(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D col)
    {
        if (!scriptActive)
        {
            return;
        }

        if (col.tag == "Bound")
        {
            if (!bounds.Contains(col))
            {
                bounds.Add(col);
            }
        }

        if (col.tag == "Director")
        {
            if (!directors.Contains(col))
            {
                directors.Add(col);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D col)
    {
        if (!scriptActive)
        {
            return;
        }

        if (col.tag == "Bound")
        {
            if (bounds.Contains(col))
            {
                bounds.Remove(col);
            }
        }

        if (col.tag == "Director")
        {
            if (directors.Contains(col))
            {
                directors.Remove(col);
            }
        }
    }

    public void SetActive(bool _active)
    {
        if (!scriptActive)
        {
            return;
        }

        active = _active;
        if (!active)
        {
            StartCoroutine(_SetActive());
        }
    }

    private IEnumerator _SetActive()
    {
        // The wait lets SwitchView finish, since it disables one layer before enabling the other;
        // checking at once would find the other layer's directors still disabled.
        yield return new WaitForSeconds(0.1f);

        foreach (Collider2D col in directors)
        {
            if (ChangeParent(col))
            {
                break;
            }
        }
    }

    private bool ChangeParent(Collider2D col)
    {
        if (!scriptActive)
        {
            return false;
        }

        if (!col.GetComponent<Director>().disableForPlayer)
        {
            GetComponent<PlayerDetector>().KillPlayer(true);
            transform.parent.GetComponent<SpriteRenderer>().enabled = true;
            // The enemy goes under the Enemies object of the director's layer, then keeps only the
            // overlapped bounds of that same layer.
            transform.parent.parent = col.transform.parent.parent.Find("Enemies");
            transform.parent.GetComponent<Enemy>().RemoveAllBounds();
            foreach (Collider2D boundCol in bounds)
            {
                if (boundCol.transform.parent.parent == transform.parent.parent.parent)
                {
                    transform.parent.GetComponent<Enemy>().AddBound(boundCol.GetComponent<PositionBound>());
                }
            }

            return true;
        }

        return false;
    }
}
