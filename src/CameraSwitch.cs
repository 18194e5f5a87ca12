/*
 * Cycles one follow camera through three views. View 1 is a dashboard view parented to
 * dashboardCam, with the shaker and rear-view mirror on. View 2 is a chase view at the follower's
 * starting height, and view 3 is a chase view at topView height. Each switch saves its view to
 * "CamSwitchValue", and Start restores that view.
 */
using UnityEngine;

public class CameraSwitch : MonoBehaviour
{

    public SmoothFollow camFollower;
    public CameraSmothShake shaker;
    public Transform dashboardCam;

    float defaultValue;

    public Camera rearView;
    public GameObject rearViewGraphic;

    public float topView = 10;
    public float distanceValue = 10;

    // Use this for initialization
    void Start ()
    {
        // Captures the follower's starting height before any view changes it, so view 2 can
        // restore it after view 3 has raised it.
        defaultValue = camFollower.height;
        currCam = PlayerPrefs.GetInt("CamSwitchValue", 1);
        // Cancels the increment in SwitchCam so the saved view itself is shown; for example, a
        // saved 3 becomes 2 here, then SwitchCam makes it 3 again.
        currCam--;
        SwitchCam();
    }

    private int currCam = 1;

	// Update is called once per frame
	void Update () {
	
	}

    public void SwitchCam()
    {
        currCam++;
        // Wraps after the third view, so the cycle runs 1, 2, 3, 1.
        if (currCam > 3)
            currCam = 1;

        switch (currCam)
        {
            case 1:
                camFollower.enabled = false;
                // Moves the follower onto the dashboard mount before parenting, with SmoothFollow
                // disabled so it doesn't pull the camera away.
                camFollower.transform.position = dashboardCam.transform.position;
                shaker.enabled = true;
                shaker.transform.localPosition = Vector3.zero;
                camFollower.transform.parent = dashboardCam;
                camFollower.transform.localRotation = dashboardCam.localRotation;
                rearView.enabled = true;
                rearViewGraphic.SetActive(true);
                PlayerPrefs.SetInt("CamSwitchValue", 1);
                break;
            case 2:
                camFollower.enabled = true;
                camFollower.height = defaultValue;
                camFollower.distance = distanceValue;
                shaker.enabled = false;
                shaker.transform.localPosition = Vector3.zero;
                // Unparents the follower so SmoothFollow moves it in world space behind its
                // target.
                camFollower.transform.parent = null;
                rearView.enabled = false;
                rearViewGraphic.SetActive(false);
                PlayerPrefs.SetInt("CamSwitchValue", 2);
                break;
            case 3:
                camFollower.enabled = true;
                camFollower.height = topView;
                camFollower.distance = distanceValue;
                shaker.enabled = false;
                shaker.transform.localPosition = Vector3.zero;
                camFollower.transform.parent = null;
                rearView.enabled = false;
                rearViewGraphic.SetActive(false);
                PlayerPrefs.SetInt("CamSwitchValue", 3);
                break;
        }
    }
}
