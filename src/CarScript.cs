/*
 * Drives a four-wheel physics car from player input and adds dust and engine sound that follow its
 * speed. Awake finds the lap manager, the touch input, the wheel colliders and the dust emitters
 * by scene object name. Start sets up the rigidbody, the friction and brake values and the saved
 * settings. On each physics step FixedUpdate reads input, sets motor, brake and steering values on
 * the wheels, then runs the effect methods. CurrentSpeed is worked out at the start of that step
 * and read later by the effect methods. Desktop builds read Unity input axes; Android reads touch
 * pedals plus tilt or an on-screen wheel.
 */
using System;
using UnityEngine;

[Serializable]
public class CarScript : MonoBehaviour
{
	public LapTimeManagerScript LapTimeManager;
	public TouchInputScript TouchInput;
	public GUIText fps;
	public WheelCollider WheelColliderFL;
	public WheelCollider WheelColliderFR;
	public WheelCollider WheelColliderRL;
	public WheelCollider WheelColliderRR;
	public ParticleEmitter WheelDustRCenter;
	public ParticleEmitter WheelDustFL;
	public ParticleEmitter WheelDustFR;
	public ParticleEmitter WheelDustRL;
	public ParticleEmitter WheelDustRR;
	public Transform SkidmarkPrefab;
	private Transform WheelSkidmarkFL;
	private Transform WheelSkidmarkFR;
	private Transform WheelSkidmarkRL;
	private Transform WheelSkidmarkRR;
	public float CurrentSpeed;
	private bool IsBraking;
	private float MaxBrakeTorque;
	private float BrakeTorqueWhenNoInput;
	private bool IsBackwarding;
	public float MotorTorqueDefault;
	public float MotorTorque;
	public float MotorTorqueReverse;
	public float TurningAmount;
	private float EngineTorque;
	private float MaxBackwardSpeed;
	private float CenterOfMassX;
	private float CenterOfMassY;
	private float CenterOfMassZ;
	public float Velocity;
	public float RigidbodyVelocityLimiterDefault;
	public float RigidbodyVelocityLimiter;
	public float WheelColliderFLSidewaysFrictionStiffness;
	public float WheelColliderFRSidewaysFrictionStiffness;
	public float WheelColliderRLSidewaysFrictionStiffness;
	public float WheelColliderRRSidewaysFrictionStiffness;
	private float WheelColliderFLSuspensionDistance;
	private float WheelColliderFRSuspensionDistance;
	private float WheelColliderRLSuspensionDistance;
	private float WheelColliderRRSuspensionDistance;
	private bool Up;
	private bool Down;
	private bool Left;
	private bool Right;
	public AudioSource AudioSourceEngine;
	public AudioSource CrashAudioSource;
	public AudioSource BrakingAudioSource;
	public AudioSource AudioSourceRoad;
	/// <summary>
	/// Static, so every car instance shares one value; NonSerialized keeps it out of the inspector
	/// and saved data.
	/// </summary>
	[NonSerialized]
	public static int NextWaypointIndex;
	public Transform TransformOfTheNextWaypoint;
	public float DistanceToTheNextWaypoint;
	private float WheelColliderFrontMassDefault;
	private float WheelColliderRearMassDefault;
	private float TerrainSpeedDecrementMultiplier;
	private int SteeringMode;
	private int SFXOn;
	private bool CarIsOnTerrain;
	private bool DoTireDustTrail;
	private bool DoSkidmarkTrail;
	public GUIText teksti;

