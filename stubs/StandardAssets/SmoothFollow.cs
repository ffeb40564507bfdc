// Stand-in for the Standard Assets camera script SmoothFollow, written for this project: the
// camera eases toward a point behind and above its target and looks at it.
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10.0f;
    public float height = 5.0f;
    public float damping = 3.0f;

    void LateUpdate()
    {
        if (!target)
            return;
        Vector3 wanted = target.position - target.forward * distance + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wanted, damping * Time.deltaTime);
        transform.LookAt(target.position);
    }
}
