/*
 * Drives an arcade car rigidbody. Update reads keyboard axes or a TouchControls component into
 * movement, spins and steers the wheel meshes, and drives the engine pitch and skid sound.
 * FixedUpdate, only while a "Ground" collider touches the car, pushes it along its flattened
 * forward, cancels sideways slide and applies yaw torque. Start points the scene's SmoothFollow
 * and CameraSwitch at this car. Hitting an "Untouchable" collider calls GameManager.GameOver and
 * returns the car to currentCheckPoint after 2.5 seconds.
 */
using UnityEngine;

public class CarControllerMobile : MonoBehaviour
{

    public Vector3 centerOfMass;

    public float accelaration = 300;
    public float steerSpeed = 5;
    public float grip = 70;
    public float maxSpeed = 50;
    public float reverseSpeed = 10;

    Rigidbody myRigidbody;

    Vector2 movement;

    public enum ControlTypes { PC, Mobile };
    public ControlTypes controlType;

    Vector3 localVelocity;

    bool isGrounded;

    public Transform[] steerWheels;

    public Transform[] normalWheels;

    public TouchControls myTouchControls;

    public bool controllable = true;

    public AudioClip carStartSFX;
    public AudioClip carSkid;

    AudioSource carAudio;

    public float[] gears;
    public int gear;

    public Transform cameraForCar;
    public float cameraDistance = 10;

    CameraSwitch switcher;

    public Vector3 rearCamDistance = Vector3.zero;

    float skidAudiolength;

    public Transform currentCheckPoint;

    // Use this for initialization
    void Start ()
    {
        SmoothFollow cam = GameObject.FindObjectOfType<SmoothFollow>();
        cam.target = transform;
        cam.enabled = true;

        switcher = FindObjectOfType<CameraSwitch>();
        switcher.dashboardCam = cameraForCar;
        switcher.distanceValue = cameraDistance;
        switcher.rearView.transform.localPosition = rearCamDistance;
        switcher.enabled = true;


        myRigidbody = GetComponent<Rigidbody>();

        //  Lower the center of mass to prevent the car tipping
        myRigidbody.centerOfMass = centerOfMass;

        carAudio = GetComponent<AudioSource>();

        carAudio.PlayOneShot(carStartSFX);

        // The looping engine sound starts only once the start clip has finished.
        Invoke("StartEngineSFX", carStartSFX.length);

        // Set 0.15 s shorter than the skid clip, so the next skid can begin just before the
        // previous one ends.
        skidAudiolength = carSkid.length - 0.15f;

        // An "SFX" preference of 0 disables the car's AudioSource.
        if (PlayerPrefs.GetInt("SFX",1) == 0)
            carAudio.enabled = false;
        else
            carAudio.enabled = true;

    }

    void StartEngineSFX()
    {
        carAudio.Play();
    }

    // Update is called once per frame
    void Update()
    {
        //  read the input and store it
        if (controllable)
        {
            GetInput();
        }

        //  Rotate the front and rear wheels according to the velocity
        Wheels();

        //  Make the joystick see the velocity of object
        if (myTouchControls)
            myTouchControls.velocity = localVelocity;

        EngineSound();

        SkidSound();

    }

    void SkidSound()
    {
        // A skid plays only when the sideways speed set in FixedUpdate is at least 6.5 and no skid
        // is running. isSkidding stays set until IsSkiddingSettter clears it after
        // skidAudiolength, so skids don't overlap.
        if (Mathf.Abs(slideSpeed) < 6.5f || isSkidding)
            return;

        isSkidding = true;
        carAudio.PlayOneShot(carSkid);
        Invoke("IsSkiddingSettter", skidAudiolength);
    }

    void IsSkiddingSettter()
    {
        isSkidding = false;
    }

    void EngineSound()
    {
        float gearSpeed = 0;

        // Picks the first gear whose threshold exceeds forward speed; if none does, gear keeps its
        // previous value. For example, with gears {10, 20, 30} at speed 15, gear is 1.
        for (int counter = 0; counter < gears.Length; counter++)
        {
            if (gears[counter] > Mathf.Abs(localVelocity.z))
            {
                gear = counter;
                break;
            }
        }

        // gearSpeed is the lower bound of the current gear. Pitch is (speed - gearSpeed) /
        // (maxSpeed - gearSpeed) + 1, so with the gears above, speed 15 and maxSpeed 50 it is 5/40
        // + 1 = 1.125, and it drops back each time a higher gear begins.
        if (gear == 0)
            gearSpeed = 0;
        else
            gearSpeed = gears[gear - 1];

        //  Sound pitch rises with the speed inside the current gear
        carAudio.pitch = (Mathf.Abs(localVelocity.z) - gearSpeed) / (maxSpeed - gearSpeed) + 1;
    }
	
