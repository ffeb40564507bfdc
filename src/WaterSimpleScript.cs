/*
 * Scrolls the renderer's main texture by offestValue every physics step, so the scroll rate
 * follows the fixed timestep, not the frame rate.
 */
using UnityEngine;

public class WaterSimpleScript : MonoBehaviour
{
    private Renderer rend;
    public Vector2 offestValue;

    // Use this for initialization
    void Start ()
    {
        rend = renderer;
    }
    
    // Update is called once per frame
    void FixedUpdate ()
    {
    rend.material.mainTextureOffset+=offestValue;
    }
}