	/// <summary>
	/// Each object named here must exist in the scene, because GameObject.Find returns null for a
	/// missing name and the GetComponent call chained onto it then throws.
	/// </summary>
	public virtual void Awake()
	{
		LapTimeManager = (LapTimeManagerScript) GameObject.Find("LapTimeManager").GetComponent(typeof(LapTimeManagerScript));
		TouchInput = (TouchInputScript) GameObject.Find("TouchInput").GetComponent(typeof(TouchInputScript));
		WheelColliderFL = (WheelCollider) GameObject.Find("WheelColliderFL").GetComponent(typeof(WheelCollider));
		WheelColliderFR = (WheelCollider) GameObject.Find("WheelColliderFR").GetComponent(typeof(WheelCollider));
		WheelColliderRL = (WheelCollider) GameObject.Find("WheelColliderRL").GetComponent(typeof(WheelCollider));
		WheelColliderRR = (WheelCollider) GameObject.Find("WheelColliderRR").GetComponent(typeof(WheelCollider));
		// The flag is set just before it is tested, so the dust emitters are always looked up
		// here.
		DoTireDustTrail = true;
		if (DoTireDustTrail)
		{
			WheelDustFL = (ParticleEmitter) GameObject.Find("WheelDustFL").GetComponent(typeof(ParticleEmitter));
			WheelDustFR = (ParticleEmitter) GameObject.Find("WheelDustFR").GetComponent(typeof(ParticleEmitter));
			WheelDustRL = (ParticleEmitter) GameObject.Find("WheelDustRL").GetComponent(typeof(ParticleEmitter));
			WheelDustRR = (ParticleEmitter) GameObject.Find("WheelDustRR").GetComponent(typeof(ParticleEmitter));
		}
		// With the flag false, no skidmark prefab is loaded, and Start creates no skidmark
		// instances either.
		DoSkidmarkTrail = false;
		if (DoSkidmarkTrail)
			SkidmarkPrefab = (Transform) Resources.Load("SkidmarkTarmacPrefab", typeof(Transform));
	}

	/// <summary>
	/// Start runs after Awake, so the wheel colliders found there can be read here.
	/// </summary>
	public virtual void Start()
	{
		CenterOfMassX = 0f;
		// Moving the centre of mass 0.75 units below the body origin makes the car harder to roll
		// over in turns.
		CenterOfMassY = -0.75f;
		CenterOfMassZ = 0f;
		rigidbody.centerOfMass = new Vector3(CenterOfMassX, CenterOfMassY, CenterOfMassZ);
		TerrainSpeedDecrementMultiplier = 1.2f;
		// Saves the starting wheel masses from the front-left and rear-left colliders; the
		// right-hand wheels are assumed to match.
		WheelColliderFrontMassDefault = WheelColliderFL.mass;
		WheelColliderRearMassDefault = WheelColliderRL.mass;
		MaxBackwardSpeed = -30f;
		MaxBrakeTorque = 500f;
		BrakeTorqueWhenNoInput = 150f;
		// The per-step drag in FixedUpdate divides by this limiter, so it starts from the
		// inspector default.
		RigidbodyVelocityLimiter = RigidbodyVelocityLimiterDefault;
		// WheelFrictionCurve is a struct, so each curve is copied, changed and assigned back;
		// changing the copy alone would do nothing.
		WheelFrictionCurve frictionFL = WheelColliderFL.sidewaysFriction;
		frictionFL.stiffness = WheelColliderFLSidewaysFrictionStiffness;
		WheelColliderFL.sidewaysFriction = frictionFL;
		WheelFrictionCurve frictionFR = WheelColliderFR.sidewaysFriction;
		frictionFR.stiffness = WheelColliderFRSidewaysFrictionStiffness;
		WheelColliderFR.sidewaysFriction = frictionFR;
		WheelFrictionCurve frictionRL = WheelColliderRL.sidewaysFriction;
		frictionRL.stiffness = WheelColliderRLSidewaysFrictionStiffness;
		WheelColliderRL.sidewaysFriction = frictionRL;
		WheelFrictionCurve frictionRR = WheelColliderRR.sidewaysFriction;
		frictionRR.stiffness = WheelColliderRRSidewaysFrictionStiffness;
		WheelColliderRR.sidewaysFriction = frictionRR;
		if (DoSkidmarkTrail)
		{
			WheelSkidmarkFL = (Transform) Instantiate(SkidmarkPrefab, WheelColliderFL.transform.position, WheelColliderFL.transform.rotation);
			WheelSkidmarkFR = (Transform) Instantiate(SkidmarkPrefab, WheelColliderFR.transform.position, WheelColliderFR.transform.rotation);
			WheelSkidmarkRL = (Transform) Instantiate(SkidmarkPrefab, WheelColliderRL.transform.position, WheelColliderRL.transform.rotation);
			WheelSkidmarkRR = (Transform) Instantiate(SkidmarkPrefab, WheelColliderRR.transform.position, WheelColliderRR.transform.rotation);
		}
		// Reads the saved steering mode, with the wheel mode as default, and the sound flag, where
		// 1 means on and is the default.
		SteeringMode = PlayerPrefs.GetInt("Steering", SteeringModeType.Wheel);
		SFXOn = PlayerPrefs.GetInt("SFX", 1);
	}

