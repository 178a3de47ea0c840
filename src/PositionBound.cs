/*
 * Trigger that lets overlapping knobs and enemies refuse moves toward its Bound side. A
 * BoundDetector entering registers this with the PuzzleKnob on its parent unless disabled for the
 * player, and leaving unregisters it. Enemies entering register likewise, and any enemy leaving
 * unregisters.
 */
using UnityEngine;
using Chapter03;

public class PositionBound : MonoBehaviour {

	#region References

	[SerializeField]private Bound bound;

	#endregion

	#region Variables

	// to disable and enable from checkpoint
	private bool disableForPlayer;

	/// <summary>
	/// Last BoundDetector to enter, kept so DisableForPlayer can re-register or unregister with its
	/// knob; cleared on exit.
	/// </summary>
	private Collider2D mCol;

	#endregion

	private void OnTriggerEnter2D(Collider2D col){
		if(col.tag == "BoundDetector"){
			if(mCol == null){
				mCol = col;
			}

			if(!disableForPlayer){
				col.transform.parent.GetComponent<PuzzleKnob>().AddBound(this);
			}
		}

		if(col.tag == "Enemy"){
			if(GameManager.instance != null){
				// With a GameManager present, only enemies sharing this bound's grandparent take
				// it.
				if(transform.parent.parent == col.transform.parent.parent){
					col.GetComponent<Enemy>().AddBound(this);
				}
			} else {
				col.GetComponent<Enemy>().AddBound(this);
			}
		}
	}

	private void OnTriggerExit2D(Collider2D col){
		if(col.tag == "BoundDetector"){
			mCol = null;

			if(!disableForPlayer){
				col.transform.parent.GetComponent<PuzzleKnob>().RemoveBound(this);
			}
		}
		if(col.tag == "Enemy"){
			col.GetComponent<Enemy>().RemoveBound(this);
		}
	}

	/// <summary>
	/// Disables or enables this component from checkpoint.
	/// </summary>
	/// <param name="disable">If set to <c>true</c> disable.</param>
	public void DisableForPlayer(bool disable){
		disableForPlayer = disable;

		if(mCol != null){
			OnTriggerEnter2D(mCol);
		}

		if(disableForPlayer && mCol != null){
			mCol.transform.parent.GetComponent<PuzzleKnob>().RemoveBound(this);
		}
	}

	public Bound GetBound(){
		return bound;
	}

}
