/*
 * Marks a puzzle's goal: outside the first puzzle it starts a ripple on its first child, and a
 * collider tagged BoundDetector entering it reports the arrival to the Chapter03 game manager, if
 * one exists.
 */
using UnityEngine;

namespace Chapter03
{
    public class Destination : MonoBehaviour
    {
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
                Debug.Log("You have reached the destination");
                if (GameManager.instance != null)
                {
                    GameManager.instance.ReachedDestination();
                }
            }
        }
    }
}
