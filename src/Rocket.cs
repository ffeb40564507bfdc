/*
 * A self-propelled projectile. It gets a forward kick at Start, then each physics step pushes it
 * forward while its forward speed is below maxSpeed. It is destroyed on any collision, leaving an
 * explosion, or once it is farther than 5000 units from the world origin.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
    public float maxSpeed;
    public float acceleration;
    public GameObject explosionPrefab;

    public bool isMine;
    private Rigidbody rbody;
    private Transform tform;
    private float relativeSpeed;
    

	// Use this for initialization
	void Start ()
	{
	    tform = transform;
	    rbody = rigidbody;
	    // An impulse of mass times 50 changes the velocity by 50 units per second forward,
	    // whatever the mass.
	    rbody.AddForce(tform.forward*rbody.mass*50, ForceMode.Impulse);
        if (SoundPlayer.Enabled)
	    {
            audio.Play();
        }

	}
	
	// Update is called once per frame
	void Update () {
        if (Vector3.Distance(tform.position, Vector3.zero) > 5000)
        {
            Destroy(gameObject);
        }
	}

    void FixedUpdate()
    {
        // Velocity converted to local space, so z is the speed along the rocket's own nose.
        relativeSpeed = tform.InverseTransformDirection(rbody.velocity).z;
        if (relativeSpeed < maxSpeed)
        {
            rbody.AddForce(tform.forward * rbody.mass * acceleration * Time.deltaTime);
        }
    }

    void OnCollisionEnter(Collision col)
    {
        Instantiate(explosionPrefab, tform.position, Quaternion.identity);
        Destroy(gameObject);
    }
}
