/*
 * When a collider tagged BoundDetector enters, notifies GameManager and opens the linked gate if a
 * manager exists, then removes only this component so it reacts once.
 */
using UnityEngine;
namespace Chapter02
{
	public class Destination : MonoBehaviour {

		[SerializeField]
		private Gate gateToOpen;

		private void OnTriggerEnter2D(Collider2D col)
		{
			if (col.tag == "BoundDetector")
			{
				Debug.Log("You have reached the destination");
				if (GameManager.instance != null)
				{
					GameManager.instance.ReachedDestination();
					OpenGate();
				}
				Destroy(this);
			}
		}

		private void OpenGate()
		{
			if (gateToOpen == null)
				return;

			gateToOpen.Open();
		}

		
	}
}
