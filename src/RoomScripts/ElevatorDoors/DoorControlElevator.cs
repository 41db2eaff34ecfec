/*
 * Drives a two-leaf elevator door whose halves slide apart in opposite directions. After
 * Initialize is called, FixedUpdate counts down waitBeforeFirstOpen and opens the door once,
 * provided it is neither paused nor locked. From then on it behaves like a timed door that the
 * player's trigger entry reopens and that stays open while colliders overlap. An exit door is
 * locked by LockExit. AddToEnemiesInLastRoom and OnLastRoomEnemyDeath keep a count of enemies in
 * the last room. When that count reaches zero or below, the door unlocks, swaps its sprites, plays
 * a sound on the player and notifies the GUI.
 */
using UnityEngine;

public class DoorControlElevator : MonoBehaviour
{
	public Transform rightSide;
	public Transform leftSide;
	public Transform top;
	public bool isExit;

	public PackedSprite spriteFront;
	public PackedSprite spriteBack;

	public float stayOpenTime = 3;
	public float speed = 0.5f;

	public string soundOpen = string.Empty;
	public string soundClose = string.Empty;
	public string soundUnlocked = string.Empty;
	public string soundFirstOpen = string.Empty;

	private bool hasPlayedFirstOpen = false;

	private bool isLocked = false;
	private bool isOpen = false;
	private float stayOpenTimer;
	private float width;

	private Vector3 originalPosLeft;
	private Vector3 originalPosRight;
	private Vector3 openPosLeft;
	private Vector3 openPosRight;

	private int colliderCounter;

	private bool isPaused;

	private int numEnemiesInLastRoom;

	private AI_AudioController ac;

	private GUIController guiControl;

	private bool isInitialized;

	private bool hasFirstOpened;
	private float waitBeforeFirstOpen = 3; // start this timer when the game starts

	void Start()
	{
		// The width comes from the right leaf only. Both leaves are assumed to be the same size,
		// since each one moves by this amount.
		width = rightSide.collider.bounds.extents.x * 2;

		if (transform.rotation.eulerAngles == new Vector3(0, 90, 0))
		{
			width = rightSide.collider.bounds.extents.z * 2;
		}

		originalPosLeft = leftSide.transform.position;
		originalPosRight = rightSide.transform.position;

		// The leaves move apart along the object's right axis, each by width plus 1%: left goes
		// negative, right goes positive.
		openPosLeft = leftSide.transform.position + (-transform.right * (width + width * 0.01f));
		openPosRight = rightSide.transform.position + (transform.right * (width + width * 0.01f));

		ac = GetComponent<AI_AudioController>();

	    GameObject guiObj = GameObject.Find("GUIControl");
	    guiControl = guiObj.GetComponent<GUIController>();
	}
	/// <summary>
	/// Nothing in FixedUpdate runs until this is called, including the delayed first opening.
	/// </summary>
	public void Initialize()
	{
		isInitialized = true;
	}

	void FixedUpdate()
	{
		if (isInitialized)
		{
			if (!isOpen && !hasFirstOpened && !isPaused && !isLocked) // wait at the start before opening the elevator door (don't want to see into the level)
			{
				// This counts down from 3 seconds, but only while the door is closed, unpaused,
				// unlocked and not yet opened. A locked exit therefore never opens by itself.
				waitBeforeFirstOpen -= Time.deltaTime;
				if (waitBeforeFirstOpen <= 0)
				{
					OpenDoor();
				}
			}

			if (isOpen && !isPaused)
			{
				stayOpenTimer += Time.deltaTime;
				if (stayOpenTimer > stayOpenTime)
				{
					CloseDoor();
				}
			}			
		}
	}

	private void OpenDoor()
	{
		if (soundOpen != string.Empty)
		{
			ac.PlayOneShot(soundOpen);
		}

		// The first-open sound is played at most once for the lifetime of this component, in
		// addition to the regular open sound.
		if(soundFirstOpen != string.Empty && !hasPlayedFirstOpen)
		{
			hasPlayedFirstOpen = true;
			ac.PlayOneShot(soundFirstOpen);
		}
		stayOpenTimer = 0;

		iTween.MoveTo(rightSide.gameObject, openPosRight, speed);
		iTween.MoveTo(leftSide.gameObject, openPosLeft, speed);
		isOpen = true;

		// Once set, this stops the automatic first-open countdown for good, even if the door was
		// opened by the player.
		hasFirstOpened = true;
	}

	private void CloseDoor()
	{
		if (colliderCounter != 0)
		{
			// keep the door open
			stayOpenTimer = 0;
			return;
		}
		if (soundClose != string.Empty)
		{
			ac.PlayOneShot(soundClose);
		}
		iTween.MoveTo(leftSide.gameObject, originalPosLeft, speed);
		iTween.MoveTo(rightSide.gameObject, originalPosRight, speed);
		isOpen = false;
	}

	public void OnLastRoomEnemyDeath()
	{
		// The count can drop below zero if deaths outnumber the enemies added. The check uses <= 0
		// so that unlocking still happens in that case.
		numEnemiesInLastRoom--;
		if (numEnemiesInLastRoom <= 0)
		{
			UnlockExit();
		}
	}

	private void UnlockExit()
	{
		spriteFront.PlayAnim("unlocked");
		spriteBack.PlayAnim("unlocked");
		isLocked = false;

		GameObject player = GameObject.FindGameObjectWithTag("Player");
		PlayerAudioController pac = player.GetComponent<PlayerAudioController>();
		if (pac != null)
		{
			pac.PlayOneShot(soundUnlocked);
		}
		else
		{
			Debug.LogWarning("Player has no audio controller component");
		}

		guiControl.UnlockExit();
	}

	public void LockExit()
	{
		// Locking also marks this door as an exit.
		isExit = true;
		spriteFront.PlayAnim("locked");
		spriteBack.PlayAnim("locked");
		isLocked = true;
	}

	void OnTriggerEnter(Collider other)
	{
		colliderCounter++;
		if (other.tag == "Player")
		{
			// A locked door only tells the GUI and stays shut. The remaining branches open a
			// closed door or restart the timer of an open one.
			if (isLocked)
			{
				guiControl.ElevatorLocked();
			}
			else if (!isOpen && !isLocked)
			{
				OpenDoor();
			}
			else if (isOpen)
			{
				stayOpenTimer = 0;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		colliderCounter--;
		if (colliderCounter == 0)
		{
			stayOpenTimer = 0;
		}
	}

	public void AddToEnemiesInLastRoom(int i)
	{
		// The count is additive, so it can be called once per enemy or with a batch size.
		numEnemiesInLastRoom += i;
	}

	public void SetIsPaused(bool b)
	{
		isPaused = b;
	}
}
