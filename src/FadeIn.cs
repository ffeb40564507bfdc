/*
 * Fades the scene in by drawing a full-screen black 1x1 texture over the first three seconds after
 * load.
 */
using UnityEngine;

public class FadeIn : MonoBehaviour {

    private Texture2D black;
	// Use this for initialization
	void Start ()
	{
	    black = new Texture2D(1, 1);
	    black.SetPixels(new[] {Color.black});
	    black.Apply();
	}

    void OnGUI()
    {
        if (Time.timeSinceLevelLoad < 3f)
        {
            GUI.DrawTexture(Interface.FullScreen, black, ScaleMode.StretchToFill, true);
            // The lerp compounds on the pixel's current colour, and its factor reaches 1 at two
            // seconds, making the texture fully clear.
            black.SetPixel(0, 0, Color.Lerp(black.GetPixel(0, 0), Color.clear, Time.timeSinceLevelLoad / 2f));
            black.Apply();
        }
    }

}
