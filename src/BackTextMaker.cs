/*
 * At Start, copies this GUIText's text and font size to the first child's GUIText in black; later
 * changes are not copied.
 */
using UnityEngine;

public class BackTextMaker : MonoBehaviour
{

    // Use this for initialization
    void Start ()
	{
        transform.GetChild(0).guiText.text = guiText.text;
        transform.GetChild(0).guiText.fontSize = guiText.fontSize;
	    transform.GetChild(0).guiText.color = Color.black;
	}

    void Update ()
    {
    }

}
