/*
 * Builds an endless vertical course of hooks, candies and mountain backdrops from pooled objects.
 * Start fills pools under the "Tiles" object and parks them below the view, and fillScene places
 * the first tiles. CheckOutOfBounds then runs once a second. It sends tiles that fall behind the
 * camera back to their pools and tops up the course. setTile and addGround each take the first
 * child of a pool, place it relative to the last hook or mountain, and record it as the new
 * reference. replayLevel returns everything to the pools, swaps in a new level and restarts the
 * loop.
 */
using System;
using System.Collections;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[Serializable]
public class LevelGenerator : MonoBehaviour
{
	/// <summary>
	/// Main camera transform; CheckOutOfBounds measures its cut-off line from this height.
	/// </summary>
	private Transform tk2dCam;

	/// <summary>
	/// Last hook placed; each new hook is positioned above it and then becomes the new reference.
	/// </summary>
	private GameObject tilePos;

	public PlayerController playerController;

	/// <summary>
	/// Root of the object pools; each pool is a named child that holds idle tiles.
	/// </summary>
	private GameObject collectedTiles;

	/// <summary>
	/// Parent of every tile currently in play; its child count drives refilling.
	/// </summary>
	private GameObject gameTiles;

	private float startUpPosY;

	/// <summary>
	/// Highest mountain placed so far; the next one stacks 14.3 units above it.
	/// </summary>
	private GameObject groundObj;

	private float startGroundPosY;

	/// <summary>
	/// Scratch reference shared by setTile, addGround and replayLevel.
	/// </summary>
	private GameObject tmpTile;

	private GameObject candy;

	public bool inGame;

	public Transform scene;

	private string lastTile = "Hook";

	private float outOfBoundsY;

	/// <summary>
	/// Hooks placed since start or replay; it gates the type overrides and candy spawning in
	/// setTile, and replayLevel resets it to zero.
	/// </summary>
	private int nmHook;

	/// <summary>
	/// Candy distance from the last hook, set per hook type in setTile.
	/// </summary>
	private float radius = 1.2f;

	private string quality = "x2";

	public virtual void Awake()
	{
		quality = GetQuality();
		// Integer Random.Range excludes the upper bound, so this picks one of Level1x4 to
		// Level5x4.
		string levelName = "Level" + Random.Range(1, 6) + "x4";
		GameObject level = (GameObject)Object.Instantiate(Resources.Load(levelName, typeof(GameObject)));
		level.transform.parent = scene;
	}

	public virtual void Start()
	{
		collectedTiles = GameObject.Find("Tiles");
		gameTiles = GameObject.Find("GameTiles");
		tk2dCam = Camera.main.transform;
		playerController = GameObject.Find("Player").GetComponent<PlayerController>();
		// Pool sizes are eight hooks, eight big hooks, two mountains, four speed hooks and four
		// candies. Each is placed at the origin, and moving the pool root to y -30 afterwards
		// carries them all out of view.
		for (int i = 0; i < 8; i++)
		{
			GameObject hook = (GameObject)Object.Instantiate(Resources.Load("Hook", typeof(GameObject)));
			hook.name = "Hook (" + i + ")";
			hook.transform.parent = collectedTiles.transform.FindChild("HookTiles").transform;
			hook.transform.position = Vector2.zero;
			GameObject bigHook = (GameObject)Object.Instantiate(Resources.Load("BigHook", typeof(GameObject)));
			bigHook.name = "BGHook (" + i + ")";
			bigHook.transform.parent = collectedTiles.transform.FindChild("BigHookTiles").transform;
			bigHook.transform.position = Vector2.zero;
		}
		for (int i = 0; i < 2; i++)
		{
			GameObject mountain = (GameObject)Object.Instantiate(Resources.Load("GameMountains", typeof(GameObject)));
			mountain.transform.parent = collectedTiles.transform.FindChild("GoraTiles").transform;
			mountain.transform.position = Vector2.zero;
		}
		for (int i = 0; i < 4; i++)
		{
			GameObject speedHook = (GameObject)Object.Instantiate(Resources.Load("HighSpeedHook", typeof(GameObject)));
			speedHook.name = "SPHook (" + i + ")";
			speedHook.transform.parent = collectedTiles.transform.FindChild("SpeedHookTiles").transform;
			speedHook.transform.position = Vector2.zero;
			GameObject candyTile = (GameObject)Object.Instantiate(Resources.Load("Candy", typeof(GameObject)));
			candyTile.transform.parent = collectedTiles.transform.FindChild("CandyTiles").transform;
			candyTile.transform.position = Vector2.zero;
		}
		// tilePos and groundObj must be set before fillScene, which places the first tiles
		// relative to them.
		tilePos = GameObject.Find("StartHook");
		groundObj = GameObject.Find("GameMountains");
		collectedTiles.transform.position = new Vector2(0f, -30f);
		startUpPosY = tilePos.transform.position.y;
		fillScene();
	}

