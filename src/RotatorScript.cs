/*
 * Spins this object about RotateVector at Speed degrees per second. When BoundsCenterMode is set
 * it pivots on its renderer's bounds centre, so a Renderer is needed; otherwise it pivots on its
 * own position.
 */
using UnityEngine;

public class RotatorScript : MonoBehaviour
{

    public float Speed = 1.0f;
    public bool BoundsCenterMode;
    public Vector3 RotateVector = new Vector3(0,1,0);
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (BoundsCenterMode)
        {
            transform.RotateAround(renderer.bounds.center, RotateVector, Speed * Time.deltaTime);
        }
        else
        {
            transform.RotateAround(transform.position, RotateVector, Speed * Time.deltaTime);
        }
    }
}
