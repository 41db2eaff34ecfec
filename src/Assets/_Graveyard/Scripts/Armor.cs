/*
 * Tracks an armor pool that hits reduce by a fraction of their damage and that refills up to
 * maxArmor. On the player, every change is sent to the GUIControl object. Awake must find
 * GUIControl before UpdateGUI sends to it. Start reads whether cheats are on, which lets the y key
 * refill armor.
 */
using UnityEngine;

public class Armor : MonoBehaviour {

	private GameObject GUIControl;
	private bool cheatsActive;
	
	public float maxArmor = 100.0f;
	public float currentArmor = 100.0f;
	public float armorRatio = .5f;

	void Awake()
	{
		if(tag == "Player")
		{
			GUIControl = GameObject.Find("GUIControl");
			if(GUIControl == null)
			{
				Debug.LogError("GUIControl cannot be found");
			}
		}
		
		
		UpdateGUI();
	}
	
	void Start()
	{
		//Import cheatsActive from GameControl
		GameObject gameControl = GameObject.Find("GameControl");
		if(gameControl != null)
		{
			CheatsActive cheatsActScript = gameControl.GetComponent<CheatsActive>();
			cheatsActive = cheatsActScript.GetCheatsActive();
		}
	}
	
	void Update()
	{
		
		if(cheatsActive && Input.GetKeyDown("y"))
		{
			MaxEverything(1);
		}
	}
	
	void Hit(float dam)
	{
		// Only armorRatio of the damage comes off armor: a 30-point hit at 0.5 removes 15, and the
		// result is clamped at zero.
		currentArmor -= dam * armorRatio;
		
		if(currentArmor < 0)
		{
			currentArmor = 0;
		}
				
		UpdateGUI();
	}
	
	void ChangeCurArmor(float n)
	{
		currentArmor += n;
		
		if(currentArmor > maxArmor)
		{
			currentArmor = maxArmor;
		}
		
		UpdateGUI();
	}
	
	void SetMaxArmor(float f)
	{
		maxArmor = f;
	}

	void SetCurrentArmor(float f)
	{
		currentArmor = f;
	}
	
	void SetArmorRatio(float f)
	{
		armorRatio = f;
	}
	
	void ChangeMaxArmor(float f)
	{
		// ChangeCurArmor(0) re-clamps current armor when the maximum shrinks and refreshes the
		// GUI.
		maxArmor += f;
		ChangeCurArmor(0);
	}
	
	void MaxEverything(float f)
	{
		currentArmor = maxArmor;
		UpdateGUI();
	}
	
	void UpdateGUI()
	{
		int intCurArmor = (int)currentArmor;
		
		if(tag == "Player")
		{
			string curArmor;
			// At zero the current value is shown as empty; otherwise it is shown as, for example,
			// 45/ ahead of the max value.
			if(intCurArmor <= 0)
			{
				curArmor = string.Empty;
			}
			else
			{
				curArmor = intCurArmor.ToString() + "/";
			}
			
			GUIControl.SendMessage("UpdateArmor", curArmor, SendMessageOptions.RequireReceiver);
			GUIControl.SendMessage("UpdateMaxArmor", maxArmor.ToString(), SendMessageOptions.RequireReceiver);
		}
	}
	
		
	
}
