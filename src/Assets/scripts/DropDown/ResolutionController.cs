using UnityEngine;

// Beside a Dropdown: offers the screen's resolutions, and sets the one chosen.
public class ResolutionController : MonoBehaviour {

	void Start () {
		Resolution[] resolutions = Screen.resolutions;
		string[] options = new string[resolutions.Length];
		for (int i = 0; i < resolutions.Length; i++) {
			options[i] = resolutions[i].width + " x " + resolutions[i].height;
		}
		GetComponent<Dropdown>().PopulateDropdown(options);
		GetComponent<Dropdown>().SetCurrentValue(Screen.width + " x " + Screen.height);
	}

	// s is "<width> x <height>", as the drop-down lists them
	public void SetResolutionWithString(string s) {
		string[] size = s.Split('x');
		Screen.SetResolution(int.Parse(size[0].Trim()), int.Parse(size[1].Trim()), Screen.fullScreen);
	}
}
