/*
 * Pairs a punk prefab with a recruited flag, which Awake resets to false.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecruitPunkButton : MonoBehaviour
{

    public Transform punkPrefab;

	public bool isRecruited{ get; set;}
	private void Awake ()
	{
		isRecruited = false;
	}

	void Update () {
	
	}

}
