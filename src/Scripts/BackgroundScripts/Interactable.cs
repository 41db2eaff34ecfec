/*
 * Lets the player trigger an interaction. FixedUpdate marks the object in range when the player is
 * within detectionRadius and has line of sight, notifying the GUI on entry. Update calls
 * OnInteract every frame that PickupWeapon is held while in range.
 */
using UnityEngine;

public class Interactable : MonoBehaviour 
{
	public float detectionRadius = 2;

	private bool isWithinRange = false;
	private Transform playerTransform;
    private GUIController guiCon;

	void Start () 
	{
		GameObject player = GameObject.FindGameObjectWithTag("Player");
		playerTransform = player.transform;

	    GameObject guiControl = GameObject.Find("GUIControl");
	    guiCon = guiControl.GetComponent<GUIController>();
	}

	void Update()
	{
		if (isWithinRange && Input.GetButton("PickupWeapon"))
		{
			OnInteract();
		}
	}
	
	void FixedUpdate () 
	{
		if (Vector3.Distance(playerTransform.position, transform.position) < detectionRadius  && CanSeeTarget(playerTransform))
		{
			if (!isWithinRange)
			{
                guiCon.OnEnterInteractionRange();
			}
			isWithinRange = true;
		}
		else
		{
			isWithinRange = false;
		}
	}

	private bool CanSeeTarget(Transform t)
	{
		bool returnValue = true;
		
		RaycastHit hit;
		
		// A clear line, or a first hit tagged Player, counts as visible.
		if (Physics.Linecast(transform.position, t.position, out hit) && hit.transform.tag != "Player")
		{
			// Raycast hit something other than the player so the player isn't visible to AI
			returnValue = false;
		}
		return returnValue;
	}

	private void OnInteract()
	{	
		// for each type of interactable.. do something..
		if (transform.GetComponent<Health>())
		{
			Health h = transform.GetComponent<Health>();
			// A Health component is hit for 1000. The input check uses GetButton, so this repeats
			// every frame the button is held.
			h.Hit(1000);
		}

	}
}
