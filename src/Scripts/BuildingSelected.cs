using UnityEngine;

/// <summary>
/// Handles hover and click on a map building. It highlights the building, shows the info panel on
/// hover, and starts the level when an active building is clicked.
/// </summary>
public class BuildingSelected : MonoBehaviour {

    float delayBeforePopup = 0.05f;
    bool isMouseOver = false;
    ChangeSpriteColor changeSpriteColor;
    BuildingInfo bInfo;
    float popUpTimer;
    bool popUpActive;
    MapScreenGUIController guiCon;
    bool isZooming;

	// Use this for initialization
	void Awake () {
        changeSpriteColor = gameObject.GetComponentInChildren<ChangeSpriteColor>();
        bInfo = gameObject.GetComponent<BuildingInfo>();

        if (bInfo == null)
        {
            Debug.LogError("No BuildingInfo Component is attached to " + gameObject.name);
        }

        // Needs an object named GameControl carrying MapScreenGUIController in the scene.
        GameObject g = GameObject.Find("GameControl");
        guiCon = g.GetComponent<MapScreenGUIController>();
	}

    void Start()
    {
        // Run in Start, after every Awake, so ChangeSpriteColor has already cached its neutral
        // colour.
        UpdateBuildingStatus();
    }
	
	// Update is called once per frame
	void Update () {

        if ( isMouseOver && Input.GetMouseButtonDown(0) ) //	if player clicks on the building
        {
            //	check to see if building level is the current tier
            if (bInfo.GetIsActive())
            {
                Debug.Log("Begin Level");
                BeginLevel();
            }
            else
            {
                guiCon.SelectInactiveBuilding();
            }
        }

        if (isMouseOver && !isZooming)
        {
            popUpTimer += Time.deltaTime;
        }

        // isZooming is set when a level begins and never cleared here, so the popup stays closed
        // during the zoom.
        if ( popUpTimer > delayBeforePopup && !popUpActive && !isZooming )
        {
            ActivatePopup();
        }
    }

    public void OnMouseEnter()
    {
        isMouseOver = true;

        if (bInfo.GetIsActive() && !bInfo.GetIsCompleted() )
        {
            SelectBuilding();
        }

        if (!popUpActive) //	buildings need to be clickable, but that does not mean the pop up should be active
        {
            ActivatePopup();
        }
    }

    void OnMouseExit()
    {
        isMouseOver = false;

        if (bInfo.GetIsActive() && !bInfo.GetIsCompleted())
        {
            DeselectBuilding();
        }

        DeactivatePopup();
    }

    void SelectBuilding()
    {
        changeSpriteColor.SetMouseOver(true);
    }

    void DeselectBuilding()
    {
        changeSpriteColor.SetMouseOver(false);
        popUpTimer = 0.0f;

        if (popUpActive)
        {
            DeactivatePopup();
        }
    }

    public void UpdateBuildingStatus()
    {
        // Only the inactive tint is applied here, so an active building keeps its current colour.
        if (!bInfo.GetIsActive())
        {
            changeSpriteColor.SetIsActive(bInfo.GetIsActive());
        }

        if (bInfo.GetIsCompleted() )
        {
            changeSpriteColor.SetIsCompleted(true);
        }
    }

    void BeginLevel() //	begin the level for the building - level info is picked up by the main game activated in this scene and can be recalled
    {
        guiCon.SelectBuildingToAttack();
        BuildingInfo bInfo = gameObject.GetComponent<BuildingInfo>();
        int numberOfFloors = bInfo.GetNumberOfFloors();

        GameObject g = GameObject.Find("GameControl");

        //	save the identifier for the building to be used 
        MapSaveLoad msl = g.GetComponent<MapSaveLoad>();
        // The building's name, floor count, row and slot are recorded before the zoom starts.
        msl.SetBuildingToAttack(name, numberOfFloors, bInfo.GetSpawnRow(), bInfo.GetSpawnIndex());

        MapScreenGameControl mscGameCon = g.GetComponent<MapScreenGameControl>();
        
        //	calibrate to the center of the building prefab
        Collider c = gameObject.GetComponent<Collider>();
        float y = c.bounds.center.y;
        float x = c.bounds.center.x;

        Vector3 focusArea = new Vector3(x, y, gameObject.transform.position.z);
        mscGameCon.BeginLevel(focusArea);
        // Stops hover timing and popups while the camera moves in.
        isZooming = true;
        DeactivatePopup();
    }

    void ActivatePopup()
    {
        popUpActive = true;
        guiCon.ActivateBuildingInfoPanel(transform);
    }

    void DeactivatePopup()
    {
        popUpTimer = 0.0f;
        popUpActive = false;
        guiCon.DeactivateBuildingInfoPanel();
    }
}
