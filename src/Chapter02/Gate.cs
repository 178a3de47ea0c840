/*
 * Once opened, either by Open or by isOpen set in the inspector, the gate disables its linked
 * PositionBound for the player; Open also fades the gate out. A BoundDetector entering an open
 * gate advances GameManager to the next puzzle with animation. TutOpen and TutClose only fade the
 * sprite, leaving isOpen and the bound untouched.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;
namespace Chapter02
{
	public class Gate : MonoBehaviour {

		[SerializeField]
		private bool isOpen = false;
		[SerializeField]
		private Transform correspondingBound;


		private void Start()
		{
			if (isOpen && correspondingBound != null)
			{
				correspondingBound.GetComponent<PositionBound>().DisableForPlayer(true);
			}
		}

		public void Open()
		{
			if (correspondingBound != null)
			{
				correspondingBound.GetComponent<PositionBound>().DisableForPlayer(true);
			}
			GetComponent<SpriteRenderer>().DOFade(0f, .6f);
			isOpen = true;
		}

		private void OnTriggerEnter2D(Collider2D col)
		{
			if (col.tag == "BoundDetector")
			{
				if(isOpen)
				{
					GameManager.instance.MoveToNextPuzzle(true, true);
				}
			}
		}

		public void TutOpen()
		{
			GetComponent<SpriteRenderer>().DOFade(0f, .2f);
		}

		public void TutClose()
		{
			GetComponent<SpriteRenderer>().DOFade(1f, .2f);
		}
	}
}
