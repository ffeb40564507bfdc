/*
 * An arcade flight model that moves the Transform directly rather than through physics. Each
 * FixedUpdate, unless crashed, it zeroes the Rigidbody's velocities and snapshots the position and
 * the signed Euler angles. It then runs softening, forward motion with throttle and lift, pitch,
 * yaw with banking, auto-levelling and low-speed sensor corrections, in that order. Subclasses
 * supply vertical, horizontal, moveUp and moveDown; the sensor flags are public and never written
 * here.
 */
using UnityEngine;

public class Warplane : MonoBehaviour {
    protected bool isCrashed;
    
    public float gravity = 0.3f;
    public float speed;
    public float upSpeed;
    public float minTangageSpeed;
    public float horizontalSoft;
    public float verticalSoft;
    public float upLift;

    protected float vertical;
    protected float horizontal;
    protected bool moveUp;
    protected bool moveDown;


    public bool onGround = false;
    public bool rearSensor = false;
    public bool frontSensor = false;
    public bool upFrontSensor = false;
    public ParticleEmitter explosion;
    private Vector3 position;
    private Vector3 rotation;
    protected Transform tform;
    protected Rigidbody rbody;
    public AudioClip crash;
    public bool noCrash = false;
    public bool noTangage = false;
    public int collisions = 0;

    // Use this for initialization
    protected virtual void Start()
    {

        tform = transform;
        rbody = rigidbody;
        
    }

    // Update is called once per frame
    protected virtual void Update()
    {
	    
    }

    protected virtual void FixedUpdate()
    {
        if (!isCrashed)
        {
            // Zeroing the velocities each step stops collisions and forces from moving the plane,
            // so all motion comes from the Transform changes below.
            rbody.velocity = Vector3.zero;
            rbody.angularVelocity = Vector3.zero;
            position = tform.position;
            // Maps Unity's 0..360 Euler angles to -180..180, so a pitch of 350 reads as -10 and
            // the 80 and 70 degree limits work the same both ways.
            rotation = new Vector3(
                ClampAngle(tform.eulerAngles.x),
                ClampAngle(tform.eulerAngles.y),
                ClampAngle(tform.eulerAngles.z)
                    );

            CalculateSoft();
            Flight();
            if (!onGround)
            {
                Tangage();
            }
            Yaw();
            RotateBack();
            ApplyGravity();
        }
    }

    protected virtual void OnGUI()
    {
        
    }

    /// <summary>
    /// Pitches at up to 100 degrees per second scaled by 1 - verticalSoft, only above
    /// minTangageSpeed and while the pitch stays within 80 degrees. For example, vertical 1 at a
    /// pitch of 40 gives 100 * 0.6 = 60 degrees per second.
    /// </summary>
    private void Tangage()
    {
        if (vertical > 0 && speed > minTangageSpeed && rotation.x < 80)
        {
            tform.Rotate(Time.deltaTime * 100 * (vertical) * (1 - verticalSoft), 0, 0);
        }
        else if (vertical < 0 && speed > minTangageSpeed && rotation.x >-80)
        {
            tform.Rotate(Time.deltaTime * 100 * (vertical) * (1 - verticalSoft), 0, 0);
        }

    }

    /// <summary>
    /// On the ground it yaws at 30 degrees per second per unit of input. In the air it yaws at 100
    /// about world up and rolls against the input, scaled by 1 - horizontalSoft, only while the
    /// bank is under 70 degrees.
    /// </summary>
    private void Yaw()
    {
        if (horizontal != 0)
        {

            if (onGround)
            {
                tform.Rotate(0, horizontal * Time.deltaTime * 30, 0,Space.World);
            }
            else
            {
                //горизонталь
                tform.Rotate(0, Time.deltaTime * 100 * (horizontal), 0,Space.World);
            //крабик на поворотах

                if (Mathf.Abs(rotation.z) < 70)
                {
                    tform.Rotate(0, 0, Time.deltaTime * 100 * (horizontal) *  - (1 - horizontalSoft));
                }
            }
        }
    }

