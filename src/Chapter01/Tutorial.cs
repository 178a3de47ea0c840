/*
 * Runs the intro tutorial according to the saved PlayerPrefs integer read with K.PuzzleIndex.
 * Above 1 it removes itself. At 1 it loops a fading "DODGE" prompt on the kept SwipeText child. At
 * 0 it loops a demo: text fades, the player ripple plays, the direction marker traces its
 * waypoints and the destination ripple plays. Each stage starts the next from a DOTween OnComplete
 * callback or a named Invoke, and Step3 calls Start again so the demo repeats. The first mouse
 * press or touch destroys the object, and OnDestroy then cancels pending Invokes.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;
namespace Chapter01
{
	public class Tutorial : MonoBehaviour {

		private OnAnimComplete OnAnimComplete;
		[SerializeField]
		private Transform playerRipple;
		[SerializeField]
		private Transform destinationRipple;
		[SerializeField]
		private Transform direction;
		[SerializeField]
		private Vector3[] directionWayPoints;
		[SerializeField]
		private TextMeshPro swipeText;
		[SerializeField]
		private Sprite dodgeEnemy;

		private Vector3 originalScale;
		private Vector3 directionOriginalPosition;

		private void Awake()
		{
			if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) > 1)
			{
				Destroy(gameObject);
				return;
			}
			else if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) == 1)
			{
				// Destroy is deferred to the end of the frame, so childCount and the GetChild
				// indices stay stable while this loop removes every child except SwipeText.
				for (int i = 0; i < transform.childCount; i++)
				{
					if (transform.GetChild(i).name != "SwipeText")
					{
						Destroy(transform.GetChild(i).gameObject);
					}
				}
				return;
			}
		}
		
		private void Start () 
		{	
			if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) == 0)
			{
				direction.GetComponent<TrailRenderer>().sortingLayerName = "Front";
				direction.GetComponent<TrailRenderer>().sortingOrder = 1;
				StartTutorial();
			}
			else if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) == 1)
			{
				DodgeEnemy();
			}

		}

		private void DodgeEnemy()
		{
			swipeText.text = "DODGE <sprite=0>";
			swipeText.DOFade(1f, .8f).SetEase(Ease.InCubic).OnComplete(() =>
			{
				Invoke("DodgeFadeOut", 1f);
			});
		}

		private void DodgeFadeOut()
		{
			swipeText.DOFade(0f, .8f).SetEase(Ease.InCubic).OnComplete(DodgeEnemy);
		}

		private void Update () 
		{
			// Any left-click press or any active touch ends the tutorial at once.
			if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
			{
				Destroy(gameObject);
			}
		}

		private void StartTutorial()
		{
			swipeText.text = "SWIPE TO MOVE";
			swipeText.DOFade(1f, .4f).SetEase(Ease.InCubic).OnComplete(()=>
				{
					Invoke("FadeText",1f);
				});
			Ripple(playerRipple, Step2);
		}

		private void FadeText()
		{
			swipeText.DOFade(0f, .4f).SetEase(Ease.InCubic).OnComplete(()=>
				{
					swipeText.text = "REACH THE DESTINATION";
					swipeText.DOFade(1f, .4f).SetEase(Ease.InCubic);
				});
		}

		private void Step2()
		{
			// The start position is saved so Step3 can put the marker back before the next loop,
			// and the trail is cleared so the previous pass leaves no line.
			directionOriginalPosition = direction.position;
			direction.gameObject.SetActive(true);
			direction.GetComponent<TrailRenderer>().Clear();
			direction.DOPath(directionWayPoints, 3f, PathType.Linear, PathMode.Ignore, 10, null).SetEase(Ease.Linear).OnComplete(Step3);
		}

		private void Step3()
		{
			swipeText.DOFade(0f, .8f).SetEase(Ease.OutCubic);
			Ripple(destinationRipple, () =>
			{
				direction.position = directionOriginalPosition;
				direction.gameObject.SetActive(false);
				Start();
			});
			
		}

		private void Ripple(Transform item, OnAnimComplete _OnAnimComplete)
		{
			// The scale grows to three times its stored value while the sprite fades out over 0.8
			// s. The callback then restores the scale and snaps alpha back to 1 with a zero-length
			// fade, so the ripple can play again.
			originalScale = item.localScale;
			item.DOScale(originalScale * 3, .8f);
			item.GetComponent<SpriteRenderer>().DOFade(0f, .8f).OnComplete(() => 
			{
				item.localScale = originalScale;
				item.GetComponent<SpriteRenderer>().DOFade(1f, 0f);
				if (_OnAnimComplete != null)
				{
					_OnAnimComplete();
				}
			});
		}
		private void OnDestroy()
		{
			CancelInvoke();
		}

		
	}	
}
