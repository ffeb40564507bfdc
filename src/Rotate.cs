/*
 * Draws a background, then a texture turned about its centre plus rotateOffset by an angle mapped
 * from currentValue. It also runs in the editor.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class Rotate : MonoBehaviour 
{
	public float currentValue;

	public float minAngle;
	public float maxAngle;

	public Rect mainRect;
	public Rect backgroundRect;

	public Texture rotatingObjectTexture;
	public Texture2D backgroundTexture;

	public Vector2 rotateOffset;
	Vector3 centerRotateOfGUI;

	void OnGUI () 
	{
		centerRotateOfGUI = new Vector2 (mainRect.x + mainRect.width/2 + rotateOffset.x, 
		                                           mainRect.y + mainRect.height/2 + rotateOffset.y);

		GUI.DrawTexture (backgroundRect, backgroundTexture);

		if (currentValue >= 0f && currentValue <= 1f)
		{
			Matrix4x4 saveMatrix = GUI.matrix;

			// Linear map: min -90, max 90 and value 0.25 give -45 degrees; values outside 0..1
			// skip the rotating texture.
			float angle = (maxAngle - minAngle)*currentValue + minAngle;
			GUIUtility.RotateAroundPivot(angle, centerRotateOfGUI);

			GUI.DrawTexture(mainRect, rotatingObjectTexture);
			GUI.matrix = saveMatrix;
		}
	}
}