	public virtual void Update()
	{
	}

	public virtual void OnTriggerEnter(Collider other)
	{
	}

	public virtual void FixedUpdate()
	{
		// While the starting lights are on, only the rear wheels are braked, and speed, drag,
		// input and effects are all skipped for that step.
		if (LapTimeManagerScript.UseStartingLights && LapTimeManager.StartingLightsAreOn)
		{
			WheelColliderRL.brakeTorque = MaxBrakeTorque;
			WheelColliderRR.brakeTorque = MaxBrakeTorque;
		}
		else
		{
			WheelColliderRL.brakeTorque = 0f;
			WheelColliderRR.brakeTorque = 0f;
			// Speed comes from rear-left wheel spin: circumference (2π·r) times revolutions per
			// hour (rpm·60) divided by 1000, then times 1.6. With radius 0.4 and rpm 500 this
			// gives 2.513·30·1.6 ≈ 120.6. A wheel turning backward gives a negative value, which
			// the braking tests below rely on.
			CurrentSpeed = 6.28318548f * WheelColliderRL.radius * (WheelColliderRL.rpm * 60f / 1000f) * 1.6f;
			Velocity = rigidbody.velocity.sqrMagnitude;
			// Drag grows with the square of speed: at 20 m/s the squared speed is 400, so with a
			// limiter of 200 the drag is 2. The limiter therefore sets how fast the top speed is
			// capped.
			rigidbody.drag = Velocity / RigidbodyVelocityLimiter;
			if (Application.platform != RuntimePlatform.Android)
			{
				float steeringModifier = 1.0f;
				Up = Input.GetAxis("Vertical") > 0f;
				Down = Input.GetAxis("Vertical") < 0f;
				// With no throttle input the motors are released here, and the brakes are set
				// further down.
				if (!Up && !Down)
				{
					WheelColliderFL.motorTorque = 0f;
					WheelColliderFR.motorTorque = 0f;
					WheelColliderRL.motorTorque = 0f;
					WheelColliderRR.motorTorque = 0f;
				}
				if (Up)
				{
					// Pressing forward while the car rolls backward (negative speed) counts as
					// braking, not as driving forward.
					IsBraking = CurrentSpeed >= 0f ? false : true;
					WheelColliderFL.motorTorque = MotorTorque;
					WheelColliderFR.motorTorque = MotorTorque;
					WheelColliderRL.motorTorque = MotorTorque;
					WheelColliderRR.motorTorque = MotorTorque;
				}
				else if (Down)
				{
					// Pressing back while the car still moves forward counts as braking; at zero
					// or negative speed it drives in reverse.
					IsBraking = CurrentSpeed <= 0f ? false : true;
					WheelColliderFL.motorTorque = MotorTorqueReverse;
					WheelColliderFR.motorTorque = MotorTorqueReverse;
					WheelColliderRL.motorTorque = MotorTorqueReverse;
					WheelColliderRR.motorTorque = MotorTorqueReverse;
				}
				// When neither key is held, IsBraking keeps its value from the last step that had
				// input, so this block can still apply full brakes until the override below.
				if (IsBraking)
				{
					WheelColliderFL.brakeTorque = MaxBrakeTorque;
					WheelColliderFR.brakeTorque = MaxBrakeTorque;
					WheelColliderRL.brakeTorque = MaxBrakeTorque;
					WheelColliderRR.brakeTorque = MaxBrakeTorque;
				}
				else if (!IsBraking)
				{
					WheelColliderFL.brakeTorque = 0f;
					WheelColliderFR.brakeTorque = 0f;
					WheelColliderRL.brakeTorque = 0f;
					WheelColliderRR.brakeTorque = 0f;
				}
				// This comes after the braking block on purpose: with no input the wheels always
				// end the step with the light coasting brake, whatever IsBraking was.
				if (!Up && !Down)
				{
					WheelColliderFL.brakeTorque = BrakeTorqueWhenNoInput;
					WheelColliderFR.brakeTorque = BrakeTorqueWhenNoInput;
					WheelColliderRL.brakeTorque = BrakeTorqueWhenNoInput;
					WheelColliderRR.brakeTorque = BrakeTorqueWhenNoInput;
				}
				// The horizontal axis runs from -1 to 1, so a TurningAmount of 20 and an axis of
				// -0.5 give a steer angle of -10 degrees. Only the front wheels steer.
				WheelColliderFL.steerAngle = TurningAmount * steeringModifier * Input.GetAxis("Horizontal");
				WheelColliderFR.steerAngle = TurningAmount * steeringModifier * Input.GetAxis("Horizontal");
				// The front tyres grip 30% more sideways while braking, then go back to their base
				// stiffness when not braking.
				if (IsBraking)
				{
					WheelFrictionCurve frictionFL = WheelColliderFL.sidewaysFriction;
					frictionFL.stiffness = WheelColliderFLSidewaysFrictionStiffness * 1.3f;
					WheelColliderFL.sidewaysFriction = frictionFL;
					WheelFrictionCurve frictionFR = WheelColliderFR.sidewaysFriction;
					frictionFR.stiffness = WheelColliderFRSidewaysFrictionStiffness * 1.3f;
					WheelColliderFR.sidewaysFriction = frictionFR;
				}
				else if (!IsBraking)
				{
					WheelFrictionCurve frictionFL = WheelColliderFL.sidewaysFriction;
					frictionFL.stiffness = WheelColliderFLSidewaysFrictionStiffness;
					WheelColliderFL.sidewaysFriction = frictionFL;
					WheelFrictionCurve frictionFR = WheelColliderFR.sidewaysFriction;
					frictionFR.stiffness = WheelColliderFRSidewaysFrictionStiffness;
					WheelColliderFR.sidewaysFriction = frictionFR;
				}
			}
			if (Application.platform == RuntimePlatform.Android)
			{
				float touchinputangle = 0f;
				// In tilt mode the device's sideways acceleration is used directly as the steering
				// factor. Gas and brake still come from the touch pedals.
				if (SteeringMode == SteeringModeType.Tilt)
				{
					touchinputangle = Input.acceleration.x;
					Up = TouchInput.GasPedalTouched;
					Down = TouchInput.BrakePedalTouched;
					if (Input.acceleration.x < 0)
					{
						Left = true;
						Right = false;
					}
					else
					{
						Left = false;
						Right = true;
					}
				}
				else if (SteeringMode == SteeringModeType.Wheel)
				{
					touchinputangle = TouchInput.TurningRatio;
					Up = TouchInput.GasPedalTouched;
					Down = TouchInput.BrakePedalTouched;
					// Zero steering input counts as Right; both branches below set the same angle
					// anyway.
					if (touchinputangle < 0)
					{
						Left = true;
						Right = false;
					}
					else
					{
						Left = false;
						Right = true;
					}
				}
				// From here the torque and brake rules are the same as on desktop, but the pedals
				// come from the touch input.
				if (!Up && !Down)
				{
					WheelColliderFL.motorTorque = 0f;
					WheelColliderFR.motorTorque = 0f;
					WheelColliderRL.motorTorque = 0f;
					WheelColliderRR.motorTorque = 0f;
				}
				if (Up)
				{
					IsBraking = CurrentSpeed >= 0f ? false : true;
					WheelColliderFL.motorTorque = MotorTorque;
					WheelColliderFR.motorTorque = MotorTorque;
					WheelColliderRL.motorTorque = MotorTorque;
					WheelColliderRR.motorTorque = MotorTorque;
				}
				else if (Down)
				{
					IsBraking = CurrentSpeed <= 0f ? false : true;
					WheelColliderFL.motorTorque = MotorTorqueReverse;
					WheelColliderFR.motorTorque = MotorTorqueReverse;
					WheelColliderRL.motorTorque = MotorTorqueReverse;
					WheelColliderRR.motorTorque = MotorTorqueReverse;
				}
				if (IsBraking)
				{
					WheelColliderFL.brakeTorque = MaxBrakeTorque;
					WheelColliderFR.brakeTorque = MaxBrakeTorque;
					WheelColliderRL.brakeTorque = MaxBrakeTorque;
					WheelColliderRR.brakeTorque = MaxBrakeTorque;
				}
				else if (!IsBraking)
				{
					WheelColliderFL.brakeTorque = 0f;
					WheelColliderFR.brakeTorque = 0f;
					WheelColliderRL.brakeTorque = 0f;
					WheelColliderRR.brakeTorque = 0f;
				}
				if (!Up && !Down)
				{
					WheelColliderFL.brakeTorque = BrakeTorqueWhenNoInput;
					WheelColliderFR.brakeTorque = BrakeTorqueWhenNoInput;
					WheelColliderRL.brakeTorque = BrakeTorqueWhenNoInput;
					WheelColliderRR.brakeTorque = BrakeTorqueWhenNoInput;
				}
				// The steer angle is TurningAmount times the touch or tilt factor. The Left and
				// Right flags only decide whether an angle is applied, not its sign.
				if (Left)
				{
					WheelColliderFL.steerAngle = TurningAmount * touchinputangle;
					WheelColliderFR.steerAngle = TurningAmount * touchinputangle;
				}
				if (Right)
				{
					WheelColliderFL.steerAngle = TurningAmount * touchinputangle;
					WheelColliderFR.steerAngle = TurningAmount * touchinputangle;
				}
				if (!Left && !Right)
				{
					WheelColliderFL.steerAngle = 0f;
					WheelColliderFR.steerAngle = 0f;
				}
				// On Android the front grip is raised 15% whenever the gas is not held, not just
				// when braking as on desktop.
				if (!Up)
				{
					WheelFrictionCurve frictionFL = WheelColliderFL.sidewaysFriction;
					frictionFL.stiffness = WheelColliderFLSidewaysFrictionStiffness * 1.15f;
					WheelColliderFL.sidewaysFriction = frictionFL;
					WheelFrictionCurve frictionFR = WheelColliderFR.sidewaysFriction;
					frictionFR.stiffness = WheelColliderFRSidewaysFrictionStiffness * 1.15f;
					WheelColliderFR.sidewaysFriction = frictionFR;
				}
				else if (Up)
				{
					WheelFrictionCurve frictionFL = WheelColliderFL.sidewaysFriction;
					frictionFL.stiffness = WheelColliderFLSidewaysFrictionStiffness * 1f;
					WheelColliderFL.sidewaysFriction = frictionFL;
					WheelFrictionCurve frictionFR = WheelColliderFR.sidewaysFriction;
					frictionFR.stiffness = WheelColliderFRSidewaysFrictionStiffness * 1f;
					WheelColliderFR.sidewaysFriction = frictionFR;
				}
			}
			// The effect methods run after the wheel settings for the step, so they read the
			// CurrentSpeed computed above.
			if (DoTireDustTrail)
				doTireDustTrail();
			if (SFXOn == 1)
				doEngineSound();
		}
	}
	
