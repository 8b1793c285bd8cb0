/*
 * Flies the player's plane by turning input from the HControll singleton into rigidbody forces and
 * angular velocity. Start reads the "gamemode" preference and freezes the body. FixedUpdate
 * unfreezes it once Update's frame counter passes 40. From then on, each physics step raycasts
 * under the two front wheels to set onGround. It then calls doRotations, which damps motion, eases
 * engine power toward a throttle-driven target, pushes the plane forward and adds roll, pitch and
 * yaw. Update feeds the animator and, after BodyTrigger reports the finish at low speed, runs a
 * countdown that ends control and sets gameFinish. State is read and written through the static
 * instance set in Awake.
 */
using System.Linq;
using UnityEngine;

public class AirPlaneControl : MonoBehaviour
{
    #region General
    public Rigidbody body;
    public Rigidbody wheel_front_left;
    public Rigidbody wheel_front_right;
    //parts
    public Transform pivotBody;
    public Transform Wheels;
    [HideInInspector]
    public bool locked = true;
    public Vector3 InWheelPos;
    public Vector3 OutWheelPos;
    public Transform finishPoint;
    #endregion

    #region Physics
    private RaycastHit hit;
    //general speed
    [HideInInspector]
    public float forwardSpeed = 0;
    /// <summary>
    /// Caps forwardSpeed only for the tail pitch figures at the end of doRotations.
    /// </summary>
    private float maxSpeed = 6.0F;
    //force
    private float forwardForce = 600.0F;
    // after finish count down
    private float timeAllowed = 5.0F;
    /// <summary>
    /// After the finish, each Update call subtracts 0.025, so 5 seconds' worth reaches 0 after 200
    /// calls.
    /// </summary>
    private float timeLeft = 5.0F;

    #endregion

    #region Graphical
    public GameObject trail1;
    public GameObject trail2;
    #endregion

    public bool isControllable = true;
    private int frameCount = 0;
    private bool lastThrottleDown = false;
    private bool paused = false;
    private bool lastOnGround = false;
    public bool onGround = false;
    private int timeOffGround = 0;

    private float enginePercent = 0;
    private float engineTarg = 0;
    /// <summary>
    /// Forward speed that must be exceeded before brake reverses the engine in the air or nose-down
    /// pitch works on the ground.
    /// </summary>
    private float takeOffSpeedAllow = 30f;
	/// <summary>
	/// Assigned in Awake; isFine, Update and FixedUpdate go through it, so with one plane it is
	/// this same object.
	/// </summary>
	public static AirPlaneControl instanceAirPlaneControl;
    private int gamemodeactual;
    [HideInInspector]
    public bool gameFinish = false;
	
	public bool isFine ()
	{
		return instanceAirPlaneControl.isControllable;
	}

	void Awake()
	{
		instanceAirPlaneControl = this; 
	}

    void Start()
    {
        gamemodeactual = PlayerPrefs.GetInt("gamemode");
        Debug.Log(gamemodeactual);
        if (gamemodeactual == 0)
        {
            finishPoint = GameObject.Find("finishArea").transform;
        }
        else
        {
            // Other modes use a new empty object at the world origin, so the wheel distance check
            // in FixedUpdate measures from the origin.
            finishPoint = new GameObject().transform;
        }
        animator = pivotBody.GetComponent<Animator>();
		trail1.SetActive(false);
		trail2.SetActive(false);
		// The plane starts frozen and uncontrollable; FixedUpdate releases it once frameCount
		// exceeds 40.
		body.constraints = RigidbodyConstraints.FreezeAll;
		instanceAirPlaneControl.isControllable = false;
		locked = true;
    }

    void Update()
    {
        animator.SetFloat("Vertical", HControll.instanceHControll.vertAmount);
        animator.SetFloat("horizontal", HControll.instanceHControll.horzAmount);

        if (instanceAirPlaneControl.isControllable == true)
        {
			if (BodyTrigger.instanceBodyTrigger.finish && instanceAirPlaneControl.forwardSpeed < 15.0f)
			{
				afterFinishTimer();

				// The exact comparison with 0 works because afterFinishTimer clamps timeLeft to 0.
				if (instanceAirPlaneControl.timeLeft == 0)
				{
					instanceAirPlaneControl.isControllable = false;
                    gameFinish = true;
				}
			}
        }

        // Counts Update calls; FixedUpdate reads it to decide when to unlock the plane.
        frameCount++;
    }
    public void pause()
    {
        // A time scale of 0 stops physics steps; the paused flag also makes FixedUpdate skip all
        // control work.
        Time.timeScale = 0;
		if(instanceAirPlaneControl != null)
        instanceAirPlaneControl.paused = true;
    }

    public void unpause()
    {
        Time.timeScale = 1;
		if(instanceAirPlaneControl != null)
        instanceAirPlaneControl.paused = false;
    }

