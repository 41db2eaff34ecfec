using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;


//  Handles the popup panels to add, upgrade, and move rooms within the bunker.
public class RoomPanelController : MonoBehaviour {


    public bool isRoomBuildingPanel;  // If isRoomBuildingPanel, then this panel is what is used to add new rooms.
  
    public Transform[] btns;        // These are only used with "isRoomBuildingPanel".  These are the buttons used to add in rooms.


    [System.NonSerialized]
    public Transform targetRoom;

    RoomManager roomManager;  // This is NOT a persistent object, and must be re-discovered on every scene change.



    /// <summary>
    /// Needs an object named "SimGameControl" carrying a RoomManager in the loaded scene;
    /// GameObject.Find returns null otherwise and the lookup throws.
    /// </summary>
    void Awake( ) 
    {
        GameObject ob = GameObject.Find( "SimGameControl");
        roomManager = ob.GetComponent<RoomManager>( );

        if ( isRoomBuildingPanel)
            PopulateRoomPanel( );

        // The small selection panels start OFF.  They are turned on when the player activates the panel.
        //  Note: They must turn themselves on AFTER they auto-populate.

        this.gameObject.SetActive( false);
	}


	void Start( )
    {
	}



    void Update( ) 
    {
        // Small clicks on the screen should count as a desire to cancel out of the popup panel.
        //  Note: This does NOT override the Cancel key!
        if ( Input.GetMouseButtonDown( 0) && this.gameObject.activeSelf)
            CheckForOffPanel( );


        // For PC players only
        // ESC will cause a back out on this panel
        if ( this.gameObject.activeSelf && Input.GetKeyDown( KeyCode.Escape))
            OnDeselect( );
    }



    /// <summary>
    /// Copies the world position only, so the target must carry a RectTransform and this panel's
    /// pivot decides where it sits relative to it.
    /// </summary>
    public void SetTargetPosition( Transform target)
    {
        // Grabs the point (room) that the user has selected, and moves this panel to it's location.

        RectTransform targetRectTrans = target.GetComponent<RectTransform>( );

        RectTransform trans = this.gameObject.transform.GetComponent<RectTransform>( );
        trans.position = targetRectTrans.position;
    }



    public void OnSelect( Transform room)
    {
        // Give an option of some rooms it can build here without doing anything.
        //  Note: This method is called *EACH* time they click, and therefore it is possible for both panels to exist at the same time.

        if (isRoomBuildingPanel)
            //  Note: Unfortunately, updating the panel HAS to be done immediately upon clicking.
            //          If you delayed until the panel actually displays, then you can see the consequences on the screen.
            PopulateRoomPanel( );
        

        // Shows this panel on the screen ... since we're attempting to add a room ... we're clearly showing the room-maker panel.
        this.gameObject.SetActive( true);


        // There is a wierd initialization issue where children of a panel do not initialize, unless they are turned on.
        // So unload&load scrips as a way to initialize and update the child buttons.
        foreach (Transform trans in this.transform)
        { 
            // Only direct children are switched on; deeper descendants keep their own active
            // state.
            GameObject ob = trans.gameObject;
            ob.SetActive( true);
        }

        targetRoom = room;
    }



    public void CheckForOffPanel( )
    {
        // When the user clicks & has the room-selection panel up, then this will delete the panel (user wants to cancel).


        // Get transform
        RectTransform trans = this.gameObject.transform.GetComponent<RectTransform>( );

        // Get canvas in case the screen sizes differ
        Canvas canv = this.gameObject.transform.GetComponentInParent( typeof( Canvas)) as Canvas;


        // The accepted area reaches one full scaled width and height on each side of the panel's
        // position. Example: x 500, width 200, scale factor 1.5 gives a click band from 200 to
        // 800.
        bool isMouseOnPanel = false;
        // Determine if the mouse is within the popup area
        if ((Input.mousePosition.x > (trans.position.x - trans.rect.width * canv.scaleFactor)) 
            && ( Input.mousePosition.x < (trans.position.x + trans.rect.width * canv.scaleFactor)) 
            && ( Input.mousePosition.y > (trans.position.y - trans.rect.height * canv.scaleFactor)) 
            && ( Input.mousePosition.y < (trans.position.y + trans.rect.height * canv.scaleFactor)))
        {
            // If the mouse is within the area of the popup, then let an individual button handle it.
            isMouseOnPanel = true;
        }


        if ( ! isMouseOnPanel)
            OnDeselect( );
    }



