/*
 * Feeds player input into the Warplane flight model. On desktop it reads the Vertical and
 * Horizontal axes and the LeftControl and LeftShift throttle keys, and on other platforms it reads
 * device tilt. On every platform, two on-screen repeat buttons set the throttle flags. The rotor
 * is spun every physics step.
 */
using UnityEngine;

public class PlayerWarplane : Warplane
{

    private Rect moveUpRect = new Rect();
    private Rect moveDownRect = new Rect(); 
    public Transform rotor;
    public Texture2D moveUpTexture;
    public Texture2D moveDownTexture;

    protected GUIStyle style;
    
	
	// Use this for initialization
	protected override void Start ()
	{
	    base.Start();

	    style = new GUIStyle();
	    style.alignment = TextAnchor.MiddleCenter;


        
        // Computed once from the screen size at Start: the up button covers the right fifth of the
        // screen and the down button the left fifth, both running from mid-height down to 80
        // percent of the height.
        moveUpRect = new Rect(Screen.width * 0.8f, Screen.height*0.5f, Screen.width*0.2f, Screen.height*0.3f);
        moveDownRect = new Rect(0, Screen.height * 0.5f, Screen.width * 0.2f, Screen.height * 0.3f);
	}
	
	// Update is called once per frame
	protected override void Update ()
	{
        if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            vertical = Input.GetAxis("Vertical");
            horizontal = Input.GetAxis("Horizontal");
            moveUp = Input.GetKey(KeyCode.LeftControl) ? true : false;
            moveDown = Input.GetKey(KeyCode.LeftShift) ? true : false;
        }
        else
        {
            // The 0.5 offset makes a device whose acceleration.y reads -0.5 count as neutral
            // pitch, so lying flat gives vertical 0.5.
            vertical = Input.acceleration.y + 0.5f;
            horizontal = Input.acceleration.x;
        }
	}

    protected override void OnGUI()
    {
        base.OnGUI();

        if (GUI.RepeatButton(moveUpRect, moveUpTexture, style))
        {
            moveDown = false;
            moveUp = true;
        }
        else if (!Input.GetKey(KeyCode.LeftControl))
        {
            moveUp = false;
        }

        if (GUI.RepeatButton(moveDownRect, moveDownTexture,style))
        {
            moveUp = false;
            moveDown = true;
        }
        else if (!Input.GetKey(KeyCode.LeftShift))
        {
            moveDown = false;
        }

    }

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        rotor.RotateAround(rotor.forward, Time.deltaTime * 25);
    }

}
