/*
 * Runs one Chapter04 puzzle scene. On Awake it reads the saved puzzle index, clones that puzzle's
 * template from the puzzles array and, a tenth of a second later, spawns two knobs at the
 * positions stored for that index. Knobs report arriving at and leaving destinations. Once both
 * are on one, the puzzle is marked done in the saved JSON record, and the scene either reloads
 * with the next index or leaves the chapter. The puzzles array and the two position arrays are
 * parallel, indexed by puzzle, and the record, swap and insert helpers keep them aligned.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Chapter04
{
    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Public static handle assigned in Awake; with more than one manager, the last one to wake
        /// wins.
        /// </summary>
        public static GameManager instance;

        [SerializeField] int levelIndex;
        [SerializeField] Transform[] puzzles;
        [SerializeField] Transform currentPuzzle;
        [SerializeField] GameObject playerPrefab;
        [SerializeField] PuzzleKnob player1;
        [SerializeField] PuzzleKnob player2;
        [SerializeField] Vector3[] player1Positions;
        [SerializeField] Vector3[] player2Positions;

        /// <summary>
        /// Count of knobs currently on a destination, raised by ReachedDestination and lowered by
        /// LeftDestination; 2 means both knobs are home.
        /// </summary>
        int destinationsDone;

        void Awake()
        {
            instance = this;

            // MoveToNextPuzzle writes this key before reloading, so it decides which puzzle is
            // built here; it is 0 when nothing has been saved.
            levelIndex = PlayerPrefs.GetInt(K.PuzzleIndex, 0);

            GeneratePuzzle();
        }


        void Start()
        {
        }

        void GeneratePuzzle()
        {
            // Every template is hidden and only a clone of the one at levelIndex is activated; if
            // levelIndex is outside the array, no puzzle is built and currentPuzzle keeps its
            // previous value.
            for (int i = 0; i < puzzles.Length; i++)
            {
                puzzles[i].gameObject.SetActive(false);

                if (levelIndex == i)
                {
                    currentPuzzle = Instantiate(puzzles[i].gameObject).transform;
                    currentPuzzle.gameObject.SetActive(true);
                }
            }

            // Invoke finds the method by its name at run time, so renaming SpawnPlayer breaks this
            // call without a compile error.
            Invoke("SpawnPlayer", 0.1f);
        }


        /// <summary>
        /// Whitens sprites two levels deep only: a child that has children gets its grandchildren
        /// recoloured but not itself, and deeper descendants are untouched. Every object it touches
        /// needs a SpriteRenderer.
        /// </summary>
        void MakeWhite(Transform parent)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                if (parent.GetChild(i).childCount > 0)
                {
                    for (int j = 0; j < parent.GetChild(i).childCount; j++)
                    {
                        parent.GetChild(i).GetChild(j).GetComponent<SpriteRenderer>().color = Color.white;
                    }
                }
                else
                {
                    parent.GetChild(i).GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        }

        /// <summary>
        /// Both knobs come from the same prefab and differ only in name and start position; both
        /// position arrays need an entry at levelIndex.
        /// </summary>
        void SpawnPlayer()
        {
            GameObject t = Instantiate(playerPrefab);
            t.SetActive(true);
            player1 = t.GetComponent<PuzzleKnob>();
            player1.canControl = true;
            player1.name = "Knob1";

            player1.transform.position = player1Positions[levelIndex];

            GameObject t2 = Instantiate(playerPrefab);
            t2.SetActive(true);
            player2 = t2.GetComponent<PuzzleKnob>();
            player2.canControl = true;
            player2.name = "Knob2";
            player2.transform.position = player2Positions[levelIndex];
        }

        public void Back()
        {
            SceneMaster.instance.LoadScene("Chapter04SelectPuzzle");
        }

        /// <summary>
        /// Activates t and then its whole subtree, depth first.
        /// </summary>
        void SetActiveAll(Transform t)
        {
            t.gameObject.SetActive(true);
            for (int i = 0; i < t.childCount; i++)
            {
                SetActiveAll(t.GetChild(i));
            }
        }

        public void Restart()
        {
            GameMenuManager.instance.Restart();
        }

        /// <summary>
        /// Reads the chapter's progress record, marks the given puzzle and recounts the total
        /// rather than adding one, so finishing the same puzzle twice does not inflate the count.
        /// It relies on the record already existing in PlayerPrefs, as PuzzleSelector writes it on
        /// start, and on the index lying within puzzleIndices.
        /// </summary>
        DonePuzzle SaveDonePuzzle(int currentPuzzleIndex)
        {
            DonePuzzle dp = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(K.PuzzlesDone, string.Empty));
            dp.puzzleIndices[currentPuzzleIndex] = true;

            int donePuzzleCount = 0;
            for (int i = 0; i < dp.puzzleIndices.Length; i++)
            {
                if (dp.puzzleIndices[i] == true)
                {
                    donePuzzleCount++;
                }
            }
            dp.numDonePuzzles = donePuzzleCount;

            PlayerPrefs.SetString(K.PuzzlesDone, JsonUtility.ToJson(dp));

            return dp;
        }



        public void ReachedDestination()
        {
            destinationsDone++;

            // Fires once the counter reaches 2; MoveToNextPuzzle runs half a second later and
            // checks then whether both knobs are still alive.
            if (destinationsDone >= 2)
            {
                Invoke("MoveToNextPuzzle", 0.5f);
            }
        }
        public void LeftDestination()
        {
            destinationsDone--;
        }

        public void MoveToNextPuzzle()
        {
            // A knob that died during the half-second delay stops the advance, and nothing is
            // saved.
            if (player1.isAlive == false)
                return;

            if (player2.isAlive == false)
                return;

            // Uses the saved index rather than levelIndex; the two match unless the key changed
            // after Awake.
            int currentPuzzleIndex = PlayerPrefs.GetInt(K.PuzzleIndex, 0);

            DonePuzzle dp = SaveDonePuzzle(currentPuzzleIndex);

            // With 5 puzzles, index 3 saves 4 and reloads, while index 4 is the last one and falls
            // through to the completion check.
            if (currentPuzzleIndex + 1 < puzzles.Length)
            {
                PlayerPrefs.SetInt(K.PuzzleIndex, currentPuzzleIndex + 1);
                // Reloading the active scene reruns Awake, which reads the new index and builds
                // the next puzzle.
                SceneMaster.instance.LoadScene(SceneMaster.GetActiveScene().buildIndex);
            }
            else
            {
                int numDonePuzzles = dp.numDonePuzzles;
                int puzzleCount = dp.puzzleIndices.Length;

                // Integer division gives 1 only when every puzzle is done, because the count never
                // exceeds the array length: 4 of 5 gives 0, and 5 of 5 gives 1.
                if ((numDonePuzzles / puzzleCount) == 1)
                {
                    EndScene.instance.ChapterComplete();
                }
                else
                {
                    SceneMaster.instance.LoadScene("Chapter04SelectPuzzle");
                }
            }
        }



        /// <summary>
        /// Stores both knobs' current positions as the starting positions for puzzle index,
        /// overwriting the previous ones.
        /// </summary>
        public void RecordKnobPosition(int index)
        {
            player1Positions[index] = player1.transform.position;
            player2Positions[index] = player2.transform.position;
        }

        /// <summary>
        /// Puts both knobs on the stored starts for index and shows only the template at that
        /// index, hiding every other template in the array.
        /// </summary>
        public void ResetKnobPosition(int index)
        {
            player1.transform.position = player1Positions[index];
            player2.transform.position = player2Positions[index];

            for (int i = 0; i < puzzles.Length; i++)
            {
                puzzles[i].gameObject.SetActive(false);
            }
            puzzles[index].gameObject.SetActive(true);
        }

        /// <summary>
        /// Swaps two puzzles together with their knob start positions, so the three parallel arrays
        /// stay aligned by index.
        /// </summary>
        public void SwapPositions(int index1, int index2)
        {
            Transform temp = puzzles[index1];
            puzzles[index1] = puzzles[index2];
            puzzles[index2] = temp;

            Vector3 tempPos = player1Positions[index1];

            player1Positions[index1] = player1Positions[index2];
            player1Positions[index2] = tempPos;

            tempPos = player2Positions[index1];

            player2Positions[index1] = player2Positions[index2];
            player2Positions[index2] = tempPos;
        }

        /// <summary>
        /// Moves the entry at index1 so that it ends up at index2, shifting the rest; the same move
        /// is applied to puzzles and to both position arrays. Trace with [A,B,C,D], index1 0 and
        /// index2 2: A is skipped, B and C are kept, the count reaches 2 so A is appended, then D
        /// follows, giving [B,C,A,D]. index2 must lie between 0 and length minus 1 for the moved
        /// entry to be placed.
        /// </summary>
        public void InsertInPosition(int index1, int index2)
        {
            Transform temp = puzzles[index1];
            List<Transform> transforms = new List<Transform>();
            if (index2 == 0)
            {
                transforms.Add(temp);
            }

            for (int i = 0; i < puzzles.Length; i++)
            {
                if (puzzles[i] != temp)
                {
                    transforms.Add(puzzles[i]);
                }

                // Checked after each add, so the moved item is placed once the kept list reaches
                // index2; index2 0 places it before the loop.
                if (transforms.Count == index2)
                {
                    transforms.Add(temp);
                }
            }

            for (int i = 0; i < transforms.Count; i++)
            {
                puzzles[i] = transforms[i];
            }

            transforms.Clear();

            // Same move for knob 1's start positions, except the moved entry is matched by index1
            // rather than by reference.
            Vector3 tempPos = player1Positions[index1];
            List<Vector3> player1Poses = new List<Vector3>();
            if (index2 == 0)
            {
                player1Poses.Add(tempPos);
            }

            for (int i = 0; i < player1Positions.Length; i++)
            {
                if (i != index1)
                {
                    player1Poses.Add(player1Positions[i]);
                }

                if (player1Poses.Count == index2)
                {
                    player1Poses.Add(tempPos);
                }
            }

            for (int i = 0; i < player1Poses.Count; i++)
            {
                player1Positions[i] = player1Poses[i];
            }

            player1Poses.Clear();

            // Repeated for knob 2, so all three arrays end up in one order.
            tempPos = player2Positions[index1];
            List<Vector3> player2Poses = new List<Vector3>();
            if (index2 == 0)
            {
                player2Poses.Add(tempPos);
            }

            for (int i = 0; i < player2Positions.Length; i++)
            {
                if (i != index1)
                {
                    player2Poses.Add(player2Positions[i]);
                }

                if (player2Poses.Count == index2)
                {
                    player2Poses.Add(tempPos);
                }
            }

            for (int i = 0; i < player2Poses.Count; i++)
            {
                player2Positions[i] = player2Poses[i];
            }

            player2Poses.Clear();
        }

        /// <summary>
        /// Finds the scene object named Puzzle, then searches the first child of each of its
        /// children for elementName and recolours any match. Every child of Puzzle needs at least
        /// one child of its own.
        /// </summary>
        public void ChangeColor(string elementName, Color color)
        {

            Transform puzzleSet = GameObject.Find("Puzzle").transform;

            Debug.Log(puzzleSet.childCount);
            for (int i = 0; i < puzzleSet.childCount; i++)
            {
                Transform element = puzzleSet.GetChild(i).GetChild(0).Find(elementName);

                if (element != null)
                {
                    Debug.Log(element.name);
                    ChangeC(element, color);
                }
            }
        }

        /// <summary>
        /// Recolours only leaves: an object with children passes the colour down instead of taking
        /// it, and each leaf it reaches needs a SpriteRenderer.
        /// </summary>
        void ChangeC(Transform child, Color color)
        {
            if (child.childCount == 0)
            {
                child.GetComponent<SpriteRenderer>().color = color;
            }
            else
            {
                for (int i = 0; i < child.childCount; i++)
                {
                    ChangeC(child.GetChild(i), color);
                }
            }
        }
    }
}
