/*
 * Runs one Chapter01 puzzle. On Awake, PuzzleGenerator reads the saved puzzle index and turns each
 * mapped texture's pixels into prefab tiles. It registers each tile with GameManager, then calls
 * OnSpawnPuzzle to give the player control, so GameManager.instance must already be set. When the
 * player's detector enters Destination, GameManager waits half a second and marks the puzzle done
 * in a JSON record in PlayerPrefs. It then reloads the scene with the next index, opens the
 * chapter cutscene, or returns to puzzle selection.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Chapter01
{

	public class Destination : MonoBehaviour
	{
		// Use this for initialization
		void Start ()
		{
			// The ripple plays on every puzzle except the first.
			if(PlayerPrefs.GetInt(K.PuzzleIndex, 0) > 0)
			{
				transform.GetChild(0).GetComponent<Ripple>().StartRipple();
			}
		}

		private void OnTriggerEnter2D(Collider2D col)
		{
			if(col.tag == "BoundDetector")
			{
				Debug.Log("You have reached the destination");
				if(Sound.instance != null)
					Sound.instance.PuzzleComplete();
				if(GameManager.instance != null)
					GameManager.instance.ReachedDestination();
			}
		}
	}

	public class K
	{
		public static string PuzzleIndex = "Chapter01PuzzleIndex";
		public static string PuzzlesDone = "Chapter01PuzzlesDone";
	}

	public class GameManager : MonoBehaviour
	{
		public static GameManager instance;
		private PuzzleKnob player;
		private List<GameObject> spawnedItems = new List<GameObject>();

		private void Awake()
		{
			instance = this;
		}

		public void AddItem(GameObject go)
		{
			spawnedItems.Add(go);
		}

		public void OnSpawnPuzzle()
		{
			player = GameObject.FindGameObjectWithTag("Player").GetComponent<PuzzleKnob>();
			player.canControl = true;
		}

		public void DeleteAll()
		{
			for(int i = 0; i < spawnedItems.Count; i ++)
			{	
				Destroy(spawnedItems[i]);
			}
			spawnedItems.Clear();
		}

		public void RespawnAll()
		{
			PuzzleGenerator.instance.RespawnAll();
		}

		public void Restart()
		{
			PuzzleGenerator.instance.Restart();
		}

		public void Back()
		{
			SceneMaster.instance.LoadScene("Chapter01SelectPuzzle");
		}

		public void ShowPuzzleList()
		{
		}

		public void SelectPuzzle(int index)
		{
			PuzzleGenerator.instance.SelectPuzzle(index);
		}

		public void ReachedDestination()
		{
			// Invoked by method name, so renaming MoveToNextPuzzle silently breaks this call.
			Invoke("MoveToNextPuzzle", 0.5f);
		}

		private void MoveToNextPuzzle()
		{
			// If the player died during the delay, nothing is saved or advanced.
			if(!player.isAlive)
				return;
			var currentPuzzleIndex = PlayerPrefs.GetInt(K.PuzzleIndex, 0);
			DonePuzzle donePuzzle = SaveDonePuzzle(currentPuzzleIndex);

			// The Folder enum's size is the puzzle count. With 5 values, index 3 stores 4 and
			// reloads the scene, while index 4 takes the final branch.
			if(currentPuzzleIndex + 1 < System.Enum.GetValues(typeof(Folder)).Length)
			{
				PlayerPrefs.SetInt(K.PuzzleIndex, currentPuzzleIndex + 1);
				SceneMaster.instance.LoadScene(SceneMaster.GetActiveScene().buildIndex);
			}
			else
			{
				int numDonePuzzles = donePuzzle.numDonePuzzles;
				int puzzleCount = donePuzzle.puzzleIndices.Length;
				// Integer division gives 1 only when every puzzle is done: 4/5 is 0, while 5/5 is
				// 1.
				if(numDonePuzzles / puzzleCount == 1)
				{
					CutScene.instance.ChapterComplete();
				}
				else
				{
					SceneMaster.instance.LoadScene("Chapter01SelectPuzzle");
				}
					
			}
		}

		private DonePuzzle SaveDonePuzzle(int currentPuzzleIndex)
		{
			// Expects the record that PuzzleSelector stored, and currentPuzzleIndex must lie
			// within puzzleIndices.
			DonePuzzle donePuzzle = JsonUtility.FromJson<DonePuzzle>(PlayerPrefs.GetString(K.PuzzlesDone, string.Empty));
			donePuzzle.puzzleIndices[currentPuzzleIndex] = true;
			int count = 0;
			for(int i = 0; i < donePuzzle.puzzleIndices.Length; i ++)
			{
				if(donePuzzle.puzzleIndices[i])
				{
					count ++;
				}
			}
			donePuzzle.numDonePuzzles = count;

			PlayerPrefs.SetString(K.PuzzlesDone, JsonUtility.ToJson(donePuzzle));

			return donePuzzle;
		}
	}

	[System.Serializable]
	public class ColorToPrefab
	{
		public Color color;
		public GameObject prefab;
	}

	[System.Serializable]
	public class TextureMapping
	{
		public Transform parent;
		[HideInInspector]
		public Texture2D map;
		public string mapName;
	}

	public class PuzzleGenerator : MonoBehaviour
	{
		public static PuzzleGenerator instance;
		private Vector3 gridInitPoint;
		[SerializeField]
		private Transform gridPoint;
		[SerializeField]
		private string path;

		[SerializeField]
		private Folder dir;

		[SerializeField]
		private TextureMapping[] maps;

		[SerializeField]
		private ColorToPrefab[] colorMaps;

		private void Awake()
		{
			instance = this;
			gridInitPoint = transform.position;
			dir = (Folder) PlayerPrefs.GetInt(K.PuzzleIndex, 0);
			Generate();
		}

		private void Generate()
		{
			// Spawning starts from the remembered origin. Tiles go to world positions equal to
			// their pixel coordinates, and afterwards this object is moved to gridPoint.
			transform.position = gridInitPoint;
			foreach (TextureMapping map in maps)
			{
				// Loads from path/Folder name/mapName, for example path/<enum name>/<mapName>.
				// Maps that are missing are skipped.
				var _map = Resources.Load(path + "/" + dir + "/" + map.mapName) as Texture2D;
				if(_map == null)
					continue;
				map.map = _map;
				GeneratePuzzleGrid(map.map, map.parent);
			}
			transform.position = new Vector3(gridPoint.position.x, gridPoint.position.y, gridPoint.position.z);
			GameManager.instance.OnSpawnPuzzle();
		}

		private void GeneratePuzzleGrid(Texture2D map, Transform parent)
		{
			for (int x = 0; x < map.width; x++)
            {
                for (int y = 0; y < map.height; y++)
                {
                    GenerateTile(map, parent, x, y);
                }
            }
		}

		private void GenerateTile(Texture2D map, Transform parent, int x, int y)
		{
			Color _color = map.GetPixel(x, y);
            // Fully transparent pixels leave the cell empty.
            if (_color.a == 0)
            {
                return;
			}
			
			foreach (ColorToPrefab colorMapping in colorMaps)
            {
                // Colours must match exactly, and every matching entry spawns, so duplicate
                // colours give stacked tiles.
                if (colorMapping.color.Equals(_color))
                {
					Vector2 pos = new Vector2(x, y);
					var tile = Instantiate(colorMapping.prefab, pos, colorMapping.prefab.transform.rotation, parent);

					GameManager.instance.AddItem(tile);
				}
			}
		}

		public void RespawnAll()
		{
			// Delayed by name, so DeleteAll's destroyed tiles are gone before regeneration.
			Invoke("Generate", 0.1f);
		}

		public string SelectPuzzle(int index)
		{
			dir = (Folder) index;
			GameManager.instance.DeleteAll();
			RespawnAll();
			// Returns the selected Folder's name.
			return dir.ToString();
		}

		public void Restart()
		{
			GameMenuManager.instance.Restart();
		}
	}
}
