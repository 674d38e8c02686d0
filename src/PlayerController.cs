/*
 * Controls a player that swings from hooks on a DistanceJoint2D. Start caches scene references and
 * aims the start hook's child. While attached, Update turns a mouse release into destroyJoint.
 * That sets inTheAir and a 0.3 second cooldown. After the cooldown, FixedUpdate scans a circle for
 * hook colliders and runs addJoint. objectIsFound and palkaController carry the current hook
 * between these methods, and OnTriggerEnter2D ends a run that addJointStart later restarts.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class PlayerController : MonoBehaviour
{
	/// <summary>
	/// firstClick starts true so a release before any press keeps the joint, and previousHookName
	/// starts as "StartHook" so the start hook never scores.
	/// </summary>
	public PlayerController()
	{
		firstClick = true;
		speed = 10f;
		previousHookName = "StartHook";
	}

	public virtual void Awake()
	{
		QualitySettings.vSyncCount = 1;
	}

	public virtual void Start()
	{
		// Both keys are seeded only when "Score" is missing.
		if (!PlayerPrefs.HasKey("Score"))
		{
			PlayerPrefs.SetInt("Score", 0);
			PlayerPrefs.SetInt("Candy", 0);
		}
		kruk = transform.GetChild(0).transform;
		animator = GetComponent<Animator>();
		rigidBody = GetComponent<Rigidbody2D>();
		startHookObject = GameObject.Find("StartHook").GetComponent<Rigidbody2D>();
		// Seeding objectIsFound with the start hook gives FixedUpdate's rotation a target before
		// any hook is found.
		objectIsFound = startHookObject.GetComponent<Collider2D>();
		palkaController = startHookObject.transform.GetChild(0).gameObject;
		guiManager = GameObject.Find("UI Root").GetComponent<GUIManager>();
		cameraMain = Camera.main.GetComponent<Cam>();
		setSound = GameObject.Find("Sounds").GetComponent<SoundsManager>();
		StartCoroutine(StartHook());
	}

	public virtual void Update()
	{
		if (!inGame)
		{
			return;
		}
		if (!inTheAir)
		{
			if (Input.GetMouseButtonDown(0))
			{
				clickLeft = true;
				// Each press nudges the player by 0.5 along x.
				rigidBody.velocity = rigidBody.velocity + new Vector2(0.5f, 0f);
				animator.SetBool("isTouch", true);
				if (firstClick)
				{
					firstClick = false;
				}
			}
			else if (Input.GetMouseButtonUp(0))
			{
				clickLeft = false;
				animator.SetBool("isTouch", false);
				if (firstClick)
				{
					return;
				}
				destroyJoint();
			}
			if (Input.GetMouseButton(0))
			{
				animator.SetBool("isTouch", true);
			}
		}
		// While cooldown is set, FixedUpdate skips the hook search, so the overlap check can't
		// catch a hook again at once.
		if (cooldown)
		{
			cooldownTime += Time.deltaTime;
			if (cooldownTime > 0.3f)
			{
				cooldown = false;
				cooldownTime = 0;
			}
		}
		if (Time.frameCount % 30 == 0)
		{
			GC.Collect();
		}
	}

	public virtual void FixedUpdate()
	{
		// When airborne after the cooldown, it attaches or returns. During the cooldown it
		// returns. Only when attached does it go on to steer.
		if (inTheAir && !cooldown)
		{
			objectIsFound = Physics2D.OverlapCircle(transform.position, 0.37f, whatIsObject);
			if (objectIsFound)
			{
				palkaController = objectIsFound.transform.GetChild(0).gameObject;
				// addJoint clears inTheAir before its first yield, so the next step does not
				// attach again.
				StartCoroutine(addJoint());
			}
			else
			{
				return;
			}
		}
		else
		{
			if (inTheAir)
			{
				return;
			}
		}
		if (!replayMenu)
		{
			// This aims the rotation at the hook using only its z part, eased by 24 ×
			// fixedDeltaTime per step (0.48 at a 0.02 s step).
			Quaternion quaternion = Quaternion.LookRotation(transform.position - objectIsFound.transform.position, Vector3.forward);
			quaternion.x = 0;
			quaternion.y = 0;
			transform.rotation = Quaternion.Slerp(transform.rotation, quaternion, Time.fixedDeltaTime * 24);
		}
		if (!inGame)
		{
			return;
		}
		currentPositionY = transform.position.y;
		if (clickLeft)
		{
			// While the button is held, speed grows along the current direction by fixedDeltaTime
			// × speed (0.02 × 10 = 0.2). While rising, y also loses 0.02 × 8 = 0.16.
			Vector2 normalized = rigidBody.velocity.normalized;
			rigidBody.velocity = rigidBody.velocity + normalized * Time.fixedDeltaTime * speed;
			if (currentPositionY > previousPositionY)
			{
				Vector2 velocity = rigidBody.velocity;
				velocity.y = rigidBody.velocity.y - Time.fixedDeltaTime * 8f;
				rigidBody.velocity = velocity;
			}
		}
		previousPositionY = currentPositionY;
	}

	public virtual IEnumerator addJoint()
	{
		StartCoroutine(StartHook());
		DistanceJoint2D distanceJoint = gameObject.AddComponent<DistanceJoint2D>();
		distanceJoint.connectedBody = objectIsFound.GetComponent<Rigidbody2D>();
		// The tag sets rope length and speed: "BGHook" gives 1.6 and 10, "Hook" gives 1.3 and
		// 10.5, and any other gives 1 and 12 with speedHook set.
		if (objectIsFound.tag == "BGHook")
		{
			distanceJoint.distance = 1.6f;
			speed = 10f;
			speedHook = false;
		}
		else if (objectIsFound.tag == "Hook")
		{
			distanceJoint.distance = 1.3f;
			speed = 10.5f;
			speedHook = false;
		}
		else
		{
			distanceJoint.distance = 1f;
			speed = 12f;
			speedHook = true;
		}
		cameraMain.hookPosition = objectIsFound.transform.position;
		setSound.PlaySound(connectSound, transform.position);
		inTheAir = false;
		// Started after inTheAir is cleared, so its loop keeps aiming palkaController until the
		// next release.
		StartCoroutine(StartHook());
		animator.Play("Connected");
		// A button already held at attach time counts as a held press right away.
		if (Input.GetMouseButton(0))
		{
			clickLeft = true;
		}
		yield return typeof(WaitForEndOfFrame);
		// A point is given only when the hook differs from the last one scored, so grabbing the
		// same hook again gives nothing.
		if (objectIsFound.gameObject.name != previousHookName)
		{
			guiManager.newScore();
			previousHookName = objectIsFound.gameObject.name;
		}
	}

	public virtual void destroyJoint()
	{
		DestroyImmediate(GetComponent<DistanceJoint2D>());
		setSound.PlaySound(disconnectedSound, transform.position);
		// Setting inTheAir ends StartHook's loop, and cooldown delays the next hook search.
		cooldown = true;
		inTheAir = true;
	}

	public virtual void OnTriggerEnter2D(Collider2D collider)
	{
		// replayMenu lets a run end only once. The joint exists only when attached, and
		// objectIsFound falls back to the start hook for addJointStart's camera position.
		if (!replayMenu && (collider.gameObject.tag == "Respawn" || collider.gameObject.tag == "Death"))
		{
			if (!inTheAir)
			{
				Destroy(GetComponent<DistanceJoint2D>());
			}
			replayMenu = true;
			inGame = false;
			inTheAir = false;
			guiManager.showReplayMenu();
			objectIsFound = startHookObject.GetComponent<Collider2D>();
			cameraMain.setDeactiveCam = true;
		}
		if (collider.gameObject.tag == "Death")
		{
			setSound.PlaySound(punchSound, transform.position);
		}
		if (collider.gameObject.tag == "Candy")
		{
			guiManager.newCandyScore();
			setSound.PlaySound(candySound, transform.position);
			levelGenerator.CandyTiles(collider.gameObject);
		}
	}

	/// <summary>
	/// Reattaches to the start hook at length 1.3 with speed 10, then sends the player right at 1
	/// unit per second and re-arms firstClick.
	/// </summary>
	public virtual void addJointStart()
	{
		palkaController = startHookObject.transform.GetChild(0).gameObject;
		previousHookName = "StartHook";
		DistanceJoint2D distanceJoint = gameObject.AddComponent<DistanceJoint2D>();
		distanceJoint.connectedBody = startHookObject;
		distanceJoint.distance = 1.3f;
		speed = 10f;
		cameraMain.hookPosition = objectIsFound.transform.position;
		StartCoroutine(StartHook());
		rigidBody.velocity = new Vector2(1f, 0f);
		replayMenu = false;
		firstClick = true;
	}

	public virtual IEnumerator StartHook()
	{
		// Each fixed step turns palkaController to face along the line from kruk to it, using z
		// only, and hides it once airborne.
		palkaController.SetActive(true);
		while (!inTheAir)
		{
			Quaternion newRotation = Quaternion.LookRotation(palkaController.transform.position - kruk.position, Vector3.forward);
			newRotation.x = 0;
			newRotation.y = 0;
			palkaController.transform.localRotation = newRotation;
			yield return typeof(WaitForFixedUpdate);
		}
		palkaController.SetActive(false);
	}

	public virtual void Main()
	{
	}

	private bool clickLeft;

	public bool firstClick;

	public bool inGame;

	private bool inTheAir;

	private bool cooldown;

	private bool speedHook;

	private float cooldownTime;

	private float previousPositionY;

	private float currentPositionY;

	private float speed;

	private Collider2D objectIsFound;

	/// <summary>
	/// Only colliders on these layers can be grabbed as hooks.
	/// </summary>
	public LayerMask whatIsObject;

	private Rigidbody2D rigidBody;

	private Cam cameraMain;

	private float hookFindedTransform;

	private SoundsManager setSound;

	public AudioClip connectSound;

	public AudioClip disconnectedSound;

	public AudioClip punchSound;

	public AudioClip candySound;

	private GameObject palkaController;

	private GUIManager guiManager;

	private Rigidbody2D startHookObject;

	private string previousHookName;

	private Animator animator;

	private bool replayMenu;

	private Transform kruk;

	public LevelGenerator levelGenerator;
}
