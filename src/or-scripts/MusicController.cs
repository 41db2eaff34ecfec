/*
 * Picks one of two AudioSource prefabs at even odds, instantiates it, and enables and plays the
 * copy. The copy is never destroyed here.
 */
using UnityEngine;

public class MusicController : MonoBehaviour {
	
	public AudioSource backgroundMusicPrefab;
	public AudioSource backgroundMusicPrefab2;
	private AudioSource bgMusic;
	
	void Start() {
		int rand = Random.Range(0,2);
		if (rand==0) {
			bgMusic = Instantiate(backgroundMusicPrefab) as AudioSource;
		} else {
			bgMusic = Instantiate(backgroundMusicPrefab2) as AudioSource;
		}
		bgMusic.enabled = true;
		bgMusic.Play();
	}
	
	void Update() {}
}
