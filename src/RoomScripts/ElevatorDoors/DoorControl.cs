/*
 * Slides the door container open when the player enters the trigger and slides it back once it has
 * stayed open for stayOpenTime seconds. Start captures the closed and open positions. FixedUpdate
 * advances the open timer, and the trigger callbacks count overlapping colliders and reset that
 * timer. CloseDoor refuses to close while the count is nonzero, and SetIsPaused freezes the timer.
 */
using UnityEngine;

public class DoorControl : MonoBehaviour
{
	public Transform doorContainer;
	public float stayOpenTime = 3;
	public float speed = 0.5f;

	public string soundOpen = string.Empty;
	public string soundClose = string.Empty;

	private bool isOpen = false;
	private float stayOpenTimer;
	private float width;

	private Vector3 originalPos;
	private Vector3 openPos;
	private AI_AudioController ac;

	private int colliderCounter;

	private bool isPaused;

	void Start()
	{
		Collider collider = gameObject.GetComponent<Collider>();
		// Width is the collider's full world-space extent along x. With a rotation of exactly 90
		// degrees about y, the z extent is used instead, so extents.z of 1.5 gives a width of 3.
		width = collider.bounds.extents.x * 2;
		if (transform.rotation.eulerAngles == new Vector3(0, 90, 0))
		{
			width = collider.bounds.extents.z * 2;
		}
		originalPos = transform.position;
		// The door moves one width plus 1% to the object's left, so a width of 3 gives a travel of
		// 3.03 units.
		openPos = transform.position + (-transform.right * (width + width * 0.01f));

		ac = GetComponent<AI_AudioController>();
	}

	void FixedUpdate()
	{
		if (isOpen && !isPaused)
		{
			stayOpenTimer += Time.deltaTime;
			if (stayOpenTimer > stayOpenTime)
			{
				CloseDoor();
			}
		}
	}


	private void OpenDoor()
	{
		if (soundOpen != string.Empty)
		{
			ac.PlayOneShot(soundOpen);
		}
		stayOpenTimer = 0;
		iTween.MoveTo(doorContainer.gameObject, openPos, speed);
		isOpen = true;
	}

	private void CloseDoor()
	{
		// Any collider still inside the trigger keeps the door open by restarting the countdown
		// rather than closing.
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
		iTween.MoveTo(doorContainer.gameObject, originalPos, speed);
		isOpen = false;

	}

	void OnTriggerStay(Collider other)
	{
		if (other.tag == "Player")
		{
			stayOpenTimer = 0;
		}
	}
	void OnTriggerEnter(Collider other)
	{
		// Every collider is counted, not only the player, so that CloseDoor can see that the
		// doorway is occupied. Only the player opens the door.
		colliderCounter++;
		if (other.tag == "Player")
		{
			if (!isOpen)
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

	public void SetIsPaused(bool b)
	{
		isPaused = b;
	}
}