    public void OnDeselect( )
    { 
        // Removes the room-selection panel from the screen.  And plays the close sound.

        // Activat a sound
        GameObject obj = GameObject.Find( "AudioControl");
        // Requires an object named "AudioControl" with an AudioController; the close sound plays
        // before the panel hides.
        AudioController audC = obj.GetComponent<AudioController>( );
        audC.PlayOneShot2D( "event:/ui/bunker/popup_close");


        // Cancels the room-selection popup.
        this.gameObject.SetActive( false);
    }



    /// <summary>
    /// Called from Awake and again on each OnSelect, so every reused button is reset below rather
    /// than assumed fresh.
    /// </summary>
    void PopulateRoomPanel( )
    {
        // This method builds the (more complex) room-selection panel -- the panel from which we select the room we want next.


        // Grab ALL rooms from the list.
        Object[] roomTypesList = Resources.LoadAll( "Sim/RoomTypes/", typeof( Transform));
        List<Transform> roomTypes = new List<Transform>( );
        for ( int i = 0; i < roomTypesList.Length; i++)
            roomTypes.Add( roomTypesList[ i] as Transform);


        GameObject ob = GameObject.Find( "SimGameControl");
        SimSaveLoad simSL = ob.GetComponent<SimSaveLoad>( );


        // First load up all of the buildable rooms in the upper area of the screen.
        int buttonOn = 0;
        // Buttons are filled in the order LoadAll returns the prefabs, and buttonOn advances only
        // for shown types, so btns needs at least as many entries as unlocked types other than
        // "Quarters".
        for ( int i = 0; i < roomTypes.Count; i++)
        {
            bool isRoomLocked = simSL.GetRoomTypeLocked( roomTypes[ i].name);

            // Never show the quarters buttom (you build the 1st quarter by default).
            if ( ( ! isRoomLocked) && ( roomTypes[ i].name != "Quarters"))
            {
                RoomButton roomB = btns[ buttonOn].GetComponent<RoomButton>( );
                Image background = btns[ buttonOn].GetComponent<Image>( );

                // Assign the prefab to the button, so we can know which to build when pressed.
                roomB.SetRoomPrefab( roomTypes[ i].transform);

                // Show the correct image in the button.
                Transform child = roomTypes[ i].FindChild( "Icon");
                // Each room-type prefab must have a child named "Icon" with an Image; its sprite
                // becomes the button's background.
                Image image = child.GetComponent<Image>( );
                background.sprite = image.sprite;
                // Clear state left from the previous population before checking whether this type
                // is already built.
                btns[ buttonOn].GetComponent<Button>( ).interactable = true;
                roomB.SetIsAlreadyBuilt( false);


                // Disable the button if the room type is already built.
                for ( int j = 0; j < roomManager.rooms.Length; j++)
                {
                    RoomAttributes roomA = roomManager.rooms[ j].GetComponent<RoomAttributes>( );

                    // Only consider rooms that are built ... we would know this because there is an actual prefab assigned.
                    if ( roomA.currentRoom != null)
                    {
                        // Built rooms are matched to types by object name, so a renamed prefab no
                        // longer disables its button.
                        if ( roomTypes[ i].name == roomA.currentRoom.name)
                        {
                            Button butt = btns[ buttonOn].GetComponent<Button>( );
                            butt.interactable = false;

                            // Show the "red box"
                            roomB.SetIsAlreadyBuilt( true);
                        }
                    }
                }


                buttonOn++;
            }
        }
        


        // Disable the remaining buttons.
        for ( int i = buttonOn; i < btns.Length; i++)
        {
            Button butt = btns[ i].GetComponent<Button>( );
            butt.interactable = false;
        }
    }
}
