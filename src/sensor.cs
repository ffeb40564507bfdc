/*
 * Mirrors contacts of one part of the plane into flags on pw. Each role set here (rear, front,
 * upFront, ground) raises the matching flag on any trigger contact and clears it on exit. Touching
 * a NoCrash-tagged object sets noTangage and noCrash for the duration of the contact.
 */
using UnityEngine;

public class sensor : MonoBehaviour {

    public bool rear = false;
    public bool front = false;
    public bool upFront = false;
    public bool ground = false;
    public bool crash = false;

    public NetworkPlayerWarplane pw;


    void OnTriggerEnter(Collider col)
    {
        if (rear)
        {
            pw.rearSensor = true;
        }
        if (front)
        {
            pw.frontSensor = true;
        }
        if (upFront)
        {
            pw.upFrontSensor = true;
        }
        if (ground)
        {
            pw.onGround = true;
        }
    }

    /// <summary>
    /// The flags are plain booleans, not counts, so leaving one of two overlapping triggers clears
    /// the flag while still inside the other.
    /// </summary>
    void OnTriggerExit(Collider col)
    {
        if (rear)
        {
            pw.rearSensor = false;
        }
        if (front)
        {
            pw.frontSensor = false;
        }
        if (upFront)
        {
            pw.upFrontSensor = false;
        }
        if (ground)
        {
            pw.onGround = false;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (col.transform.CompareTag("NoCrash"))
        {
            pw.noTangage = true;
            pw.noCrash = true;
        }
        // Coming after the NoCrash block, CheckCrash already sees noCrash set when the contact is
        // a NoCrash object.
        if (crash)
        {
            pw.CheckCrash();
        }
    }
    void OnCollisionExit(Collision col)
    {
        if (col.transform.CompareTag("NoCrash"))
        {
            pw.noTangage = false;
            pw.noCrash = false;
        }
    }

}
