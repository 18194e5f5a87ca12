/*
 * Aims a fire truck nozzle from the scene's JoyStick and does nothing when none exists. Horizontal
 * input plus 0.5 maps the base yaw across -60 to 60 degrees, and vertical input maps the nozzle
 * pitch from 0 to -27. Each part eases toward its target.
 */
using UnityEngine;

public class FireTruckNossleControl : MonoBehaviour
{
    JoyStick myJoyStick;
    public Transform nosselBase;
    public Transform nossel;

	// Use this for initialization
	void Start ()
    {
        myJoyStick = FindObjectOfType<JoyStick>();
	}
	
	// Update is called once per frame
	void Update ()
    {
        if (!myJoyStick)
            return;

        // LerpAngle clamps t to 0–1, so horizontal input 0 gives t 0.5 and a yaw of 0 degrees.
        Quaternion rot = Quaternion.Euler(0, Mathf.LerpAngle(-60, 60, myJoyStick.GetAxis("Horizontal") + .5f ), 0);
        Quaternion rot2 = Quaternion.Euler(Mathf.LerpAngle(0, -27, myJoyStick.GetAxis("Vertical")), 0, 0);

        nosselBase.localRotation = Quaternion.Lerp(nosselBase.localRotation, rot, Time.deltaTime * 5);
        nossel.localRotation = Quaternion.Lerp(nossel.localRotation, rot2, Time.deltaTime * 5);
	}
}
