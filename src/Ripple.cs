/*
 * After a 1s delay, repeatedly triples the sprite's scale while fading it out over 0.8s, then
 * resets it and repeats 2s later.
 */
using UnityEngine;
using DG.Tweening;

public class Ripple : MonoBehaviour {
	private Vector3 originalScale;

	public void StartRipple(){
		Invoke("RippleMe", 1);
	}

	private void RippleMe(){
		originalScale = transform.localScale;

		transform.DOScale(originalScale * 3, 0.8f);
		GetComponent<SpriteRenderer>().DOFade(0, 0.8f).OnComplete(()=> {
			transform.localScale = originalScale;
			GetComponent<SpriteRenderer>().DOFade(1, 0);
			Invoke("RippleMe", 2);
		});
	}

	public void StopRipple(){
		transform.DOKill();
		// Completing the fade runs its OnComplete, restoring scale and alpha; CancelInvoke then
		// drops the RippleMe it schedules.
		GetComponent<SpriteRenderer>().DOKill(true);
		CancelInvoke();
	}
}
