/*
 * Shows and hides a UI panel. OnSelect turns the panel and its direct children on, optionally
 * remembering a target. OnDeselect turns it off and hands the active flag to a registered child
 * panel, so Escape reaches that panel next. While the panel is shown, a mouse click outside its
 * bounds or a press of Escape closes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelController : MonoBehaviour
{
    public bool dismissOnEsc;
    /// <summary>
    /// When true, the panel hides itself in Awake, so it starts closed until OnSelect.
    /// </summary>
    public bool dismissOnAwake = true;

    private Transform target;
    /// <summary>
    /// The panel that regains its active flag when this one closes.
    /// </summary>
    private Transform childPanel;

    private bool isActive;

	void Awake ()
    {
        if (dismissOnAwake)
        {
            gameObject.SetActive(false);
        }
    }

	void Start ()
    {
	
	}
	
	void Update ()
    {
        if (Input.GetMouseButtonDown(0) && gameObject.activeSelf)
        {
            CheckForOffPanel();
        }

        // isActive lets a panel opened with OnSelect close on Escape; dismissOnEsc closes it on
        // Escape whatever the flag says.
        if (gameObject.activeSelf && Input.GetKeyDown(KeyCode.Escape) && isActive)
        {
            OnDeselect();
        }

        if (Input.GetKeyDown(KeyCode.Escape) && dismissOnEsc)
        {
            OnDeselect();
        }
    }

    public void SetTargetPosition(Transform target)
    {
        RectTransform targetTrans = target.GetComponent<RectTransform>();
        RectTransform thisTrans = transform.GetComponent<RectTransform>();

        thisTrans.position = targetTrans.position;
    }

    public void OnSelect(Transform t = null)
    {
        gameObject.SetActive(true);

        foreach(Transform child in transform)
        {
            GameObject obj = child.gameObject;
            obj.SetActive(true);
        }

        if (t != null)
        {
            target = t;
        }

        isActive = true;
    }

    public void CheckForOffPanel() //called on mouse down
    {
        Canvas canvas = transform.GetComponentInParent<Canvas>();
        RectTransform thisTrans = transform.GetComponent<RectTransform>();
        RectTransform canvasTrans = canvas.GetComponent<RectTransform>();

        Vector2 mousePos = Input.mousePosition;

        //xCheck
        bool clickedOnPanel = false;

        // The bounds treat anchoredPosition as an offset from the canvas centre and scale it to
        // screen pixels. On an 800x600 canvas at scale 1, a 200x100 panel anchored at (100, 0)
        // catches clicks with x between 400 and 600 and y between 250 and 350.
        if (mousePos.x > (thisTrans.anchoredPosition.x + (canvasTrans.rect.size.x / 2f)
            - thisTrans.rect.size.x / 2f) * canvas.scaleFactor)
        {
            if (mousePos.x < (thisTrans.anchoredPosition.x + (canvasTrans.rect.size.x / 2f)
                + thisTrans.rect.size.x / 2f) * canvas.scaleFactor)
            {
                if (mousePos.y > (thisTrans.anchoredPosition.y + (canvasTrans.rect.size.y / 2f)
                    - thisTrans.rect.size.y / 2f) * canvas.scaleFactor)
                {
                    if (mousePos.y < (thisTrans.anchoredPosition.y + (canvasTrans.rect.size.y / 2f)
                        + thisTrans.rect.size.y / 2f) * canvas.scaleFactor)
                    {
                        clickedOnPanel = true;
                    }
                }
            }
        }

        if (!clickedOnPanel)
        {
            OnDeselect();
        }
    }

    public void OnDeselect()
    {
        gameObject.SetActive(false);

        // Each controller type found on the child gets the flag.
        if (childPanel != null)
        {
            if (childPanel.GetComponent<PanelController>())
            {
                PanelController panelCon = childPanel.GetComponent<PanelController>();
                panelCon.SetIsActive(true);
            }

            if (childPanel.GetComponent<MapPanelController>())
            {
                MapPanelController mapPanelCon = childPanel.GetComponent<MapPanelController>();
                mapPanelCon.SetIsActive(true);
            }
        }
    }

    public Transform GetTarget()
    {
        return target;
    }

    public void SetChildPanel(Transform t)
    {
        childPanel = t;
    }

    public void SetIsActive(bool b)
    {
        isActive = b;
    }
}