	/// <summary>
	/// Above a speed of 10 it starts the road loop if it is stopped and sets the volume from
	/// front-left sideways slip: 0.3 plus slip/18·0.35. A slip of 9 gives 0.3 + 0.175 = 0.475. At
	/// or below 10 the volume is left as it was.
	/// </summary>
	public virtual void doRoadSound()
	{
		if (CurrentSpeed > 10)
		{
			if (!AudioSourceRoad.isPlaying)
				AudioSourceRoad.Play();
			WheelHit wheelHitSFX = new WheelHit();
			WheelColliderFL.GetGroundHit(out wheelHitSFX);
			AudioSourceRoad.volume = 0.3f + (Mathf.Abs(wheelHitSFX.sidewaysSlip) / 18f) * 0.35f;
		}
	}
	
	/// <summary>
	/// Pitch and volume follow front-left wheel rpm in steps of 1200 rpm. At 600 rpm the pitch is 1
	/// + 0.5·0.4 = 1.2 and the volume is 0.1 + 0.5·0.2 = 0.2. Negative rpm when reversing lowers
	/// both.
	/// </summary>
	public virtual void doEngineSound()
	{
		if (!AudioSourceEngine.isPlaying)
			AudioSourceEngine.Play();
		AudioSourceEngine.pitch = 1.0f + (WheelColliderFL.rpm / 1200) * 0.4f;
		AudioSourceEngine.volume = 0.1f + (WheelColliderFL.rpm / 1200f) * 0.2f;
	}
	
