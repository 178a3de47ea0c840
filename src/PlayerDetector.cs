/*
 * Trigger zone that calls Die on the PuzzleKnob of a collider tagged Player while killing is
 * enabled, remembering that collider until it exits.
 */
using UnityEngine;

public class PlayerDetector : MonoBehaviour 
{
	private bool killPlayer;
	private Collider2D mCol;

	private void Awake()
	{
		killPlayer = true;
	}

	private void OnTriggerEnter2D(Collider2D col)
    {
		if (col.tag == "Player")
		{
			if (mCol == null)
			{
				mCol = col;
			}
			if (killPlayer)
			{
				col.GetComponent<PuzzleKnob>().Die();
			}
		}
	}

    private void OnTriggerExit2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
			mCol = null;
        }
    }

	public void KillPlayer(bool kill)
	{
		killPlayer = kill;
		// Re-enabling replays the enter handler for a remembered Player still inside, because
		// Unity raises no new enter event for an already overlapping collider.
		if (killPlayer && mCol != null)
		{
			OnTriggerEnter2D(mCol);
		}
	}
}
