/*
 * Orbits this object around RotatePoint's position, about the RotateVector axis, at Speed degrees
 * per second; RotatePoint must be assigned.
 */
using UnityEngine;

public class RotateAroundScript : MonoBehaviour
{

    public float Speed = 1.0f;
    public Vector3 RotateVector = new Vector3(0,1,0);
    public Transform RotatePoint;
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        transform.RotateAround(RotatePoint.position, RotateVector, Speed * Time.deltaTime);
    }
}
