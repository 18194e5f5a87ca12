using UnityEngine;

/// <summary>
/// Eases the camera toward the point distance behind and height above the target, looking at it.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public Transform target;
    public float distance = 10;
    public float height = 5;
    public float damping = 3;

    void LateUpdate ()
    {
        if (!target)
            return;

        Vector3 wanted = target.TransformPoint(new Vector3(0, 0, -distance)) + Vector3.up * height;
        transform.position = Vector3.Lerp(transform.position, wanted, Time.deltaTime * damping);
        transform.LookAt(target);
    }
}
