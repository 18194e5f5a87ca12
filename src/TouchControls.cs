using UnityEngine;

public class TouchControls : MonoBehaviour {

	public bool usesButtonsToSteer;	//if false, you can steer with a joystick

	public SteerWheel mySteerWheel;	//can be connected to a wheel image to rotate to go in same dierction as the finger is moving. Turn this off if the player should only steer with a one-time touch
	public bool usesSteerWheel = true;	//if false, the steerWheel is used as a joystick only
	[HideInInspector] 
	public Vector2 movement;	//X = Steering in range from -1 to 1,	Y = forward and backwards in range from -1 to 1

	[HideInInspector] 
	public int forwardState;	//forward, nothing or reverse
	[HideInInspector] 
	public int sideState;		//for steering left, right or nothing, when not using a joystick, but touch buttons

	public Animator dashboard;	//to control the steering wheel animation

	[HideInInspector] 
	public Vector3 velocity;

	public RectTransform speedNeedle;	//to rotate on the dashboard speedometer
	float maxSpeed = 50;	//max speed of the car to rotate the speed needle

	public float accelaratorSpeed = 5;

	void Start()
	{
		// Needs a CarControllerMobile in the scene; registers this script there and copies its
		// maxSpeed for the needle.
		FindObjectOfType<CarControllerMobile>().myTouchControls = this;	//tells the carController who is the TouchControls script
		maxSpeed = FindObjectOfType<CarControllerMobile>().maxSpeed;
	}
	
	void Update () 
	{
		if(mySteerWheel && usesSteerWheel)	//if using a steerWheel on the GUI
			movement = new Vector2(mySteerWheel.GetClampedValue(), movement.y);		//Get X from the steering wheel movement

		//For the dashboard with the animated steering wheel with hands
		if(dashboard)
			dashboard.SetFloat("SteerValue",movement.x);	

		// Each state eases Y toward its target by deltaTime times accelaratorSpeed; at 5, Y goes 0
		// to 1 in 0.2 seconds and 1 to -1 in 0.4. Any other state leaves Y unchanged.
		switch(forwardState)
		{
			case 0:	// No acceleration
				movement = new Vector2(movement.x, Mathf.MoveTowards(movement.y, 0, Time.deltaTime * accelaratorSpeed));
				break;
			case 1:	// forward
				movement = new Vector2(movement.x, Mathf.MoveTowards(movement.y, 1, Time.deltaTime * accelaratorSpeed));
				break;
			case 2:	// reverse
				movement = new Vector2(movement.x, Mathf.MoveTowards(movement.y, -1, Time.deltaTime * accelaratorSpeed));
				break;
		}

		// Runs after the wheel read, so when both are on, buttons ease X from the wheel's value.
		if(usesButtonsToSteer)	// if steering with touch buttons
		{
			switch(sideState)
			{
				case 0:	// do not steer
					movement = new Vector2(Mathf.MoveTowards(movement.x, 0, Time.deltaTime * accelaratorSpeed), movement.y);
					break;
				case 1:	// steer left
					movement = new Vector2(Mathf.MoveTowards(movement.x, -1, Time.deltaTime * accelaratorSpeed), movement.y);
					break;
				case 2:	// steer right
					movement = new Vector2(Mathf.MoveTowards(movement.x, 1, Time.deltaTime * accelaratorSpeed), movement.y);
					break;
			}
		}

		// Lerp clamps speeds above maxSpeed, so the needle stops at -116; with maxSpeed 50, a
		// speed of 25 gives 0 degrees. Abs makes reversing read the same.
		if(speedNeedle)	//if speedometer on the dashboard
			speedNeedle.rotation = Quaternion.Euler(new Vector3(0, 0, Mathf.Lerp(116, -116, Mathf.Abs(velocity.z/maxSpeed)) ));
	}


	//ForwardState
	public void Forward()	{forwardState = 1;}
	public void Reverse()	{forwardState = 2;}
	public void NoAccelator()	{forwardState = 0;}	// Only for the button, so coming off the button, it doenst reverse

	//SideState
	public void Left()	{sideState = 1;}
	public void Right()	{sideState = 2;}
	public void SideNoAccelator()	{sideState = 0;}	// Only for the button, so coming off the button, it doenst steer
}