    /// <summary>
    /// Softness grows linearly with the angle, so a pitch of 30 gives 0.3. Beyond 80 degrees of
    /// pitch or 70 of roll it becomes 1, which cancels pitch input and gives the fastest levelling.
    /// </summary>
    private void CalculateSoft()
    {
        if (Mathf.Abs(rotation.x) < 80)
        {
            verticalSoft = Mathf.Abs(rotation.x) / 100;
        }
        else
        {
            verticalSoft = 1;
        }
        if (Mathf.Abs(rotation.z) < 70)
        {
            horizontalSoft = Mathf.Abs(rotation.z) / 100;
        }
        else
        {
            horizontalSoft = 1;
        }
    }

    /// <summary>
    /// Turns back toward level at 200 * soft degrees per second; a roll of 30 gives soft 0.3, or 60
    /// degrees per second. Within 1 degree nothing is done, and pitch levelling is skipped on the
    /// ground.
    /// </summary>
    private void RotateBack()
    {
        if (Mathf.Abs(rotation.z) > 1)
        {

            tform.Rotate(0, 0, horizontalSoft  * Time.deltaTime * -200 * Mathf.Sign(rotation.z));
        }

        if (!onGround && Mathf.Abs(rotation.x) > 1 )
        {
            tform.Rotate(verticalSoft * Time.deltaTime * -200 * Mathf.Sign(rotation.x), 0, 0);
        }
    }

    private void Flight()
    {
        
        // Lerping by deltaTime toward a point speed/20 ahead amounts to moving speed/20 units per
        // second, which is 35 at a speed of 700.
        tform.position = Vector3.Lerp(tform.position, tform.position + tform.forward * speed/20, Time.deltaTime);

        // Throttle changes speed by 240 per second up to 800; the down button can reach 0 on the
        // ground but goes no lower than about 100 in the air.
        if (onGround)
        {
            if (moveUp   && speed<800)
            {
                speed += Time.deltaTime * 240;
            }

            if (moveDown && speed>0)
            {
                speed -= Time.deltaTime * 240;
            }
        }
        else
        {
            if (moveUp && speed < 800)
            {
                speed += Time.deltaTime * 240;
            }

            if (moveDown && speed > 100)
            {
                speed -= Time.deltaTime * 240;
            }
        }

        if (speed < 0)
        {
            speed = 0;
        }

        if (!onGround && !moveUp && !moveDown && speed > 695 && speed < 705)
        {
            speed = 700;
        }

        // With no throttle input, speeds between 595 and 700 rise and speeds above 700 fall, so
        // speed drifts to 700 and anything at or below 595 holds. At a 0.02 s step the 4.8-unit
        // moves overshoot, and in the air the 695 to 705 snap above pins the speed at 700.
        if (!moveUp && !moveDown)
        {
            if (speed>595 & speed<700)
            {
                speed += Time.deltaTime * 240;
            }
            if (speed > 595 & speed > 700)
            {
                speed -= Time.deltaTime * 240;
            }
        }

        // Example: speed 700 gives 0 lift, 800 gives +5 units per second, 600 gives -5; the clamp
        // caps it beyond those.
        upLift = Mathf.Clamp((speed-700) * 0.05f, -5, 5);

        
        // On the ground only positive lift applies, so the plane can climb off but is never pushed
        // down.
        if (!onGround || upLift > 0)
        {
            tform.Translate(0, upLift * Time.deltaTime, 0);
        }
    }

    private void ApplyGravity()
    {


        // Below 605 the sensors tilt the nose about local x at 20 degrees per second, one way for
        // a rear-only contact and the other way for a front-only or upFront contact. While
        // airborne the plane also sinks along local y by gravity units per second.
        if (speed < 605)
        {
            if (!frontSensor && rearSensor)
            {
                tform.Rotate(Time.deltaTime * 20, 0, 0);
            }
            if (frontSensor && !rearSensor)
            {
                tform.Rotate(Time.deltaTime * -20, 0, 0);
            }
            if (upFrontSensor)
            {
                tform.Rotate(Time.deltaTime * -20, 0, 0);
            }
            if (!onGround)
            {
                tform.Translate(0, -gravity * Time.deltaTime, 0);
            }
        }
    }

    /// <summary>
    /// One wrap is enough because eulerAngles are always within 0..360.
    /// </summary>
    private float ClampAngle(float angle)
    {
        if (angle > 180)
        angle -= 360;
        if (angle < -180)
        angle += 360;
        return angle;
    }

}
