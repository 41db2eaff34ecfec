using UnityEngine;
using UnityEngine.UI;

// On "LoadingPanel": while the floor builds, shows one of the loading scenes (a picture and a line of text).
public class LoadingPanelController : MonoBehaviour {

	public LoadingScene[] loadingScenes;
	public Image loadingImage;
	public Text loadingText;

	public void ActivateLoadingPanel() {
		gameObject.SetActive(true);
		if (loadingScenes.Length > 0) {
			LoadingScene scene = loadingScenes[Random.Range(0, loadingScenes.Length)];
			loadingImage.sprite = scene.GetLoadingSprite();
			loadingText.text = scene.GetLoadingString();
		}
	}
}
