/*
 * Draws a wheel texture rotated by a shared static Angle. Finger drags over the wheel area change
 * the angle, and it eases back to zero while no finger is down.
 */
using UnityEngine;

public class SteeringWheel : MonoBehaviour 
{
	public static Vector2 Direction;
	
	private static float _angle;
	public static float Angle
	{
		// Values at or beyond ±720 are dropped, leaving the previous angle.
		set{ if (value < 720 && value > -720) { _angle = value; } }
		get { return _angle; }
	}
	
	public Rect position;
	public Texture2D texture;
	
	void Start () 
	{		
		position = new Rect(Screen.width/2 - Interface.defaultButtonSizeX*1.5f,
                        Screen.height - Interface.bannerSizeY - Interface.defaultButtonSizeY*3f - Interface.defaultButtonSizeY/4,
                        Interface.defaultButtonSizeX*3f,
                        Interface.defaultButtonSizeY*3f);

		Input.multiTouchEnabled = true;
	}
	
	void Update() 
	{
		if (Input.touches.Length > 0)
		{
			foreach(Touch touch in Input.touches)
			{
				if (touch.position.x > position.x &&
					touch.position.x < position.x + position.width &&
					touch.position.y > Interface.bannerSizeY &&
					touch.position.y < Interface.bannerSizeY + position.y &&
					touch.deltaPosition != Vector2.zero)
				{
					// Horizontal movement adds or subtracts depending on which side of this y
					// threshold the touch is; vertical movement depends on the left or right half.
					if (touch.position.y > position.y + position.height/2 - Interface.bannerSizeY)
						Angle += touch.deltaPosition.x;
					else
						Angle -= touch.deltaPosition.x;
					
					if (touch.position.x < position.x + position.width/2)
						Angle += touch.deltaPosition.y;
					else
						Angle -= touch.deltaPosition.y;
				}
			}
		}
		else
		{
			// Eases back: at 60 fps Angle loses about 1/60 of its value each frame.
			Angle = Mathf.Lerp (Angle, 0, Time.smoothDeltaTime);
		}

		Direction = Vector2.zero;		
	}

	void OnGUI () 
	{
		Matrix4x4 save = GUI.matrix;
		// GUI.matrix is rotated around the wheel centre and then restored, so later GUI calls are
		// not rotated.
		GUIUtility.RotateAroundPivot (Angle, position.center);
		GUI.DrawTexture(position, texture);
		GUI.matrix = save;
	}	
}