	public virtual string GetQuality()
	{
		int height = Screen.height;
		// For example, a 1080-pixel screen gives x4, 720 gives x2 and 600 gives x1.
		return (height > 1000) ? "x4" : ((height < 720) ? "x1" : "x2");
	}

	public virtual IEnumerator CheckOutOfBounds()
	{
		inGame = true;
		while (inGame)
		{
			// Tiles more than 18 units below the camera count as passed.
			outOfBoundsY = tk2dCam.position.y - 18f;
			// A copy of the children, as reparenting one moves the rest up and the next would be skipped.
			foreach (Transform child in gameTiles.transform.Cast<Transform>().ToArray())
			{
				if (!(child.position.y >= outOfBoundsY))
				{
					int layer = child.gameObject.layer;
					// The layer decides which pool a tile returns to; an object on any other layer
					// is destroyed instead of pooled.
					if (layer == 12)
					{
						child.gameObject.transform.position = collectedTiles.transform.FindChild("HookTiles").transform.position;
						child.gameObject.transform.parent = collectedTiles.transform.FindChild("HookTiles").transform;
					}
					else if (layer == 13)
					{
						child.gameObject.transform.position = collectedTiles.transform.FindChild("GoraTiles").transform.position;
						child.gameObject.transform.parent = collectedTiles.transform.FindChild("GoraTiles").transform;
						// Each recycled mountain is replaced by a new one on top, which keeps the
						// backdrop continuous.
						addGround();
					}
					else if (layer == 15)
					{
						child.gameObject.transform.position = collectedTiles.transform.FindChild("SpeedHookTiles").transform.position;
						child.gameObject.transform.parent = collectedTiles.transform.FindChild("SpeedHookTiles").transform;
					}
					else if (layer == 16)
					{
						child.gameObject.transform.position = collectedTiles.transform.FindChild("CandyTiles").transform.position;
						child.gameObject.transform.parent = collectedTiles.transform.FindChild("CandyTiles").transform;
					}
					else if (layer == 17)
					{
						child.gameObject.transform.position = collectedTiles.transform.FindChild("BigHookTiles").transform.position;
						child.gameObject.transform.parent = collectedTiles.transform.FindChild("BigHookTiles").transform;
					}
					else
					{
						Object.Destroy(child.gameObject);
					}
				}
			}
			// Adds one tile per pass while fewer than ten are in play; setTile can still override
			// the requested type.
			if (gameTiles.transform.childCount < 10)
			{
				setTile("bghook");
			}
			yield return new WaitForSeconds(1f);
		}
	}

	public virtual void fillScene()
	{
		for (int i = 0; i < 4; i++)
		{
			setTile("bghook");
		}
		for (int i = 0; i < 2; i++)
		{
			addGround();
		}
	}

	public virtual void setTile(string type)
	{
		if (nmHook > 20 && Random.Range(1, 2) == 1)
		{
			type = "bghook";
			if (Random.Range(1, 8) == 1)
			{
				type = "speedHook";
			}
		}
		if (nmHook < 20 && Random.Range(1, 8) == 1)
		{
			type = "hook";
		}
		if (type == "hook")
		{
			// GetChild(0) takes the first idle tile, so the pool must not be empty. The radius set
			// here is used for any candy placed around this hook.
			tmpTile = collectedTiles.transform.FindChild("HookTiles").transform.GetChild(0).gameObject;
			radius = 1.2f;
		}
		else if (type == "bghook")
		{
			tmpTile = collectedTiles.transform.FindChild("BigHookTiles").transform.GetChild(0).gameObject;
			radius = 1.6f;
		}
		else if (type == "speedHook")
		{
			tmpTile = collectedTiles.transform.FindChild("SpeedHookTiles").transform.GetChild(0).gameObject;
			radius = 0.9f;
		}
		tmpTile.transform.parent = gameTiles.transform;
		// New hooks land anywhere from x -3 to 3, and 4.2 to 5 units above the last one.
		tmpTile.transform.position = new Vector3(Random.Range(-3f, 3f), tilePos.transform.position.y + 3f + Random.Range(1.2f, 2f), 0f);
		// A squared distance over 44 (about 6.6 units) pulls the hook diagonally toward the centre
		// and down. For example, from (3, 0) a hook at (-3, 5) gives 61, so it moves to (-2.3,
		// 4.3), which gives 46.58.
		if ((tilePos.transform.position - tmpTile.transform.position).sqrMagnitude > 44f)
		{
			if (tmpTile.transform.position.x > 0f)
			{
				Vector3 position = tmpTile.transform.position;
				position.y -= 0.9f;
				position.x -= 0.9f;
				tmpTile.transform.position = position;
			}
			else
			{
				Vector3 position = tmpTile.transform.position;
				position.x += 0.7f;
				position.y -= 0.7f;
				tmpTile.transform.position = position;
			}
		}
		// One draw in three adds a candy on a circle around the hook, but never around the first
		// hook after a start or replay.
		if (Random.Range(1, 4) == 1 && nmHook > 0)
		{
			candy = collectedTiles.transform.FindChild("CandyTiles").transform.GetChild(0).gameObject;
			candy.transform.parent = gameTiles.transform;
			candy.transform.position = RandomCircle(tmpTile.transform.position, radius);
		}
		// Recording the hook here makes the next call build on it.
		tilePos = tmpTile;
		lastTile = type;
		nmHook++;
	}

