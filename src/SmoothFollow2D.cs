/*
 * Eases this object's x and y toward the target each physics step, with separate smoothing times
 * and its own z kept. curVelX and curVelY carry SmoothDamp's velocity between calls.
 */
using UnityEngine;

public class SmoothFollow2D : MonoBehaviour 
{
	public Transform target;
	public float damperX;
	public float damperY;

	float curVelX;
	float curVelY;
	
	void Start () 
	{
	}
	
	void FixedUpdate () 
	{
		transform.position = new Vector3(Mathf.SmoothDamp (transform.position.x, target.position.x, ref curVelX, damperX),
		                                 Mathf.SmoothDamp (transform.position.y, target.position.y, ref curVelY, damperY),
		                                 transform.position.z);
	}
}
