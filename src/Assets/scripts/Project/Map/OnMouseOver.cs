/*
 * Casts a ray from the mouse into the scene every frame and tracks the last object it hit that has
 * ReceiveMouseOver. It sends SetMouseOver(true) when the pointer enters such an object and
 * SetMouseOver(false) when it leaves, so at most one object is marked as hovered at a time.
 */
using UnityEngine;

public class OnMouseOver : MonoBehaviour {

	private Transform lastHit;

	void Start(){

	}

	void Update () {

		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit)){

			if (hit.transform.GetComponent<ReceiveMouseOver>()){

				if (lastHit == null || lastHit != hit.transform){

					ReceiveMouseOver rmo = hit.transform.GetComponent<ReceiveMouseOver>();
					rmo.SetMouseOver(true);

					if (lastHit != hit.transform && lastHit != null){
						rmo = lastHit.GetComponent<ReceiveMouseOver>();
						rmo.SetMouseOver(false);
					}

					lastHit = hit.transform;

				}
			}
		}

		// When the ray misses, hit stays default and its transform is null. That, or hitting any
		// other object, including one without ReceiveMouseOver, ends the previous hover.
		if (lastHit != null && (hit.transform == null || hit.transform != lastHit)){

			ReceiveMouseOver rmo = lastHit.GetComponent<ReceiveMouseOver>();
			rmo.SetMouseOver(false);

			lastHit = null;

		}
	}
}
