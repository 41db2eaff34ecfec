using UnityEngine;
using System.Collections;

// On the player: at death the view falls towards where the killing hit came from, the death music plays,
// and the run is over: the bunker scene loads, where the runner is mourned.
public class PlayerDeath : MonoBehaviour {

	public float delayBeforeSceneChange = 3.0f;
	public string sceneOnDeath = "RecruitPunks";

	private Vector3 origin;
	private bool isDead;

	public void SetOrigin(Vector3 v) {
		origin = v;
	}

	void OnDeath() {
		if (!isDead) {
			isDead = true;
			StartCoroutine(OnPlayerDeath());
		}
	}

	IEnumerator OnPlayerDeath() {
		transform.LookAt(new Vector3(origin.x, transform.position.y, origin.z));
		GameObject audioControl = GameObject.Find("AudioControl");
		audioControl.GetComponent<MusicControllerGameplay>().StartDeathEventMusic();
		yield return new WaitForSeconds(delayBeforeSceneChange);
		Time.timeScale = 1;
		Application.LoadLevel(sceneOnDeath);
	}
}