	/// <summary>
	/// Moves each skidmark instance made in Start under its wheel when that wheel's sideways slip
	/// passes its limit. Front wheels need more than 16 and rear wheels more than 11. It needs
	/// those instances, which exist only when DoSkidmarkTrail was on in Start.
	/// </summary>
	public virtual void doSkidmarksAndTireSlippingSound()
	{
		WheelHit wheelHitFL = new WheelHit();
		WheelHit wheelHitFR = new WheelHit();
		WheelHit wheelHitRL = new WheelHit();
		WheelHit wheelHitRR = new WheelHit();
		WheelColliderFL.GetGroundHit(out wheelHitFL);
		WheelColliderFR.GetGroundHit(out wheelHitFR);
		WheelColliderRL.GetGroundHit(out wheelHitRL);
		WheelColliderRR.GetGroundHit(out wheelHitRR);
		var frontMaxSidewaysSlip = 16f;
		var rearMaxSidewaysSlip = 11f;
		var yOffset = 0.25f;
		// The offset is taken from the front-left wheel's up vector and used for all four wheels,
		// placing marks 0.25 units below each wheel centre.
		var skidmarkOffset = -WheelColliderFL.transform.up * yOffset;
		if (Mathf.Abs(wheelHitFL.sidewaysSlip) > frontMaxSidewaysSlip)
			WheelSkidmarkFL.transform.position = WheelColliderFL.transform.position + skidmarkOffset;
		if (Mathf.Abs(wheelHitFR.sidewaysSlip) > frontMaxSidewaysSlip)
			WheelSkidmarkFR.transform.position = WheelColliderFR.transform.position + skidmarkOffset;
		if (Mathf.Abs(wheelHitRL.sidewaysSlip) > rearMaxSidewaysSlip)
			WheelSkidmarkRL.transform.position = WheelColliderRL.transform.position + skidmarkOffset;
		if (Mathf.Abs(wheelHitRR.sidewaysSlip) > rearMaxSidewaysSlip)
			WheelSkidmarkRR.transform.position = WheelColliderRR.transform.position + skidmarkOffset;
	}

