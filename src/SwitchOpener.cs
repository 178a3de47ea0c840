/*
 * When a collider tagged BoundDetector enters, activates the switcher and replaces each
 * objectToChange with an unparented instance of changedObject at the same position, tinted
 * objectColor. It then destroys the listed objects and stops the particle system on the first
 * child.
 */
using UnityEngine;
[System.Serializable]
public class ObjectChanger
{
	public GameObject objectToChange;
	public GameObject changedObject;
}

[System.Serializable]
public class ObjectRemover
{
	public GameObject objectToRemove;
}

[System.Serializable]
public class ObjectAdder
{
	public GameObject objectToAdd;
	public Transform addPosition;
}
public class SwitchOpener : MonoBehaviour {

	[SerializeField]
	private GameObject switcher;
	[SerializeField]
	private Color objectColor;
	[SerializeField]
	private ObjectChanger[] objectChangers;
	[SerializeField]
	private ObjectRemover[] objectRemovers;
	[SerializeField]
	private ObjectAdder[] objectAdders;


	private void OnTriggerEnter2D(Collider2D col)
	{
		if (col.tag == "BoundDetector")
		{
			if (switcher != null)
			{
				switcher.SetActive(true);
			}
			foreach (ObjectChanger objToChange in objectChangers)
			{
				if (objToChange.objectToChange != null)
				{
					Transform newObj = Instantiate(objToChange.changedObject, objToChange.objectToChange.transform.position, objToChange.changedObject.transform.rotation).transform;
					// A replacement with no children gets the colour on its own SpriteRenderer;
					// otherwise only its direct children are tinted.
					if (newObj.childCount == 0)
					{
						newObj.GetComponent<SpriteRenderer>().color = objectColor;
					}
					else
					{
						for (int i = 0; i < newObj.childCount; i++)
						{
							newObj.GetChild(i).GetComponent<SpriteRenderer>().color = objectColor;
						}
					}
					// Destroyed objects compare equal to null afterwards, so a later trigger skips
					// entries already replaced or removed.
					Destroy(objToChange.objectToChange);
				}
			}
			foreach (ObjectRemover objToRemove in objectRemovers)
			{
				if (objToRemove.objectToRemove != null)
				{
					Destroy(objToRemove.objectToRemove);
				}
			}
			transform.GetChild(0).GetComponent<ParticleSystem>().Stop();
			
		}
	}
}
