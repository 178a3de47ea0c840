/*
 * Shrinks a UI element to 90% on press and scales it back to full size on release, either quickly
 * or with an elastic bounce. A flag blocks a new press until the release tween has finished.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class ButtonPress : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerExitHandler
{
	[SerializeField]
	private bool setEase;
	private bool canPointDown;

	// Use this for initialization
	void Start ()
	{
		canPointDown = true;
		GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
	}

	public void OnPointerDown(PointerEventData data)
	{
		// The flag is set again only in the release tween's completion callback, so presses during
		// the bounce are ignored.
		if(!canPointDown)
			return;
		canPointDown = false;
		GetComponent<RectTransform>().DOScale(new Vector3(0.9f, 0.9f, 1), 0.1f);
	}

	public void OnPointerUp(PointerEventData data)
	{
		if(setEase)
			GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.7f).SetEase(Ease.OutElastic)
			.OnComplete(() =>
			{
				canPointDown = true;
			});
		else
			GetComponent<RectTransform>().DOScale(new Vector3(1, 1, 1), 0.1f)
			.OnComplete(() =>
			{
				canPointDown = true;
			});
	}

	public void OnPointerExit(PointerEventData data)
	{
	}
}
