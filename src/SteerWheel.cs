using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen steering wheel: a finger dragged round its centre turns it up to maxAngle either way;
/// let go, it turns back to centre at releaseSpeed degrees a second.
/// </summary>
public class SteerWheel : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public float maxAngle = 200;
    public float releaseSpeed = 400;

    RectTransform wheel;
    float angle;
    float fingerAngle;
    bool held;

    void Start ()
    {
        wheel = GetComponent<RectTransform>();
    }

    void Update ()
    {
        if (!held)
            angle = Mathf.MoveTowards(angle, 0, releaseSpeed * Time.deltaTime);

        // UI angles run counterclockwise, the wheel's clockwise.
        wheel.localEulerAngles = new Vector3(0, 0, -angle);
    }

    public void OnPointerDown (PointerEventData eventData)
    {
        held = true;
        fingerAngle = FingerAngle(eventData);
    }

    public void OnDrag (PointerEventData eventData)
    {
        float newAngle = FingerAngle(eventData);
        angle = Mathf.Clamp(angle + Mathf.DeltaAngle(fingerAngle, newAngle), -maxAngle, maxAngle);
        fingerAngle = newAngle;
    }

    public void OnPointerUp (PointerEventData eventData)
    {
        held = false;
    }

    //  Clockwise angle of the finger round the wheel's centre, 0 straight up
    float FingerAngle (PointerEventData eventData)
    {
        Vector2 offset = eventData.position - new Vector2(transform.position.x, transform.position.y);
        return Mathf.Atan2(offset.x, offset.y) * Mathf.Rad2Deg;
    }

    /// <summary>
    /// -1 at full left, 1 at full right.
    /// </summary>
    public float GetClampedValue ()
    {
        return angle / maxAngle;
    }
}
