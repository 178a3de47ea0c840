/*
 * Drives the puzzle scene's opening hints from the stored puzzle index: 0 loops a guided demo, 1
 * loops an "IS YOUR FRIEND" caption, and higher values remove the object. The demo runs a caption
 * chain (StartTutorial to FadeText3) beside an animation chain (Ripple, then Step2 to Step5) that
 * ends by calling Start again. The first click or touch tears the hints down.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Chapter02
{
    public class Tutorial : MonoBehaviour
    {
        private OnAnimComplete OnAnimComplete;

        [SerializeField] private Transform playerRipple;
        [SerializeField] private Transform destinationRipple;
        [SerializeField] private Transform direction;
        [SerializeField] private Vector3[] directionWayPoints;
        [SerializeField] private Vector3[] directionWayPoints2;
        [SerializeField] private TextMeshPro swipeText;
        [SerializeField] private Gate tutGate;

        private Vector3 originalScale;
        private Vector3 directionOriginalPosition;
        private bool tutUsed;

        /// <summary>
        /// Replays the startup logic for the current stored index; Awake first reactivates the
        /// object so the hints can show again.
        /// </summary>
        public void ResetValues()
        {
            Awake();
            Start();
        }

        void Awake()
        {
            gameObject.SetActive(true);
            
            if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) > 1)
            {
                Destroy(gameObject);
            }
            // if scene is loaded with new player
            else if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) == 1)
            {
                // Destroy takes effect at frame end, so the indices stay stable while every child
                // but the caption is removed, leaving only the "IS YOUR FRIEND" loop for index 1.
                for (int i = 0; i < transform.childCount; i++)
                {
                    if (transform.GetChild(i).name != "SwipeText")
                    {
                        Destroy(transform.GetChild(i).gameObject);
                    }
                }

                // activate your friend text
                swipeText.gameObject.SetActive(true);
            }
        }

        void Start()
        {
            if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) == 0)
            {
                // The gate starts closed; Step3 opens it and Step5 closes it before the loop
                // restarts here.
                tutGate.TutClose();
                direction.GetComponent<TrailRenderer>().sortingLayerName = "Front";
                direction.GetComponent<TrailRenderer>().sortingOrder = 1;
                StartTutorial();
            }
            // if scene is loaded with new player
            else if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) == 1)
            {
                YourFriend();
            }
        }

        private void YourFriend()
        {
            // Fades the caption in over 0.8 seconds with its particles playing; FriendFadeOut
            // follows a second later and calls back here, so the loop runs until the object is
            // destroyed.
            swipeText.text = "        IS YOUR FRIEND";
            swipeText.transform.GetChild(0).GetChild(0).gameObject.SetActive(true);
            swipeText.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Play();
            swipeText.DOFade(1f, 0.8f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                Invoke("FriendFadeOut", 1f);
            });
        }

        void FriendFadeOut()
        {
            swipeText.transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Stop();
            swipeText.DOFade(0f, 0.8f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                YourFriend();
            });
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                // tutUsed makes the teardown happen once, since touchCount stays above zero on
                // every frame a finger is down.
                if (!tutUsed)
                {
                    tutUsed = true;
                    tutGate.TutClose();

                    for (int i = 0; i < transform.childCount; i++)
                    {
                        if (transform.GetChild(i).name != "SwipeText")
                        {
                            Destroy(transform.GetChild(i).gameObject);
                        }
                    }

                    swipeText.gameObject.SetActive(false);
                }

                // For index 1 the whole object goes on the first input; for index 0 it stays, with
                // its children removed.
                if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) == 1)
                {
                    Destroy(gameObject);
                }
            }
        }

        private void StartTutorial()
        {
            // Three hints show in turn, each faded in over 0.4 seconds and held for one second
            // before the next, the last fading out for good.
            swipeText.text = "REACH THE DESTINATION";
            swipeText.DOFade(1f, 0.4f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                Invoke("FadeText", 1f);
            });
            Ripple(playerRipple, Step2);
        }

        private void FadeText()
        {
            swipeText.DOFade(0f, 0.4f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                swipeText.text = "OPEN THE GATE";
                swipeText.DOFade(1f, 0.4f).OnComplete(() =>
                {
                    Invoke("FadeText2", 1f);
                });
            });
        }

        private void FadeText2()
        {
            swipeText.DOFade(0f, 0.4f).SetEase(Ease.OutCubic).OnComplete(() =>
            {
                swipeText.text = "REACH THE GATE";
                swipeText.DOFade(1f, 0.4f).OnComplete(() =>
                {
                    Invoke("FadeText3", 1f);
                });
            });
        }

        private void FadeText3()
        {
            swipeText.DOFade(0f, 0.4f);
        }

        void Step2()
        {
            // The start point is saved so Step3 and Step5 can put the pointer back; the trail is
            // cleared so earlier moves leave no line.
            directionOriginalPosition = direction.position;
            direction.gameObject.SetActive(true);
            direction.GetComponent<TrailRenderer>().Clear();
            direction.DOPath(directionWayPoints, 1f).SetEase(Ease.Linear).OnComplete(Step3);
        }

        void Step3()
        {
            tutGate.TutOpen();
            // Once the destination ripple ends, the pointer jumps back to its start; Step4 clears
            // the trail before the second path so this jump is not drawn.
            Ripple(destinationRipple, () => {
                direction.position = directionOriginalPosition;
                Step4();
            });
        }

        void Step4()
        {
            direction.GetComponent<TrailRenderer>().Clear();
            direction.DOPath(directionWayPoints2, 2f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Invoke("Step5", 1f);
            });
        }

        void Step5()
        {
            tutGate.TutClose();
            direction.position = directionOriginalPosition;
            direction.gameObject.SetActive(false);
            // Calling Start again reruns the whole demo, caption chain included, for as long as
            // the stored index is still 0.
            Start();
        }

        /// <summary>
        /// Grows the marker to three times its scale while fading it out over 0.8 seconds, then
        /// snaps scale and alpha back and runs the callback; a null marker returns at once and the
        /// callback never runs.
        /// </summary>
        void Ripple(Transform item, OnAnimComplete _OnAnimComplete)
        {
            if (item == null)
            {
                return;
            }

            originalScale = item.localScale;
            item.DOScale(originalScale * 3, 0.8f);
            item.GetComponent<SpriteRenderer>().DOFade(0, 0.8f).OnComplete(() =>
            {
                item.localScale = originalScale;
                item.GetComponent<SpriteRenderer>().DOFade(1, 0);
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
