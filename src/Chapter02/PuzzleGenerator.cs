/*
 * Builds puzzles from pixel-map textures in Awake, turning each matching pixel colour into a
 * prefab instance at that pixel's coordinates. Generate sizes a grid of puzzle holders from the
 * first map and fills each holder from every loadable path/map pair. It places tiles while the
 * generator sits at gridInitPoint, then moves the whole result to gridPoint. Element holders start
 * active; switcher holders start inactive.
 */
using UnityEngine;
namespace Chapter02
{
	[System.Serializable]
	public class ColorToPrefab
	{
		public Color color;
		public GameObject prefab;
	}

	[System.Serializable]
	public class TextureMapping
	{
		public string parentName;
		[HideInInspector]
		public Texture2D map;
		public string mapName;
	}

	public class PuzzleGenerator : MonoBehaviour {

		public static PuzzleGenerator instance;

		private Vector3 gridInitPoint;

		[SerializeField]
		private int xPixels;
		[SerializeField]
		private int yPixels;

		[SerializeField]
		private GameObject elementsPrefab;
		[SerializeField]
		private GameObject switcherPrefab;
		[SerializeField]
		private Transform gridPoint;
		[SerializeField]
		private string[] elementsPath;
		[SerializeField]
		private string[] switcherPath;
		[SerializeField]
		private TextureMapping[] maps;

		[SerializeField]
		private ColorToPrefab[] colorMaps;


		private void Awake()
		{
			instance = this;

			Generate(elementsPrefab, elementsPath, true);
			Generate(switcherPrefab, switcherPath, false);
		}

		private void Generate(GameObject puzzleHolder, string[] paths, bool enableParent)
		{
			if (maps.Length <= 0)
				return;
			int k = 0;
			transform.position = gridInitPoint;
			maps[0].map = Resources.Load(paths[0] + "/" + maps[0].mapName) as Texture2D;
			// The first map fixes the cell count. A 64×32 texture with xPixels = yPixels = 16
			// gives 2 rows of 4, and because rows run from the top (i = 1) down, holder _0 is the
			// top-left cell.
			for (int i = maps[0].map.height / yPixels - 1; i >= 0; i--)
			{
					for (int j = 0; j < maps[0].map.width / xPixels; j++)
				{
					Transform puzzleParent = Instantiate(puzzleHolder).transform;
					puzzleParent.name = puzzleHolder.name + "_" + (k++);
					puzzleParent.gameObject.SetActive(enableParent);
					puzzleParent.parent = transform;
					foreach(string path in paths)
					{
						foreach(TextureMapping map in maps)
						{
							Texture2D temp = Resources.Load(path + "/" + map.mapName) as Texture2D;
							if (temp == null)
								continue;
							map.map = temp;
							// A parentName of "Puzzle" puts tiles under the generator itself, an
							// empty name puts them under the holder, and any other name puts them
							// under that holder's child.
							GeneratePuzzleGrid(j * xPixels, i * yPixels, map.map, map.parentName == "Puzzle" ? transform : map.parentName == string.Empty ? puzzleParent : puzzleParent.Find(map.parentName));
						}

					}
				}
			}
			transform.position = gridPoint.position;
		}

		private void GeneratePuzzleGrid(int startX, int startY, Texture2D map, Transform parent)
		{

			for (int x = startX; x < startX + xPixels; x++)
			{
				for (int y = startY; y < startY + yPixels; y++)
				{
					GenerateTile(map, parent, x, y);
				}
			}
		}

		private void GenerateTile(Texture2D map, Transform parent, int x, int y)
		{
			Color pixelColor = map.GetPixel(x, y);
			// Transparent pixels are skipped. Colours must match exactly, and every matching
			// colorMaps entry spawns its own prefab.
			if (pixelColor.a == 0)
				return;
			foreach(ColorToPrefab colorPrefab in colorMaps)
			{
				if (colorPrefab.color.Equals(pixelColor))
				{
					Vector2 position = new Vector2(x, y);
					Instantiate(colorPrefab.prefab,position,colorPrefab.prefab.transform.rotation,parent);
				}
			}
		}
	}
}
