/*
 * Builds and runs one Chapter03 puzzle at a time from a list of template puzzles. Awake reads the
 * stored puzzle index, clones the matching template and spawns the player shortly after. Each
 * clone has two layers, child 0 and child 1, of which SwitchView keeps one playable and the other
 * disabled through Activate and Deactivate. Reaching the goal records the puzzle in a JSON
 * completion record in PlayerPrefs and loads the next puzzle or leaves the chapter. The remaining
 * methods reorder the template list or recolour elements by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Chapter03
{
    public class K
    {
        /// <summary>
        /// Both are PlayerPrefs keys: PuzzleIndex holds the puzzle to play and PuzzlesDone the JSON
        /// of a DonePuzzle record.
        /// </summary>
        public static string PuzzleIndex = "Chapter03PuzzleIndex";
        public static string PuzzlesDone = "Chapter03PuzzlesDone";
    }

    public class GameManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake to the latest instance; other scripts reach the manager through it and
        /// check it for null.
        /// </summary>
        public static GameManager instance;

        [SerializeField] private int levelIndex;
        [SerializeField] private Transform[] puzzles;
        [SerializeField] private Transform currentPuzzle;
        [SerializeField] private GameObject playerPrefab;
        [SerializeField] private PuzzleKnob player;
        /// <summary>
        /// Player start positions, parallel to puzzles: entry i belongs to puzzles[i], which is why
        /// the reorder methods move both arrays together.
        /// </summary>
        [SerializeField] private Vector3[] playerPositions;
        private Transform elements;
        private bool elementsIsActive;
        private Transform hiddenElements;
        private bool hiddenElementsIsActive;

        private void Awake()
        {
            instance = this;
            levelIndex = PlayerPrefs.GetInt(K.PuzzleIndex, 0);
            GeneratePuzzle();
        }

        private void Start()
        {
            player.canControl = true;
        }

        /// <summary>
        /// Every template is hidden and only the one at levelIndex is cloned, so levelIndex must
        /// lie within puzzles for elements and hiddenElements to be set.
        /// </summary>
        private void GeneratePuzzle()
        {
            for (int i = 0; i < puzzles.Length; i++)
            {
                puzzles[i].gameObject.SetActive(false);
                if (levelIndex == i)
                {
                    currentPuzzle = Instantiate(puzzles[i].gameObject).transform;
                    currentPuzzle.gameObject.SetActive(true);
                    elements = currentPuzzle.GetChild(0);
                    hiddenElements = currentPuzzle.GetChild(1);
                }
                else
                {

                }
            }

            elementsIsActive = true;
            hiddenElementsIsActive = false;

            // A new puzzle always starts with layer 0 playable and layer 1 disabled, matching the
            // two flags above.
            Activate(elements);
            Deactivate(hiddenElements);
            Invoke("SpawnPlayer", 0.1f);
        }

        void MakeWhite(Transform parent)
        {
            // Whitens direct children that have no children of their own, and for the rest only
            // their children, one level down.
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

        void SpawnPlayer()
        {
            GameObject playerObject = Instantiate(playerPrefab);
            player = playerObject.GetComponent<PuzzleKnob>();
            player.canControl = true;
            player.transform.position = playerPositions[levelIndex];
        }

        /// <summary>
        /// The two flags keep a layer that was just turned off from being turned back on in the
        /// same call. Example: layer 0 on, layer 1 off: the first block disables layer 0, the third
        /// is skipped and the fourth enables layer 1, so they swap. Both on ends both off; both off
        /// ends both on.
        /// </summary>
        public void SwitchView()
        {
            bool alreadySetDeactive = false;
            bool anotherElementAlreadySetDeactive = false;

            if (elementsIsActive)
            {
                alreadySetDeactive = true;
                elementsIsActive = false;
                Deactivate(elements);
            }

            if (hiddenElementsIsActive)
            {
                anotherElementAlreadySetDeactive = true;
                hiddenElementsIsActive = false;
                Deactivate(hiddenElements);
            }

            if (!elementsIsActive && !alreadySetDeactive)
            {
                elementsIsActive = true;
                Activate(elements);
            }

            if (!hiddenElementsIsActive && !anotherElementAlreadySetDeactive)
            {
                hiddenElementsIsActive = true;
                Activate(hiddenElements);
            }
        }

        /// <summary>
        /// The layer needs children named PuzzleGrid, Bounds, Directors and Enemies; Destination is
        /// optional. Enemies are hidden and made harmless, and each EnemyBoundDetector may, 0.1
        /// seconds later, move its enemy into a layer whose enabled director it stands on.
        /// </summary>
        private void Deactivate(Transform parent)
        {
            parent.Find("PuzzleGrid").gameObject.SetActive(false);
            Transform bounds = parent.Find("Bounds");
            for (int i = 0; i < bounds.childCount; i++)
            {
                bounds.GetChild(i).GetComponent<PositionBound>().DisableForPlayer(true);
            }
            Transform directors = parent.Find("Directors");
            for (int i = 0; i < directors.childCount; i++)
            {
                directors.GetChild(i).GetComponent<Director>().DisableForPlayer(true);
            }
            Transform enemies = parent.Find("Enemies");
            for (int i = 0; i < enemies.childCount; i++)
            {
                enemies.GetChild(i).GetComponent<SpriteRenderer>().enabled = false;
                enemies.GetChild(i).Find("PlayerDetector").GetComponent<PlayerDetector>().KillPlayer(false);
                enemies.GetChild(i).Find("PlayerDetector").GetComponent<EnemyBoundDetector>().SetActive(false);
            }
            Transform destination = parent.Find("Destination");
            if (destination != null)
            {
                destination.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Mirror of Deactivate: the same children are enabled and the enemies shown and made
        /// deadly again.
        /// </summary>
        private void Activate(Transform parent)
        {
            parent.Find("PuzzleGrid").gameObject.SetActive(true);
            Transform bounds = parent.Find("Bounds");
            for (int i = 0; i < bounds.childCount; i++)
            {
                bounds.GetChild(i).GetComponent<PositionBound>().DisableForPlayer(false);
            }
            Transform directors = parent.Find("Directors");
            for (int i = 0; i < directors.childCount; i++)
            {
                directors.GetChild(i).GetComponent<Director>().DisableForPlayer(false);
            }
            Transform enemies = parent.Find("Enemies");
            for (int i = 0; i < enemies.childCount; i++)
            {
                enemies.GetChild(i).GetComponent<SpriteRenderer>().enabled = true;
                enemies.GetChild(i).Find("PlayerDetector").GetComponent<PlayerDetector>().KillPlayer(true);
                enemies.GetChild(i).Find("PlayerDetector").GetComponent<EnemyBoundDetector>().SetActive(true);
            }
            Transform destination = parent.Find("Destination");
            if (destination != null)
            {
                destination.gameObject.SetActive(true);
            }
        }

        public void Back()
        {
            SceneMaster.instance.LoadScene("Chapter03SelectPuzzle");
        }

        /// <summary>
        /// Destroy takes effect at the end of the frame, so the old player and puzzle still exist
        /// while the new clone is built; the stored puzzle index is left unchanged.
        /// </summary>
        public void SelectPuzzle(int index)
        {
            RemoveCurrentPuzzle();
            levelIndex = index;
            GeneratePuzzle();
        }

        private void RemoveCurrentPuzzle()
        {
            Destroy(player.gameObject);
            Destroy(currentPuzzle.gameObject);
        }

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

        private DonePuzzle SaveDonePuzzle(int currentPuzzleIndex)
        {
            // The record must already exist with one flag per puzzle, as PuzzleSelector.Start
            // writes it; the count is recomputed from the flags, so marking a puzzle twice counts
            // it once.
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

        public void ReachedDestination()
        {
            // The half-second delay lets a death right after arrival cancel the progress, because
            // MoveToNextPuzzle checks isAlive only when it runs.
            Invoke("MoveToNextPuzzle", 0.5f);
        }

        public void MoveToNextPuzzle()
        {
            if (!player.isAlive)
            {
                return;
            }

            int puzzleIndex = PlayerPrefs.GetInt(K.PuzzleIndex, 0);
            DonePuzzle donePuzzle = SaveDonePuzzle(puzzleIndex);

            // Example with 5 puzzles: stored index 3 saves 4 and reloads this scene; index 4 is
            // the last, so the cutscene plays only if all 5 flags are set (ratio 5/5 = 1), and 4
            // of 5 (0.8) loads the select scene.
            if (puzzleIndex + 1 < puzzles.Length)
            {

                PlayerPrefs.SetInt(K.PuzzleIndex, puzzleIndex + 1);
                SceneMaster.instance.LoadScene(SceneMaster.GetActiveScene().buildIndex);
            }
            else
            {
                int numDonePuzzles = donePuzzle.numDonePuzzles;
                int puzzleCount = donePuzzle.puzzleIndices.Length;

                if (((float)numDonePuzzles / puzzleCount) == 1)
                {
                    CutScene.instance.ChapterComplete();
                }
                else
                {
                    SceneMaster.instance.LoadScene("Chapter03SelectPuzzle");
                }
            }
        }

        public void RecordKnobPosition(int index)
        {
            playerPositions[index] = player.transform.position;
        }

        public void ResetKnobPosition()
        {
            player.transform.position = playerPositions[levelIndex];
        }

        /// <summary>
        /// Swaps two puzzles and their start positions together so the two arrays stay parallel.
        /// </summary>
        public void SwapPositions(int index1, int index2)
        {
            Transform temp = puzzles[index1];
            puzzles[index1] = puzzles[index2];
            puzzles[index2] = temp;
            Vector3 tempPos = playerPositions[index1];
            playerPositions[index1] = playerPositions[index2];
            playerPositions[index2] = tempPos;
        }

        // inserts at the position but does not replace it
        public void InsertInPosition(int index1, int index2)
        {
            // Example: puzzles A,B,C,D with index1 0 and index2 2 become B,C,A,D; the moved item
            // is added as soon as the list holds index2 others. Puzzles are skipped by reference
            // and positions by index, and the same shift is applied to both arrays.
            Transform temp = puzzles[index1];
            List<Transform> transforms = new List<Transform>();
            // With index2 0 the in-loop check can miss the moment the list is empty, so the moved
            // item goes first here.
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

            Vector3 tempPos = playerPositions[index1];
            List<Vector3> poses = new List<Vector3>();
            if (index2 == 0)
            {
                poses.Add(tempPos);
            }
            for (int i = 0; i < playerPositions.Length; i++)
            {
                if (i != index1)
                {
                    poses.Add(playerPositions[i]);
                }

                if (poses.Count == index2)
                {
                    poses.Add(tempPos);
                }
            }

            for (int i = 0; i < poses.Count; i++)
            {
                playerPositions[i] = poses[i];
            }

            poses.Clear();
        }

        public void ChangeColor(string elementName, Color color)
        {
            // Searches the scene object named Puzzle; in each of its children, layers 0 and 1 are
            // searched for a direct child named elementName, and every match is recoloured.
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

                element = puzzleSet.GetChild(i).GetChild(1).Find(elementName);
                if (element != null)
                {
                    Debug.Log(element.name);
                    ChangeC(element, color);
                }
            }
        }

        private void ChangeC(Transform child, Color color)
        {
            // Only leaf objects get the colour; any object with children passes it on to them.
            if (child.childCount == 0)
            {
                child.GetComponent<SpriteRenderer>().color = color;
            }

            for (int i = 0; i < child.childCount; i++)
            {
                ChangeC(child.GetChild(i), color);
            }
        }
    }
}