    void afterFinishTimer()
    {
		if (instanceAirPlaneControl.timeAllowed > 0)
        {
			// The step is per call and not per second, so the countdown length depends on the
			// frame rate.
			instanceAirPlaneControl.timeLeft = instanceAirPlaneControl.timeLeft - 0.025f;
			if (instanceAirPlaneControl.timeLeft < 0)
            {
				instanceAirPlaneControl.timeLeft = 0;
				instanceAirPlaneControl.forwardSpeed = 0.0f;
            }
        }
    }

    void FixedUpdate()
    {
        if (Wheels != null)
        {
            // Wheels are extended in mode 0 while on the ground, or anywhere within 350 units of
            // finishPoint; otherwise they are retracted by 0.02 per step, so a 1-unit travel takes
            // 50 steps.
            if ((gamemodeactual == 0 && onGround == true) ||  Vector3.Distance(transform.position, finishPoint.position) < 350)
            {
                Wheels.localPosition = Vector3.MoveTowards(Wheels.localPosition, OutWheelPos, 0.02f);
            }
            else
            {
                Wheels.localPosition = Vector3.MoveTowards(Wheels.localPosition, InWheelPos, 0.02f);
            }
        }

        // At a forward speed of 100, pitch is 100/500+0.5 = 0.7 and volume is 100/300+0.5 ≈ 0.83.
        audio.pitch = (forwardSpeed / 500) + 0.5f;
        audio.volume = (forwardSpeed / 300 ) + 0.5f;

        if (onGround == true)
        {
            GameObject.Find("MainCamera").GetComponent<Camera>().nearClipPlane = 0.3f;
        }
        else
        {
            GameObject.Find("MainCamera").GetComponent<Camera>().nearClipPlane = 2.0f;
        }

		if(!paused)
        {
			// One-time unlock: both flags flip together, so this branch runs only until the frame
			// threshold has passed.
			if(locked == true && instanceAirPlaneControl.isControllable == false)
            {
                if (frameCount > 40)
				{
					locked = false;
					instanceAirPlaneControl.isControllable = true;
					body.constraints = RigidbodyConstraints.None;
                }
            }
            bool goodToGo = isFine();
			//if it is controlled do plane
			if (goodToGo)
            {
				//starting do control
                onGround = false;
                // Casts down along the body's own down axis for half the wheel collider height
                // plus 0.2; a hit under either wheel counts as ground.
                if (Physics.Raycast(wheel_front_left.position, -body.transform.up, out hit, wheel_front_left.collider.bounds.extents.y + 0.2f))
                {
                    onGround = true;
                }
                if (Physics.Raycast(wheel_front_right.position, -body.transform.up, out hit, wheel_front_right.collider.bounds.extents.y + 0.2f))
                {
                    onGround = true;
                }
				doRotations(goodToGo);
				
                if (!onGround)
                {
                    timeOffGround++;
                }
                else
                {
                    timeOffGround = 0;
                }
             
				// Set after doRotations, so adaptPlane inside it compares this step's ground state
				// with the previous step's.
				lastOnGround = onGround;
				// Trails switch only on edges of the throttle key: off when it is released, on
				// when it is first pressed.
				if(lastThrottleDown == true && HControll.instanceHControll.throttleDown == false)
                {
					trail1.SetActive(false);
					trail2.SetActive(false);
                }
				if(HControll.instanceHControll.throttleDown == true && lastThrottleDown == false)
                {
					trail1.SetActive(true);
					trail2.SetActive(true);
                }
            }
            else //if disabled enableit
            {
                // While not controllable, the plane is only damped; no engine or steering input is
                // applied.
                adaptPlane();
            }
			// Updated even when not controllable, so an edge spanning the unlock is not seen as a
			// fresh press.
			lastThrottleDown = HControll.instanceHControll.throttleDown;
        }
    }

