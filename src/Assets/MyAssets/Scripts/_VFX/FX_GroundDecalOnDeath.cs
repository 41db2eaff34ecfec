using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FX_GroundDecalOnDeath : MonoBehaviour 
{
	//Decal placed under the script's owner on death
	public Transform decal;

	//Adjust decal so that it's not skewing upwards
	public float decalOffset = .01f;

	public float startDelay = 0.1f;

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// After startDelay, casts straight down with no length limit and places a decal only if the
	/// first hit is tagged World.
	/// </summary>
	IEnumerator OnDeath()
	{
		yield return new WaitForSeconds (startDelay);

		//Make sure to rotate so that the decal is facing upwards and adjust pos 
		RaycastHit hit;
		if(Physics.Raycast(transform.position, Vector3.down, out hit))
		{
			if(hit.transform.tag == "World")
			{
				// The decal's forward points into the surface.
				Quaternion rot = Quaternion.LookRotation(-hit.normal);
				Vector3 offset = hit.normal * decalOffset;
				Instantiate(decal, hit.point + offset, rot);
			}
		}
	}
		
}
