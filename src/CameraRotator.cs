/*
 * Tilts the object about its z axis and back as a short wobble. Rotate() vibrates the device and
 * starts mode 1, then Update tilts one way, swings past level to the other side, returns to level
 * (mode 3) and stops in mode 4.
 */
using UnityEngine;

public class CameraRotator : MonoBehaviour 
{
	private bool enable;
	private int mode;

	public float Speed = 0.5f;
	public float Angle = 2f;
	public float Treshold = 1f;

	void Start ()
	{
		
	}
	
	void Update () 
	{
		if (!enable)
			return;

		Vector3 euler = new Vector3 (0, 0, 1);

		switch (mode)
		{
			case 1:
				transform.Rotate (euler, -Speed * Time.deltaTime);
				// eulerAngles.z wraps into 0..360, so a small negative tilt reads near 360: with
				// Angle 2 the swing reverses once z drops below 358.
				if (transform.rotation.eulerAngles.z < 360-Angle)
					mode = 2;
				break;
			case 2:
				transform.Rotate (euler, Speed * Time.deltaTime);
				if (transform.rotation.eulerAngles.z < 180)
				{
					if (transform.rotation.eulerAngles.z > Angle)
						mode = 3;
				}
				break;
			case 3:
				if (transform.rotation.eulerAngles.z > 0 && transform.rotation.eulerAngles.z < 180)
					transform.Rotate (euler, -Speed * Time.deltaTime);
				else
					mode = 4;
				break;
			case 4:
				enable = false;
				break;
		}
	}

	public void Rotate ()
	{
		enable = true;
		mode = 1;

		Handheld.Vibrate ();
	}
}
