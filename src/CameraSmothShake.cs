/*
 * Sways the object's local position each late update as two sine waves scaled by length, with Y
 * running at twice the X frequency.
 */
using UnityEngine;

public class CameraSmothShake : MonoBehaviour
{

    public float speed = 5;

    public float length = 5;

    // Use this for initialization
    void Start ()
    {
	
	}
	
    void LateUpdate()
    {
        transform.localPosition = new Vector3(Mathf.Sin(Time.time * speed)*length, Mathf.Sin(Time.time * 2 * speed) * length, 0);
    }
}
