/*
 * Drives Chapter02 puzzle progression through a singleton, set in Awake, that Destination and Gate
 * call into. MoveToNextPuzzle can first record the current puzzle as done, then advances and saves
 * the index. It parents the player under that puzzle's element and places the camera and player,
 * either instantly or by chained tweens, before handing back control and calling AddEnemies. Past
 * the last entry it either ends the chapter or returns to the selection scene, depending on how
 * many puzzles are done.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.SceneManagement;    
namespace Chapter02
{
	/// <summary>
	/// One entry per puzzle: the camera's world position, the player's position local to element,
	/// and the element the player is parented to.
	/// </summary>
	[System.Serializable]
	public class PuzzlePositions
	{
		public Vector3 cameraPosition;
		public Vector3 playerPosition;
		public Transform element;
	}

	public class GameManager : MonoBehaviour {

		public static GameManager instance;

		private int currentPuzzleIndex;

		[SerializeField]
		private Transform cam;
		[SerializeField]
		private PuzzlePositions[] puzzlePositions;
		[SerializeField]
		private PuzzleKnob player;
		[SerializeField]
		private Tutorial tutorial;

		private Ripple currentRipple;



		void Awake () {
			instance = this;
		}
		
		private void Start () 
		{
			currentPuzzleIndex = PlayerPrefs.GetInt(K.PuzzleIndex, 0);
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<PuzzleKnob>();
			MoveToNextPuzzle(false, false);
		}

		public void MoveToNextPuzzle(bool increasePuzzleIndex, bool animate)
		{
			DonePuzzle donePuzzle = null;
			if (increasePuzzleIndex)
			{
				donePuzzle = SaveDonePuzzle(currentPuzzleIndex);
				currentPuzzleIndex++;
			}
			// numDonePuzzles never exceeds puzzleIndices.Length, so the integer division is 1 only
			// when every puzzle is done; for example 5/5 = 1 while 4/5 = 0. Without a record (the
			// index was already past the end and was not advanced) the chapter completes directly.
			if (currentPuzzleIndex >= puzzlePositions.Length)
			{
				Debug.Log("Congratugations! Chapter Complete");
				if (donePuzzle != null)
				{
					if (donePuzzle.numDonePuzzles / donePuzzle.puzzleIndices.Length == 1)
					{
						CutScene.instance.ChapterComplete();
					}
					else
					{
						SceneMaster.instance.LoadScene("Chapter02SelectPuzzle");
					}
				}
				else
				{
					CutScene.instance.ChapterComplete();
				}
				return;
			}
			Debug.Log("puzzleindex: " + currentPuzzleIndex);
			// Puzzle 0 gets no destination ripple. For later puzzles the previous ripple stops and
			// the one on the first child of the element's "Destination" starts.
			if (currentPuzzleIndex > 0)
			{
				if (currentRipple != null)
				{
					currentRipple.StopRipple();
				}
				Transform destination = puzzlePositions[currentPuzzleIndex].element.Find("Destination");
				if (destination != null)
				{
					currentRipple = destination.GetChild(0).GetComponent<Ripple>();
					currentRipple.StartRipple();
				}
			}
			PlayerPrefs.SetInt(K.PuzzleIndex, currentPuzzleIndex);
			player.transform.parent = puzzlePositions[currentPuzzleIndex].element;
			// Control stays off while the camera tween (0.8 s) and then the player tween (0.5 s)
			// run. The lambdas read currentPuzzleIndex when they complete, not when they start.
			player.canControl = false;
			if (animate)
			{
				cam.DOMove(puzzlePositions[currentPuzzleIndex].cameraPosition, .8f).OnComplete(()=>
					{
						player.transform.DOLocalMove(puzzlePositions[currentPuzzleIndex].playerPosition, 0.5f).OnComplete(()=>
							{
								player.canControl = true;
								player.AddEnemies();
							});
						
					});
			}
			else
			{
				cam.position = puzzlePositions[currentPuzzleIndex].cameraPosition;
				player.transform.localPosition = puzzlePositions[currentPuzzleIndex].playerPosition;
				player.canControl = true;
				player.AddEnemies();
			}
			if (tutorial != null && increasePuzzleIndex)
			{
				tutorial.ResetValues();
			}
		}

		public void ReachedDestination()
		{
		}

		public void RecordPositions(int index)
		{
			puzzlePositions[index].cameraPosition = cam.localPosition;
			puzzlePositions[index].playerPosition = player.transform.localPosition;
		}

		public void ResetPositions()
		{
			GoToPosition(0);
		}

		public void GoToPosition(int index)
		{
			cam.localPosition = puzzlePositions[index].cameraPosition;
			player.transform.localPosition = puzzlePositions[index].playerPosition;
		}


		public void Restart()
		{
			GameMenuManager.instance.Restart();
		}

		public void Back()
		{
			SceneMaster.instance.LoadScene("Chapter02SelectPuzzle");
		}

		/// <summary>
		/// Expects a stored record whose puzzleIndices is long enough for the index, as
		/// PuzzleSelector.Start writes. It marks the index, recounts all true flags (for example
		/// [true,false,true] gives 2) and saves the JSON back.
		/// </summary>
		private DonePuzzle SaveDonePuzzle(int currentPuzzleIndex)
		{
			DonePuzzle donePuzzle = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(K.PuzzlesDone, string.Empty));
			donePuzzle.puzzleIndices[currentPuzzleIndex] = true;
			int donePuzzleCount = 0;
			for (int i = 0; i < donePuzzle.puzzleIndices.Length; i++)
			{
				if (donePuzzle.puzzleIndices[i])
				{
					donePuzzleCount++;
				}
			}
			donePuzzle.numDonePuzzles = donePuzzleCount;
			PlayerPrefs.SetString(K.PuzzlesDone, JsonUtility.ToJson(donePuzzle));
			return donePuzzle;
		}

		public void ChangeColor(string elementName, Color color)
		{
			Transform puzzles = GameObject.Find("Puzzle").transform;
			for (int i = 0; i < puzzles.childCount; i++)
			{
				Transform parent = puzzles.GetChild(i);
				Transform child = parent.Find(elementName);
				if (child == null)
					continue;
				
				ChangeC(child, color);
			}
		}

		/// <summary>
		/// Recurses down to leaf transforms and colours only their SpriteRenderers; transforms that
		/// have children are left unchanged.
		/// </summary>
		private void ChangeC(Transform child, Color color)
		{
			if (child.childCount == 0)
			{
				child.GetComponent<SpriteRenderer>().color = color;
				return;
			}
			for (int i = 0; i < child.childCount; i++)
			{
				ChangeC(child.GetChild(i), color);
			}
		}
	}
}