    /// <summary>
    /// Multiplies angular velocity by 0.8 every step, and velocity by 0.94 when grounded on two
    /// steps in a row or 0.95 otherwise; for example, 10 units/s becomes 9.5 after one airborne
    /// step.
    /// </summary>
    void adaptPlane()
    {

        //do correct rotation if on or off
        if (onGround == true && lastOnGround == true)
        {
            body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity = body.velocity * 0.94f;
        }
        else
        {
            body.angularVelocity = body.angularVelocity * 0.8f;
			body.velocity = body.velocity * 0.95f;
        }
    }
    /// <summary>
    /// Per-step flight model: it damps, updates engine power, applies thrust, adds steering and
    /// levelling torques, and stores forwardSpeed for the finish and brake checks.
    /// </summary>
    void doRotations(bool goodToGo = true)
    {
        adaptPlane();

        //first, get our clamped engine power, to the fourth, which we'll use later
        float clampedEngPower = Mathf.Clamp(enginePercent * enginePercent * enginePercent * enginePercent,0,0.45f);
        //and the yaw, pitch and roll speeds respectively
        float yawSpeed = (0.35f)*clampedEngPower;
        float pitchSpeed = (0.15f)*clampedEngPower;
        float rollSpeed = (0.25f)*clampedEngPower;
        //now get the engine percent up to the target percentage
        if (engineTarg != 0)
            enginePercent += (engineTarg - enginePercent) / 300;
        else if (enginePercent > 0.55f)
        {
            if (engineTarg < enginePercent)
            {
                enginePercent += (engineTarg - enginePercent) / 100;
            }
            else
            {
                enginePercent += (engineTarg - enginePercent) / 400;
            }
        }
        else if (enginePercent > 0.1f)
            enginePercent += (engineTarg - enginePercent) / 50;
        else
            enginePercent = 0;
        //control direction, aka YAW
		if (onGround == false || instanceAirPlaneControl.isControllable == true)
        {
            //if on the ground, do a normal amount of rotation
            if (onGround == true)
            {
                //if we're on the ground, set it to 0
                engineTarg = 0.0f;
                //set if going FORWARD by checking up key
				if (HControll.instanceHControll.throttleDown == true)
                {
                    // Brake is checked after throttle, so it wins when both are held; the result
                    // is then scaled by throttleAmount.
                    engineTarg = 1.1f;
                }
                //if we are going backwards, set it that way
				if (HControll.instanceHControll.brakeDown == true)
                {
                    engineTarg = -1.10f;
                }
				engineTarg = engineTarg * HControll.instanceHControll.throttleAmount;
            }
            //if in the air, give up... or give up on controls
            else
            {
				float throttleBoost = 3.5f;
				throttleBoost = throttleBoost * HControll.instanceHControll.throttleAmount;
                // In the air the target never drops below 0.65; a throttleAmount of 0.1 gives
                // 0.65+0.35 = 1.0.
                engineTarg = 0.65f + throttleBoost;
				if (HControll.instanceHControll.brakeDown == true && instanceAirPlaneControl.forwardSpeed > instanceAirPlaneControl.takeOffSpeedAllow)
                {
                    engineTarg = -1.10f;
                }
            }

            //actually apply force
            Vector3 forceVector = body.transform.forward * Time.fixedDeltaTime * forwardForce * enginePercent;
            body.AddForce(forceVector);
        }

        // Roll angle is normalized to (-180, 180] so the ±15 limits below work on both sides.
        float newZEulerAngle = fixDegrees(body.transform.localEulerAngles.z);

		if (HControll.instanceHControll.leftDown == true)
        {
            if (onGround == false)
            {

                // Roll torque is added only while the roll stays under 15 degrees in this
                // direction; pitch and yaw torque are still applied.
                if (newZEulerAngle < 15)
                {
                    body.angularVelocity += Quaternion.identity * (body.transform.forward * rollSpeed * Mathf.Abs(HControll.instanceHControll.horzAmount));
                }
                body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchSpeed * 0.1f * Mathf.Abs(HControll.instanceHControll.horzAmount));
                if (validYaw())
                {
                    body.angularVelocity += Quaternion.identity * (Vector3.up * -yawSpeed * 0.5f * Mathf.Abs(HControll.instanceHControll.horzAmount));
                }

            }
            else
            {
                float dir = 1f;
                if (enginePercent < 0)
                    dir = -1f;
                // On the ground, steering turns about world up with strength capped at
                // |enginePercent| 0.2, and dir flips it while reversing.
                body.angularVelocity += Quaternion.identity * (dir * Vector3.up * -0.3f * Mathf.Clamp(Mathf.Abs(enginePercent),0,0.2f));
            }

        }
		if (HControll.instanceHControll.rightDown == true)
        {
            if (onGround == false)
            {
                /* --fixed amount along roll axis-- */
                if (newZEulerAngle > -15)
                {
                    body.angularVelocity += Quaternion.identity * (body.transform.forward * -rollSpeed * Mathf.Abs(HControll.instanceHControll.horzAmount));
                }

                /* --fixed amount along pitch axis-- */
                body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchSpeed * 0.1f * Mathf.Abs(HControll.instanceHControll.horzAmount));

                if (validYaw())
                {
                    body.angularVelocity += Quaternion.identity * (Vector3.up * -yawSpeed * -0.5f * Mathf.Abs(HControll.instanceHControll.horzAmount));
                }
            }
            else
            {
                float dir = 1f;
                if (enginePercent < 0)
                    dir = -1f;
                body.angularVelocity += Quaternion.identity * (dir * Vector3.up * 0.3f * Mathf.Clamp(Mathf.Abs(enginePercent), 0, 0.2f));
            }
        }
        //control pitch, aka PITCH
		if (onGround == false || BodyTrigger.instanceBodyTrigger.finish == false)
        {
			// Nose-up input works only in the air and only while the pitch angle is below 25.
			if (onGround == false && HControll.instanceHControll.upDown == true && getPitchDegrees() < 25)
            {
                /* --fixed amount along pitch axis-- */

                body.angularVelocity += Quaternion.identity * (body.transform.right * pitchSpeed * Mathf.Abs(HControll.instanceHControll.vertAmount));
            }
        }
		if (onGround == false || BodyTrigger.instanceBodyTrigger.finish == false)
        {
            if (onGround == true)
            {
				// On the ground, nose-down pitch is allowed only above takeOffSpeedAllow and while
				// the pitch angle is above -25.
				if (HControll.instanceHControll.downDown == true && getPitchDegrees() > -25 && instanceAirPlaneControl.forwardSpeed > instanceAirPlaneControl.takeOffSpeedAllow)
                {
                    /* --fixed amount along pitch axis-- */
                    body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchSpeed * Mathf.Abs(HControll.instanceHControll.vertAmount));
                }
            }
            else
            {
				if (HControll.instanceHControll.downDown == true && getPitchDegrees() > -25)
                {
                    /* --fixed amount along pitch axis-- */
                    body.angularVelocity += Quaternion.identity * (body.transform.right * -pitchSpeed * Mathf.Abs(HControll.instanceHControll.vertAmount));
                }
            }
        }
        //control roll
        float rollDegrees = getRollDegrees();
        float pitchDegrees = getPitchDegrees();
		// With no direction key held, roll and pitch drift back toward level. Angles within ±2
		// degrees are left alone. Otherwise the angle/180 ratio is raised to ±0.1 when its size is
		// under 0.2, so roll 10° gives 0.056 → 0.1, while 90° keeps 0.5.
		if (HControll.instanceHControll.leftDown == false && HControll.instanceHControll.rightDown == false && HControll.instanceHControll.upDown == false && HControll.instanceHControll.downDown == false)
        {

            if (rollDegrees < -2 || rollDegrees > 2)
            {
                float rollPercent = rollDegrees / 180;
                if (rollPercent < 0 && rollPercent > -0.2f)
                    rollPercent = -0.1f;
                if (rollPercent > 0 && rollPercent < 0.2f)
                    rollPercent = 0.1f;
                body.angularVelocity += Quaternion.identity * (body.transform.forward * 1f * -rollPercent);
            }
            if (pitchDegrees < -2 || pitchDegrees > 2)
            {
                float pitchPercent = pitchDegrees / 180;
                if (pitchPercent < 0 && pitchPercent > -0.2f)
                    pitchPercent = -0.1f;
                if (pitchPercent > 0 && pitchPercent < 0.2f)
                    pitchPercent = 0.1f;
                body.angularVelocity += Quaternion.identity * (body.transform.right * 0.1f * -pitchPercent);
            }
        }

        // get the species speed in frame of reference of the player body
        Vector3 tempLocalVelocity = body.transform.InverseTransformDirection(body.velocity);

        // set the forward speed to measure speed across
		instanceAirPlaneControl.forwardSpeed = tempLocalVelocity.z;


        // get the absolute forward speed
        float kmh = instanceAirPlaneControl.forwardSpeed;
        if (kmh > maxSpeed)
            kmh = maxSpeed;

        // use the relative speed to determine how many degrees the tailwind is off from up, and the amount of pitch
        // NOTE: Not to be realistic, but to add a little bit of fun in here for those who don't want to nose dive...
        float tailDegreesOff = (kmh / maxSpeed);
        float tailPitch = tailDegreesOff * 9.8f * enginePercent * 10;
        if (tailPitch > 9.8f)
            tailPitch = 9.8f;
    }


    /// <summary>
    /// Maps any angle to (-180, 180]: 350 becomes -10, -30 goes up to 330 and back to -30, and 360
    /// ends as 0.
    /// </summary>
    float fixDegrees(float iVal)
    {
        float retVal = iVal;
        for (; retVal < 0; retVal += 360);
        for (; retVal > 360; retVal -= 360);
        if (retVal > 180)
            retVal -= 360;
        return retVal;
    }

    public bool validPitch()
    {
        return true;
    }

    public bool validYaw()
    {
        // Yaw is normalized with the same (-180, 180] mapping as roll and pitch.
        float fixedDeg = fixDegrees(body.transform.localEulerAngles.y);
        return (Mathf.Abs(fixedDeg) < 180);
    }

    public float getRollDegrees()
    {
        return fixDegrees(body.transform.localEulerAngles.z);
    }

    public float getPitchDegrees()
    {
        return fixDegrees(body.transform.localEulerAngles.x);
    }
    /// <summary>
    /// Fetched from pivotBody in Start and fed the stick axes every Update.
    /// </summary>
    protected Animator animator;
}