    /// <summary>
    /// localVelocity is the velocity in the car's own axes: z is forward and x is sideways.
    /// </summary>
    void FixedUpdate()
    {
        //  Get the velocity of the car according to the ground
        localVelocity = transform.InverseTransformDirection(myRigidbody.velocity);

        //  Do the things when the car is grounded
        if (isGrounded)
        {
            //  Move the car when the max speed is not reached or when we go backwards and the reverse max speed is not reached
            if (localVelocity.magnitude < maxSpeed && localVelocity.z >= 0 || localVelocity.z < 0 && localVelocity.magnitude < reverseSpeed)
            {
                // Forward is flattened to the horizontal and normalized so a tilted car pushes
                // level. Multiplying by mass makes accelaration behave like an acceleration,
                // whatever the car weighs.
                Vector3 flattenForward = transform.TransformDirection(Vector3.forward);
                flattenForward = new Vector3(flattenForward.x, 0, flattenForward.z);
                flattenForward = Vector3.Normalize(flattenForward);

                flattenForward = flattenForward * movement.y * accelaration * myRigidbody.mass;
                myRigidbody.AddForce(flattenForward * Time.fixedDeltaTime);

                //  To prevent the sliding react immadiatly to the velocity make the speed smoothen the transition with Lerp
                float localGrip = Mathf.Lerp(100, grip, myRigidbody.velocity.magnitude * 0.02f);
                // The grip lerp runs from 100 at rest to grip at 50 units/s, since its t is speed
                // × 0.02; at 25 units/s with grip 70, localGrip is 85.
                Vector3 flatten = new Vector3(myRigidbody.velocity.x, 0, myRigidbody.velocity.z);

                //  Remove the sliding in the x axis (the axis is relative to the wheels)
                slideSpeed = 0;
                // slideSpeed is the horizontal velocity along the car's right axis. It is only
                // updated inside this branch and keeps its last value otherwise, which SkidSound
                // still reads.
                slideSpeed =  Vector3.Dot(transform.right, flatten);

                myRigidbody.AddForce(transform.right * -slideSpeed * myRigidbody.mass * localGrip * Time.fixedDeltaTime);
            }

            // Yaw torque is steerSpeed × input × mass × 800, applied only above 1.5 units/s.
            float steeringForce = movement.x;

            //  Invert the steering wgen the direction of the car is going backward
            if (localVelocity.z < 0)
            {
                // Reverses the turn direction while moving backward.
                steeringForce = -steeringForce;
            }

            //  Rotate the car
            Vector3 flattenTorque = transform.up * steerSpeed * steeringForce * myRigidbody.mass * 800;
            //  Don't let the car trun when it's not moving
            if (localVelocity.magnitude > 1.5f)
                myRigidbody.AddTorque(flattenTorque * Time.fixedDeltaTime);
        }
    }

    void GetInput()
    {
        
        // Mobile mode reads myTouchControls, so that reference must be assigned for this mode.
        switch (controlType)
        {
            case ControlTypes.PC:
                PCControls();
                break;
            case ControlTypes.Mobile:
                MobileControls();
                break;
        }


    }

    void PCControls()
    {
        movement = new Vector2(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"));
    }

    void MobileControls()
    {
        movement = myTouchControls.movement;
    }

    void Wheels()
    {
        foreach (Transform normalWheel in normalWheels)
        {
            // Spins each wheel by the forward speed in degrees every frame; this is not scaled by
            // frame time.
            normalWheel.Rotate( Vector3.right * localVelocity.z);
        }

        foreach (Transform steerWheel in steerWheels)
        {
            steerWheel.Rotate(Vector3.right * localVelocity.z);
            // Keeps the spin angle and sets the wheel's yaw to the input × 25 degrees, so full
            // input gives 25, minus its current z angle.
            steerWheel.localEulerAngles = new Vector3(steerWheel.localEulerAngles.x, movement.x * 25 - steerWheel.localEulerAngles.z, steerWheel.localEulerAngles.z);
        }

    }

    void OnCollisionStay(Collision other)
    {
        if (other.collider.tag == "Ground")
            isGrounded = true;
    }
    /// <summary>
    /// Leaving any Ground collider clears the flag, even while another ground collider still
    /// touches; OnCollisionStay sets it again on the next contact step.
    /// </summary>
    void OnCollisionExit(Collision other)
    {
        if (other.collider.tag == "Ground")
            isGrounded = false;
    }

    bool resetting;

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.tag == "Ground")
            isGrounded = true;

        // resetting makes repeated contacts within the 2.5 s delay trigger GameOver once.
        // ResetToCheckPoint clears it, but it returns early without clearing it when there is no
        // checkpoint.
        if (other.collider.tag == "Untouchable" && !resetting)
        {
            FindObjectOfType<GameManager>().GameOver("Touched");
            resetting = true;
            Invoke("ResetToCheckPoint", 2.5f);
        }
    }

    float skidCounter;
    bool isSkidding;
    public float slideSpeed;

    /// <summary>
    /// Marks the four bottom corners of the BoxCollider, center ± half size, in world space.
    /// </summary>
    void OnDrawGizmos()
    {
        Vector3[] wheelPositions = new Vector3[4];

        BoxCollider car = GetComponent<BoxCollider>();

        wheelPositions[0] = transform.TransformPoint(car.center + new Vector3(car.size.x, -car.size.y, car.size.z) * 0.5f);
        wheelPositions[1] = transform.TransformPoint(car.center + new Vector3(-car.size.x,-car.size.y,car.size.z) * 0.5f);
        wheelPositions[2] = transform.TransformPoint(car.center + new Vector3(-car.size.x,-car.size.y,-car.size.z) * 0.5f);
        wheelPositions[3] = transform.TransformPoint(car.center + new Vector3(car.size.x, -car.size.y, -car.size.z) * 0.5f);

        Gizmos.DrawSphere(wheelPositions[0], 0.5f);
        Gizmos.DrawSphere(wheelPositions[1], 0.5f);
        Gizmos.DrawSphere(wheelPositions[2], 0.5f);
        Gizmos.DrawSphere(wheelPositions[3], 0.5f);
    }

    /// <summary>
    /// Disabling the component stops Update and FixedUpdate until ResetToCheckPoint enables it
    /// again.
    /// </summary>
    public void ParkIt()
    {
        myRigidbody.velocity = Vector3.zero;
        this.enabled = false;
    }

    public void ResetToCheckPoint()
    {
        if (!currentCheckPoint)
            return;
        // Restores the checkpoint pose and control; the rigidbody's velocity is left as it is.
        transform.position = currentCheckPoint.position;
        transform.rotation = currentCheckPoint.rotation;
        controllable = true;
        this.enabled = true;
        resetting = false;
    }
}
