using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen stick: dragging moves the knob within radius of the stick's centre; let go, it
/// recentres.
/// </summary>
public class JoyStick : MonoBehaviour, IDragHandler, IPointerUpHandler
{
    public RectTransform knob;
    public float radius = 60;

    public void OnDrag (PointerEventData eventData)
    {
        Vector2 offset = Vector2.ClampMagnitude(eventData.position - new Vector2(transform.position.x, transform.position.y), radius);
        knob.localPosition = new Vector3(offset.x, offset.y, 0);
    }

    public void OnPointerUp (PointerEventData eventData)
    {
        knob.localPosition = Vector3.zero;
    }

    /// <summary>
    /// The knob's offset on "Horizontal" or "Vertical" over the radius, -1 to 1.
    /// </summary>
    public float GetAxis (string axisName)
    {
        if (axisName == "Horizontal")
            return knob.localPosition.x / radius;
        return knob.localPosition.y / radius;
    }
}