	public virtual void addGround()
	{
		tmpTile = collectedTiles.transform.FindChild("GoraTiles").transform.GetChild(0).gameObject;
		tmpTile.transform.parent = gameTiles.transform;
		// Example: a mountain at y 0 gets its successor at 14.3, then 28.6.
		tmpTile.transform.position = new Vector3(0f, groundObj.transform.position.y + 14.3f, 0f);
		groundObj = tmpTile;
	}

	public virtual Vector3 RandomCircle(Vector3 center, float radius)
	{
		// Angle in degrees from straight up, turning clockwise because x uses sine and y uses
		// cosine. For example, 90 degrees with radius 1.6 gives center.x + 1.6 at the same height.
		float value = Random.value * 360f;
		return new Vector3
		{
			x = center.x + radius * Mathf.Sin(value * Mathf.Deg2Rad),
			y = center.y + radius * Mathf.Cos(value * Mathf.Deg2Rad),
			z = center.z
		};
	}

	public virtual void CandyTiles(GameObject candyObj)
	{
		// Returns the given object to the candy pool, the same way CheckOutOfBounds handles layer
		// 16.
		candyObj.transform.position = collectedTiles.transform.FindChild("CandyTiles").transform.position;
		candyObj.transform.parent = collectedTiles.transform.FindChild("CandyTiles").transform;
	}

	public virtual void replayLevel()
	{
		// The camera goes back to the origin so the rebuilt course starts in view.
		tk2dCam.position = new Vector3(0f, 0f, -12f);
		int count = 0;
		Transform[] tiles = new Transform[gameTiles.transform.childCount];
		foreach (Transform child in gameTiles.transform)
		{
			tiles[count] = child;
			count++;
		}
		// Unlike CheckOutOfBounds, tiles on other layers are left where they are rather than
		// destroyed, and returned mountains add no new ones.
		for (int i = 0; i < tiles.Length; i++)
		{
			int layer = tiles[i].gameObject.layer;
			if (layer == 12)
			{
				tiles[i].gameObject.transform.position = collectedTiles.transform.FindChild("HookTiles").transform.position;
				tiles[i].gameObject.transform.parent = collectedTiles.transform.FindChild("HookTiles").transform;
			}
			else if (layer == 13)
			{
				tiles[i].gameObject.transform.position = collectedTiles.transform.FindChild("GoraTiles").transform.position;
				tiles[i].gameObject.transform.parent = collectedTiles.transform.FindChild("GoraTiles").transform;
			}
			else if (layer == 15)
			{
				tiles[i].gameObject.transform.position = collectedTiles.transform.FindChild("SpeedHookTiles").transform.position;
				tiles[i].gameObject.transform.parent = collectedTiles.transform.FindChild("SpeedHookTiles").transform;
			}
			else if (layer == 16)
			{
				tiles[i].gameObject.transform.position = collectedTiles.transform.FindChild("CandyTiles").transform.position;
				tiles[i].gameObject.transform.parent = collectedTiles.transform.FindChild("CandyTiles").transform;
			}
			else if (layer == 17)
			{
				tiles[i].gameObject.transform.position = collectedTiles.transform.FindChild("BigHookTiles").transform.position;
				tiles[i].gameObject.transform.parent = collectedTiles.transform.FindChild("BigHookTiles").transform;
			}
		}
		// DestroyImmediate removes the old level at once, so it is gone before the Find calls
		// below run.
		Object.DestroyImmediate(scene.GetChild(0).gameObject);
		string levelName = "Level" + Random.Range(1, 6) + "x4";
		GameObject level = (GameObject)Object.Instantiate(Resources.Load(levelName, typeof(GameObject)));
		level.transform.parent = scene;
		Resources.UnloadUnusedAssets();
		// The start hook's x is random in -3 to 3 at a fixed height of -3.1; the player is placed
		// 1.3 units under it.
		Vector2 startHookPosition = new Vector2(Random.Range(-3f, 3f), -3.1f);
		tmpTile = GameObject.Find("StartHook");
		tmpTile.transform.parent = gameTiles.transform;
		tmpTile.transform.position = startHookPosition;
		tilePos = tmpTile;
		tmpTile = GameObject.Find("GameMountains");
		tmpTile.transform.parent = gameTiles.transform;
		tmpTile.transform.position = Vector2.zero;
		groundObj = tmpTile;
		playerController.transform.position = new Vector2(startHookPosition.x, startHookPosition.y - 1.3f);
		// Resetting the count restores the low-count rules in setTile before fillScene places the
		// first tiles.
		nmHook = 0;
		fillScene();
		// CheckOutOfBounds sets inGame back to true as it starts.
		StartCoroutine(CheckOutOfBounds());
	}
}
