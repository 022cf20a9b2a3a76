/*
 * Keeps a grid of world tiles and wraps it as the world scrolls. Awake sizes the tile array and
 * gathers fixed objects. Start fills the array from child objects that aren't tagged as borders,
 * then randomizes and hides each tile. CycleWorld moves the four borders by one tile and measures
 * the tiles' x/z extent. It passes that extent to each tile's Cycle and then realigns the fixed
 * objects. The class also picks AI plane spawn points on tile positions, raised to the player's
 * birthplace height.
 */
using UnityEngine;

public class WorldTileManager : MonoBehaviour
{
	public GameManager gameManager;

	[Header("World config")]
	public float tileSize;
	public int columns;
	public int rows;

	[Header("Border references")]
	public GameObject[] borders;

	private WorldTile[] tiles;
	private int tilesCount;

	private WorldFixedObject[] fixedObjects;
	private int fixedObjectsCount;

	/// <summary>
	/// All loops share this counter, so a method that loops must never be called from inside
	/// another loop here.
	/// </summary>
	private int i;
	private int children;

	private float minZ;
	private float maxZ;
	private float minX;
	private float maxX;
	private float closestDistance;
	private Vector3 vec;

	private void Awake() 
	{
		// Start fills one slot per non-border child, so there must be no more such children than
		// columns*rows.
		tiles = new WorldTile[columns * rows];
		tilesCount = 0;

		// Passing true also collects components on inactive children.
		fixedObjects = GetComponentsInChildren<WorldFixedObject>(true);
		fixedObjectsCount = fixedObjects.Length;
	}

	private void Start() 
	{
		children = transform.childCount;

		for (i = 0; i < children; i++) 
		{
			if (transform.GetChild(i).CompareTag("WorldBorder"))
			{
				continue;
			}

			tiles[tilesCount] = transform.GetChild(i).gameObject.GetComponent<WorldTile>();
			tiles[tilesCount].RotateRandomlyIfAllowed();
			tiles[tilesCount].RecallConditionalObjectEnableDisable();
			tiles[tilesCount].Hide();
			tilesCount++;
		}

		AlignFixedWorldObjects();
	}

	public void CycleWorld(DataTypes.Direction direction) 
	{
		ShiftBorders(direction);
		// The extent is measured after the borders move but before any tile cycles, so Cycle
		// receives the tiles' pre-shift positions.
		CalculateTileBorderCoordinates();

		for (i = 0; i < tilesCount; i++) 
		{
			tiles[i].Cycle(direction, minX, minZ, maxX, maxZ, rows, columns, tileSize);
		}

		AlignFixedWorldObjects();
	}

	private void AlignFixedWorldObjects() 
	{
		for (i = 0; i < fixedObjectsCount; i++)
		{
			fixedObjects[i].RotateToOriginalDirection();
		}
	}

	private void ShiftBorders(DataTypes.Direction direction) 
	{
		Vector3 shiftVector = Vector3.zero;

		switch (direction) 
		{
			case DataTypes.Direction.Top:
				shiftVector.z = tileSize; 
				break;

			case DataTypes.Direction.Bottom:
				shiftVector.z = -tileSize; 
				break;

			case DataTypes.Direction.Left:
				shiftVector.x = -tileSize; 
				break;

			case DataTypes.Direction.Right:
				shiftVector.x = tileSize; 
				break;
		}

		// Only the first four border entries move, and the array must hold at least four.
		for (i = 0; i < 4; i++) 
		{
			borders[i].transform.position += shiftVector;
		}
	}

	private void CalculateTileBorderCoordinates()
	{
		// Seeding from tile 0 requires at least one tile.
		minZ = tiles[0].GetZ();
		maxZ = tiles[0].GetZ();
		minX = tiles[0].GetX();
		maxX = tiles[0].GetX();

		for (i = 0; i < tilesCount; i++) 
		{
			minZ = Mathf.Min(minZ, tiles[i].GetZ());
			maxZ = Mathf.Max(maxZ, tiles[i].GetZ());

			minX = Mathf.Min(minX, tiles[i].GetX());
			maxX = Mathf.Max(maxX, tiles[i].GetX());
		}
	}

	public Vector3 GetRandomAIPlaneBirthPlace()
	{
		// The integer Random.Range excludes its maximum, so the index runs from 0 to tilesCount-1.
		vec = tiles[Random.Range(0, tilesCount)].transform.position;
		return TilePositionToFlightLevel(vec);
	}

	public Vector3 GetClosestAIPlaneBirthPlace(Vector3 position)
	{
		closestDistance = Mathf.Infinity;

		for (i = 0; i < tilesCount; i++)
		{
			// The strict comparison keeps the first of several equally close tiles. With no tiles,
			// vec keeps its last value.
			if (Vector3.Distance(position, tiles[i].transform.position) < closestDistance)
			{
				closestDistance = Vector3.Distance(position, tiles[i].transform.position);
				vec = tiles[i].transform.position;
			}
		}

		return TilePositionToFlightLevel(vec);
	}

	private Vector3 TilePositionToFlightLevel(Vector3 vec)
	{
		// Only y changes. A tile at (10, 0, 20) with a birthplace at height 5 gives (10, 5, 20).
		// This parameter hides the field vec.
		vec.y = gameManager.playerPlane.modelBirthplace.position.y;
		return vec;
	}

	public void RecallConditionalObjectsOnAllTiles()
	{
		for (i = 0; i < tilesCount; i++)
		{
			tiles[i].RecallConditionalObjectEnableDisable();
		}
	}

	public void RotateAllTiles()
	{
		for (i = 0; i < tilesCount; i++) 
		{
			tiles[i].RotateRandomlyIfAllowed();
		}

		AlignFixedWorldObjects();
	}

	public void ShowAllTiles()
	{
		for (i = 0; i < tilesCount; i++) 
		{
			tiles[i].Show();
		}
	}
}
