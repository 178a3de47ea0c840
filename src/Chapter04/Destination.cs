/*
 * Reports a BoundDetector collider entering or leaving this goal to the game manager, and starts a
 * ripple on its first child outside the first puzzle.
 */
using UnityEngine;

namespace Chapter04
{
    public class Destination : MonoBehaviour
    {
        [SerializeField] private bool multiDestinations;
        private bool used = false;
        private Collider2D usedBy;

        private void Start()
        {
            if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) > 0)
            {
                transform.GetChild(0).GetComponent<Ripple>().StartRipple();
            }
        }

        private void OnTriggerEnter2D(Collider2D col)
        {
            if (col.tag == "BoundDetector")
            {
                // With multiDestinations the goal counts one collider at a time; later arrivals
                // are ignored until the counted one leaves. Without it, every arrival is reported.
                if (multiDestinations && used)
                {
                    return;
                }
                Debug.Log("You have reached the destination");
                used = true;
                usedBy = col;
                if (GameManager.instance != null)
                {
                    GameManager.instance.ReachedDestination();
                }
            }
        }

        private void OnTriggerExit2D(Collider2D col)
        {
            // With multiDestinations only the knob that was counted rearms the goal and takes its
            // count back; an entry that was ignored is ignored on leaving too.
            if (multiDestinations && col != usedBy)
            {
                return;
            }
            // used only matters with multiDestinations; without it, every exit of a BoundDetector
            // reports LeftDestination.
            used = false;
            if (col.tag == "BoundDetector")
            {
                if (GameManager.instance != null)
                {
                    GameManager.instance.LeftDestination();
                }
            }
        }
    }
}