	/// <summary>
	/// The local flags limit dust to the rear wheels; the front emitters are found in Awake but not
	/// touched here.
	/// </summary>
	public virtual void doTireDustTrail()
	{
		var rear = true;
		var front = false;
		int highSpeed = 40;
		int lowSpeed = 10;
		int highEmission = 20;
		int lowEmission = 10;
		// Speed bands: above 40 gives 20 particles, 10 to 40 gives 10, and 10 or below turns
		// emission off. A speed of exactly 10 or 40 falls in the middle band because of the order
		// of the tests. Negative speed when reversing turns dust off.
		if (CurrentSpeed > highSpeed)
		{
			if (front)
			{
				WheelDustFL.particleEmitter.minEmission = highEmission;
				WheelDustFR.particleEmitter.minEmission = highEmission;
				WheelDustFL.particleEmitter.maxEmission = highEmission;
				WheelDustFR.particleEmitter.maxEmission = highEmission;
				WheelDustFL.emit = true;
				WheelDustFR.emit = true;
			}
			if (rear)
			{
				WheelDustRL.particleEmitter.minEmission = highEmission;
				WheelDustRR.particleEmitter.minEmission = highEmission;
				WheelDustRL.particleEmitter.maxEmission = highEmission;
				WheelDustRR.particleEmitter.maxEmission = highEmission;
				WheelDustRL.emit = true;
				WheelDustRR.emit = true;
			}
		}
		else if (CurrentSpeed >= lowSpeed && CurrentSpeed <= highSpeed)
		{
			if (front)
			{
				WheelDustFL.emit = true;
				WheelDustFR.emit = true;
				WheelDustFL.particleEmitter.minEmission = lowEmission;
				WheelDustFR.particleEmitter.minEmission = lowEmission;
				WheelDustFL.particleEmitter.maxEmission = lowEmission;
				WheelDustFR.particleEmitter.maxEmission = lowEmission;
			}
			if (rear)
			{
				WheelDustRL.emit = true;
				WheelDustRR.emit = true;
				WheelDustRL.particleEmitter.minEmission = lowEmission;
				WheelDustRR.particleEmitter.minEmission = lowEmission;
				WheelDustRL.particleEmitter.maxEmission = lowEmission;
				WheelDustRR.particleEmitter.maxEmission = lowEmission;
			}
		}
		else if (CurrentSpeed <= lowSpeed)
		{
			if (front)
			{
				WheelDustFL.emit = false;
				WheelDustFR.emit = false;
			}
			if (rear)
			{
				WheelDustRL.emit = false;
				WheelDustRR.emit = false;
			}
		}
		// Particles are thrown backward along the emitter's local z at 60% of body speed, so 15
		// m/s gives 9. This runs even when emission is off.
		if (front)
		{
			float speedMagnitudeFL = rigidbody.velocity.magnitude * 0.6f;
			Vector3 tempFL = WheelDustFL.particleEmitter.localVelocity;
			tempFL.z = speedMagnitudeFL;
			WheelDustFL.particleEmitter.localVelocity = tempFL;
			float speedMagnitudeFR = rigidbody.velocity.magnitude * 0.6f;
			Vector3 tempFR = WheelDustFR.particleEmitter.localVelocity;
			tempFR.z = speedMagnitudeFR;
			WheelDustFR.particleEmitter.localVelocity = tempFR;
		}
		if (rear)
		{
			float speedMagnitudeRL = rigidbody.velocity.magnitude * 0.6f;
			Vector3 tempRL = WheelDustRL.particleEmitter.localVelocity;
			tempRL.z = speedMagnitudeRL;
			WheelDustRL.particleEmitter.localVelocity = tempRL;
			float speedMagnitudeRR = rigidbody.velocity.magnitude * 0.6f;
			Vector3 tempRR = WheelDustRR.particleEmitter.localVelocity;
			tempRR.z = speedMagnitudeRR;
			WheelDustRR.particleEmitter.localVelocity = tempRR;
		}
	}
}
