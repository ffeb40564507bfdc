/*
 * Builds a quadratic Bezier arc from startPos to targetPos whose control point lies above the
 * midpoint between this object and the target, raised by half their distance. It can lay a row of
 * preview spheres along the arc. Start and target may follow Transforms: each Update refreshes
 * their positions and rebuilds the curve when the target has moved. Hidden spheres are parked at
 * -9999 on every axis.
 */
using UnityEngine;

public class SplineMove : MonoBehaviour
{
    public Transform start;
    public Vector3 startPos;
    public Transform target;
    public Vector3 targetPos;

    private Vector3 targetLastPosition;
    private Vector3 center;

    public Bezier3 curve;
    public int SpheresCount;
    private float timer = 0;

    bool isPreviewEnabled;
    bool isPreviewPlaced;
    public GameObject spherePrefab;
    public bool displayPreview;

    private GameObject[] spheres;

    void Start ()
    {
        //костыль, чтобы трапецию в небо всегда запускать
        if (Application.loadedLevel >= 5)
        {
            // From scene index 5 onward the sphere count is forced to 40, whatever the inspector
            // value.
            SpheresCount = 40;
        }

        if (start != null)
        {
            startPos = start.position;
        }
        else if (startPos == Vector3.zero)
        {
            // A startPos still at zero with no start Transform falls back to this object's
            // position, so an intentional zero start is replaced too.
            startPos = transform.position;
        }

        if (target != null)
        {
            targetPos = target.position;
        }


        changeBezier();
        if (!displayPreview)
        {
            isPreviewEnabled = false;
        }
        else
        {
            spheres = new GameObject[SpheresCount];
            for (int i = 0; i < SpheresCount; i++)
            {
                // Spheres are created here but stay parked until ShowPreview enables placement.
                spheres[i] = (GameObject)Instantiate(spherePrefab, new Vector3(-9999, -9999, -9999),
                    Quaternion.identity);
            }
        }

        if (target != null)
        {
            // Seeding with the current target means the first Update sees no change and does not
            // rebuild the curve.
            targetLastPosition = target.position;
        }
        else
        {
            targetLastPosition = targetPos;
        }
    }
	
	void Update ()
	{
        if (target != null)
	    {
	        targetPos = target.position;
	    }
        if (start != null && start.position != startPos)
        {
            startPos = start.position;
        }
        // Only target movement triggers a rebuild; a new startPos from above takes effect at the
        // next rebuild.
        if (targetPos != targetLastPosition)
        {
            changeBezier();
        }
        
        //если включен режим теста кривой
        if (isPreviewEnabled)
        {
            //расставляем сферы по безеру только если позиция цели изменилась
            // and on the first frame after ShowPreview
            if (targetPos != targetLastPosition || !isPreviewPlaced)
            {
                isPreviewPlaced = true;
                for (int i = 0; i < spheres.Length; i++)
                {
                    // Example: with 40 spheres the divisor is 4, so t = i*0.025 runs from 0 to
                    // 0.975 and the last sphere sits just short of the target.
                    spheres[i].transform.position = curve.GetPoint(i*0.1f/(spheres.Length/10f));
                }
            }
            // Refreshed only while the preview is on; with it off, targetLastPosition keeps its
            // Start value, so changeBezier reruns every frame once the target has moved from
            // there.
            if (target != null)
            {
                targetLastPosition = target.position;
            }
            else
            {
                targetLastPosition = targetPos;
            }
        }
	}

    private void changeBezier()
    {
        // Example: this object at the origin and the target at (10,0,0) give a control point of
        // (5,5,0); a start at the origin then yields a peak of (5,2.5,0) at t = 0.5.
        var dist = targetPos - transform.position;
        var a = Vector3.MoveTowards(transform.position, targetPos, dist.magnitude / 2);
        center = a + Vector3.up * dist.magnitude / 2;
        curve = new Bezier3(startPos, center, targetPos);
    }

    public void ShowPreview()
    {
        // Creates the spheres lazily when Start did not, which happens when displayPreview was
        // off.
        if (spheres == null)
        {
            spheres = new GameObject[SpheresCount];
            for (int i = 0; i < SpheresCount; i++)
            {
                spheres[i] = (GameObject) Instantiate(spherePrefab, new Vector3(-9999, -9999, -9999),
                    Quaternion.identity);
            }
        }
        isPreviewEnabled = true;
        isPreviewPlaced = false;

    }

    public void HidePreview()
    {
        isPreviewEnabled = false;
        // Needs the spheres to exist: called before ShowPreview with displayPreview off, spheres
        // is null and this loop throws.
        for (int i = 0; i < spheres.Length; i++)
        {
            spheres[i].transform.position = new Vector3(-9999, -9999, -9999);
        }
    }
}

/// <summary>
/// Quadratic Bezier curve with start a, control b and end c.
/// </summary>
public class Bezier3
{
    public Vector3 a, b, c;
    public Bezier3(Vector3 a, Vector3 b, Vector3 c)
    {
        this.a = a; this.b = b; this.c = c;
    }

    /// <summary>
    /// Returns (1-t)^2*a + 2t(1-t)*b + t^2*c, which is a at t = 0 and c at t = 1; values of t
    /// outside 0..1 extrapolate beyond the ends.
    /// </summary>
    public virtual Vector3 GetPoint(float t)
    {
        float rt = 1 - t;
        float rt2 = rt * rt;
        float _2rtt = 2 * t * rt;
        float t2 = t * t;

        return new Vector3((a.x * rt2) + (b.x * _2rtt) + (c.x * t2), (a.y * rt2) + (_2rtt * b.y) + (c.y * t2), (a.z * rt2) + (b.z * _2rtt) + (c.z * t2));
    }
}
