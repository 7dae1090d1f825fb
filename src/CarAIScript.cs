/// <summary>
/// Drives an AI car by setting wheel torques and steer angles, aiming at a NavMeshAgent object that
/// runs ahead of it. Each physics step brakes when the car is eliminated or the starting lights are
/// on. Otherwise it gives full throttle and steers away from cars its side rays find, or else
/// toward the agent. It also makes the wheels heavier on terrain and sets the dust emission from
/// the front-left wheel's speed. Entering a waypoint's trigger moves the next-waypoint index on in
/// a loop. `Update` teleports the car to that waypoint when `CarAIIsInTrouble` is set. `Awake`
/// needs an object named "LapTimeManager`, and `Start` needs the waypoints list already filled.
/// </summary>
[System.Serializable]
public class CarAIScript : UnityEngine.MonoBehaviour
{
    public LapTimeManagerScript LapTimeManager;
    public UnityEngine.GameObject ThisCarAIObject;
    public UnityEngine.GameObject NavMeshAgentGameObject;
    public UnityEngine.NavMeshAgent NavMeshAgentForCarAI;
    public NavMeshAgentForCarAIScript NavMeshAgentScript;
    public UnityEngine.WheelCollider WheelColliderFL;
    public UnityEngine.WheelCollider WheelColliderFR;
    public UnityEngine.WheelCollider WheelColliderRL;
    public UnityEngine.WheelCollider WheelColliderRR;
    public UnityEngine.ParticleEmitter WheelDustRCenter;
    public UnityEngine.ParticleEmitter WheelDustRL;
    public UnityEngine.ParticleEmitter WheelDustRR;
    /// <summary>
    /// Derived from the front-left wheel's rpm in `FixedUpdate` and read by `doTireDustTrail`.
    /// </summary>
    private float CurrentSpeed;
    private bool IsBraking;
    private float MaxBrakeTorque;
    public float TurningAmount;
    public float MotorTorque;
    private float CenterOfMassY;
    private float CenterOfMassZ;
    /// <summary>
    /// Holds the squared speed, not the speed.
    /// </summary>
    private float Velocity;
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
    /// <summary>
    /// Used as the forward offset of the two front side rays.
    /// </summary>
    private float meshWidth;
    private float meshLength;
    public float RigidbodyVelocityLimiter;
    private UnityEngine.Vector3 TargetDir;
    public float RigidbodyVelocityLimiterDefault;
    public int NextWaypointIndex;
    public UnityEngine.Transform TransformOfTheNextWaypoint;
    public float DistanceToTheNextWaypoint;
    public bool CarAIIsInTrouble;
    public bool Intermediate1IsPassedForCarAI;
    public bool Intermediate2IsPassedForCarAI;
    public int IndexValueGivenAtStart;
    public int PositionForCarAIInGrid;
    public float PreviousTimeSpeedChanged;
    public float SpeedChangeTimeLimit;
    public bool IsChasingPlayerCarFarBehind;
    public bool CarAIIsOnTerrain;
    public bool Eliminated;
    public int AmountOfBrakeTorqueToLimitSpeed;
    private float WheelColliderFrontMassDefault;
    private float WheelColliderRearMassDefault;
    /// <summary>
    /// The factor applied to the wheel masses while the ground ray hits terrain.
    /// </summary>
    private float TerrainSpeedDecrementMultiplier;
    /// <summary>
    /// The lap time manager is looked up by object name, not wired from the scene.
    /// </summary>
    public virtual void Awake() => this.LapTimeManager = (LapTimeManagerScript)UnityEngine.GameObject.Find("LapTimeManager").GetComponent(typeof(LapTimeManagerScript));
    public virtual void Start()
    {
        this.meshWidth = this.ThisCarAIObject.collider.bounds.size.x;
        this.meshLength = this.ThisCarAIObject.collider.bounds.size.y;
        this.CenterOfMassY = -0.5f;
        this.CenterOfMassZ = 0;
        // Lowers the centre of mass by 0.5 below the body's origin.
        this.GetComponent<UnityEngine.Rigidbody>().centerOfMass = new UnityEngine.Vector3(0, this.CenterOfMassY, this.CenterOfMassZ);
        this.MaxBrakeTorque = 140;
        this.TerrainSpeedDecrementMultiplier = 1.2f;
        // The default masses are taken once here, before any terrain scaling, so leaving terrain
        // restores exactly these values.
        this.WheelColliderFrontMassDefault = this.WheelColliderFL.mass;
        this.WheelColliderRearMassDefault = this.WheelColliderRL.mass;
        this.RigidbodyVelocityLimiter = this.RigidbodyVelocityLimiterDefault;
        // `WheelFrictionCurve` is a struct, so each curve is copied, changed and assigned back.
        // Changing only the copy would leave the wheel unchanged.
        UnityEngine.WheelFrictionCurve sidewaysFriction = this.WheelColliderFL.sidewaysFriction;
        sidewaysFriction.stiffness = this.WheelColliderFLSidewaysFrictionStiffness;
        this.WheelColliderFL.sidewaysFriction = sidewaysFriction;
        sidewaysFriction = this.WheelColliderFR.sidewaysFriction;
        sidewaysFriction.stiffness = this.WheelColliderFRSidewaysFrictionStiffness;
        this.WheelColliderFR.sidewaysFriction = sidewaysFriction;
        sidewaysFriction = this.WheelColliderRL.sidewaysFriction;
        sidewaysFriction.stiffness = this.WheelColliderRLSidewaysFrictionStiffness;
        this.WheelColliderRL.sidewaysFriction = sidewaysFriction;
        sidewaysFriction = this.WheelColliderRR.sidewaysFriction;
        sidewaysFriction.stiffness = this.WheelColliderRRSidewaysFrictionStiffness;
        this.WheelColliderRR.sidewaysFriction = sidewaysFriction;
        this.NextWaypointIndex = 0;
        // Reads the static list that the waypoints script fills in its `Awake`, which Unity runs
        // before any `Start`.
        this.TransformOfTheNextWaypoint = WaypointsScript.ListOfWaypoints[this.NextWaypointIndex];
        this.NavMeshAgentGameObject.SetActive(true);
        // Puts the steering target 10 units straight ahead.
        this.NavMeshAgentForCarAI.transform.position = this.transform.position + (this.transform.forward * 10);
        // The integer overload excludes its maximum, so this is 2, 3 or 4.
        this.SpeedChangeTimeLimit = UnityEngine.Random.Range(2, 5);
        this.AmountOfBrakeTorqueToLimitSpeed = 10;
    }
    public virtual void Update()
    {
        if (this.Eliminated)
            return;
        // A unit vector toward the agent, used for steering in the next physics step.
        this.TargetDir = this.NavMeshAgentForCarAI.transform.position - this.transform.position;
        this.TargetDir = this.TargetDir.normalized;
        this.DistanceToTheNextWaypoint = (this.TransformOfTheNextWaypoint.position - this.transform.position).magnitude;
        if (this.CarAIIsInTrouble)
        {
            // Moves the car next to the next waypoint, offset by two values from the agent script.
            // It faces the car by the waypoint's forward and zeroes both velocities so no old
            // motion carries over. It then clears the flag so this happens once each time the flag
            // is set.
            this.transform.position = this.TransformOfTheNextWaypoint.position + UnityEngine.Vector3.forward * this.NavMeshAgentScript.DefaultPoikkeamaHorizontal + -UnityEngine.Vector3.right * this.NavMeshAgentScript.DefaultPoikkeamaVertical * 2;
            this.transform.rotation = UnityEngine.Quaternion.FromToRotation(UnityEngine.Vector3.right, -this.TransformOfTheNextWaypoint.transform.forward);
            this.transform.rigidbody.velocity = UnityEngine.Vector3.zero;
            this.transform.rigidbody.angularVelocity = UnityEngine.Vector3.zero;
            this.CarAIIsInTrouble = false;
        }
    }
    public virtual void OnDrawGizmos()
    {
    }
    /// <summary>
    /// Exactly one case runs each step: eliminated, lights on, or racing. The motor torque and rear
    /// brakes keep whatever values they last had unless a case sets them.
    /// </summary>
    public virtual void FixedUpdate()
    {
        if (this.Eliminated)
        {
            this.WheelColliderFL.motorTorque = 0;
            this.WheelColliderFR.motorTorque = 0;
            this.WheelColliderRL.motorTorque = 0;
            this.WheelColliderRR.motorTorque = 0;
            this.WheelColliderFL.brakeTorque = this.MaxBrakeTorque;
            this.WheelColliderFR.brakeTorque = this.MaxBrakeTorque;
            this.WheelColliderRL.brakeTorque = this.MaxBrakeTorque;
            this.WheelColliderRR.brakeTorque = this.MaxBrakeTorque;
        }
        else if (this.LapTimeManager.StartingLightsAreOn)
        {
            // Only the front brakes are held during the lights, and motor torque is not touched
            // here.
            this.WheelColliderFL.brakeTorque = this.MaxBrakeTorque;
            this.WheelColliderFR.brakeTorque = this.MaxBrakeTorque;
        }
        else
        {
            this.WheelColliderFL.brakeTorque = 0;
            this.WheelColliderFR.brakeTorque = 0;
            // Wheel circumference times rpm, scaled by 60/1000 and then by 1.6. For radius 0.5 and
            // 100 rpm this is about 3.14 × 6 × 1.6 = 30.2.
            this.CurrentSpeed = 6.2831855f * this.WheelColliderFL.radius * (this.WheelColliderFL.rpm * 60 / 1000) * 1.6f;
            this.Velocity = this.GetComponent<UnityEngine.Rigidbody>().velocity.sqrMagnitude;
            // Drag grows with the square of speed. At 10 m/s and a limiter of 120 it is 100/120 =
            // 0.83, and at 20 m/s it is 3.33.
            this.GetComponent<UnityEngine.Rigidbody>().drag = this.Velocity / this.RigidbodyVelocityLimiter;
            // The agent moves at the car's current speed, the square root undoing the squaring
            // above.
            this.NavMeshAgentForCarAI.speed = UnityEngine.Mathf.Sqrt(this.Velocity);
            // In this case the throttle is always full on all four wheels.
            this.Up = true;
            if (this.Up)
            {
                this.WheelColliderFL.motorTorque = this.MotorTorque;
                this.WheelColliderFR.motorTorque = this.MotorTorque;
                this.WheelColliderRL.motorTorque = this.MotorTorque;
                this.WheelColliderRR.motorTorque = this.MotorTorque;
            }
            float sideRayLength = 1.5f;
            UnityEngine.RaycastHit hit;
            float cross, dot, angle, steer;
            // Probes left and then right from a point `meshWidth` ahead, then left and then right
            // from the centre, each 1.5 long. Only the first probe that hits anything is handled,
            // so a hit on a non-car still skips the others and the target steering for this step.
            if (UnityEngine.Physics.Raycast(this.transform.position + this.transform.forward * this.meshWidth, -this.transform.right * 5, out hit, sideRayLength))
            {
                if (hit.collider.tag == "Player" || hit.collider.tag == "CarAI")
                {
                    // A car on the left eases the wheels toward half the turning amount to the
                    // right. From 0, with a turning amount of 25 and a step of 0.02, that is 0.25
                    // in one step.
                    this.WheelColliderFL.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFL.steerAngle, this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                    this.WheelColliderFR.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFR.steerAngle, this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                }
            }
            else if (UnityEngine.Physics.Raycast(this.transform.position + this.transform.forward * this.meshWidth, this.transform.right * 5, out hit, sideRayLength))
            {
                if (hit.collider.tag == "Player" || hit.collider.tag == "CarAI")
                {
                    this.WheelColliderFL.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFL.steerAngle, -this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                    this.WheelColliderFR.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFR.steerAngle, -this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                }
            }
            else if (UnityEngine.Physics.Raycast(this.transform.position, -this.transform.right * 5, out hit, sideRayLength))
            {
                if (hit.collider.tag == "Player" || hit.collider.tag == "CarAI")
                {
                    this.WheelColliderFL.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFL.steerAngle, this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                    this.WheelColliderFR.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFR.steerAngle, this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                }
            }
            else if (UnityEngine.Physics.Raycast(this.transform.position, this.transform.right * 5, out hit, sideRayLength))
            {
                if (hit.collider.tag == "Player" || hit.collider.tag == "CarAI")
                {
                    this.WheelColliderFL.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFL.steerAngle, -this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                    this.WheelColliderFR.steerAngle = UnityEngine.Mathf.Lerp(this.WheelColliderFR.steerAngle, -this.TurningAmount / 2, UnityEngine.Time.deltaTime);
                }
            }
            else
            {
                // The y of forward crossed with the target direction is negative when the target
                // is to the left and positive when it is to the right.
                cross = UnityEngine.Vector3.Cross(this.transform.forward, this.TargetDir).y;
                if (!(cross >= 0))
                {
                    this.Left = true;
                    this.Right = false;
                }
                else if (!(cross <= 0))
                {
                    this.Left = false;
                    this.Right = true;
                }
                else if (cross == 0)
                {
                    this.Left = false;
                    this.Right = false;
                }
                // Clamped because the dot of two unit vectors can drift just past ±1 through
                // rounding, which would make `Acos` return NaN.
                dot = UnityEngine.Mathf.Clamp(UnityEngine.Vector3.Dot(this.TargetDir, this.transform.forward), -1, 1);
                angle = UnityEngine.Mathf.Acos(dot) * UnityEngine.Mathf.Rad2Deg;
                // The steer angle is capped at the turning amount. A target 40 degrees off with a
                // turning amount of 25 steers 25.
                steer = UnityEngine.Mathf.Min(angle, this.TurningAmount);
                if (this.Left)
                {
                    this.WheelColliderFL.steerAngle = -steer;
                    this.WheelColliderFR.steerAngle = -steer;
                }
                else if (this.Right)
                {
                    this.WheelColliderFL.steerAngle = steer;
                    this.WheelColliderFR.steerAngle = steer;
                }
            }
            int groundRayLength = 2;
            UnityEngine.RaycastHit groundHit;
            // The ray reaches 2 below the car. With no hit, the masses and `CarAIIsOnTerrain` stay
            // as they were.
            if (UnityEngine.Physics.Raycast(this.transform.position, -this.transform.up, out groundHit, groundRayLength))
                if (groundHit.collider.tag == "Terrain")
                {
                    this.CarAIIsOnTerrain = true;
                    // With a default mass of 20, each wheel becomes 24 on terrain.
                    this.WheelColliderFL.mass = this.TerrainSpeedDecrementMultiplier * this.WheelColliderFrontMassDefault;
                    this.WheelColliderFR.mass = this.TerrainSpeedDecrementMultiplier * this.WheelColliderFrontMassDefault;
                    this.WheelColliderRL.mass = this.TerrainSpeedDecrementMultiplier * this.WheelColliderRearMassDefault;
                    this.WheelColliderRR.mass = this.TerrainSpeedDecrementMultiplier * this.WheelColliderRearMassDefault;
                }
                else
                {
                    this.CarAIIsOnTerrain = false;
                    this.WheelColliderFL.mass = this.WheelColliderFrontMassDefault;
                    this.WheelColliderFR.mass = this.WheelColliderFrontMassDefault;
                    this.WheelColliderRL.mass = this.WheelColliderRearMassDefault;
                    this.WheelColliderRR.mass = this.WheelColliderRearMassDefault;
                }
            if (this.IsChasingPlayerCarFarBehind)
            {
                // Only the rear brakes are released, and this branch sets no other brakes.
                this.WheelColliderRL.brakeTorque = 0;
                this.WheelColliderRR.brakeTorque = 0;
            }
            this.doTireDustTrail();
        }
    }
    public virtual void OnTriggerEnter(UnityEngine.Collider other)
    {
        UnityEngine.Transform otherTransform = other.gameObject.transform;
        // `IndexOf` gives -1 for any trigger that is not a waypoint, and those are ignored.
        int waypointIndex = WaypointsScript.ListOfWaypoints.IndexOf(otherTransform);
        if (waypointIndex != -1)
        {
            this.NextWaypointIndex = waypointIndex + 1;
            // Wraps past the last waypoint. With 8 waypoints, entering index 7 gives 8, which
            // becomes 0.
            if (this.NextWaypointIndex == WaypointsScript.ListOfWaypoints.Count)
                this.NextWaypointIndex = 0;
            this.TransformOfTheNextWaypoint = WaypointsScript.ListOfWaypoints[this.NextWaypointIndex];
            this.DistanceToTheNextWaypoint = (this.TransformOfTheNextWaypoint.position - this.transform.position).magnitude;
        }
    }
    public virtual void doTireDustTrail()
    {
        int highSpeed = 40;
        int lowSpeed = 20;
        int highEmission = 30;
        int lowEmission = 10;
        // The speed bands are: above 40 emits 30, 20 to 40 emits 10, and below 20 stops emitting.
        if (!(this.CurrentSpeed <= highSpeed))
        {
            this.WheelDustRCenter.particleEmitter.minEmission = highEmission;
            this.WheelDustRCenter.particleEmitter.maxEmission = highEmission;
            this.WheelDustRCenter.emit = true;
        }
        else if (!(this.CurrentSpeed < lowSpeed) && !(this.CurrentSpeed > highSpeed))
        {
            this.WheelDustRCenter.particleEmitter.minEmission = lowEmission;
            this.WheelDustRCenter.particleEmitter.maxEmission = lowEmission;
            this.WheelDustRCenter.emit = true;
        }
        else if (!(this.CurrentSpeed > lowSpeed))
            this.WheelDustRCenter.emit = false;
        // The dust moves backward along its local z at 0.8 of the car's speed, so 25 m/s gives 20.
        float dustSpeed = this.GetComponent<UnityEngine.Rigidbody>().velocity.magnitude * 0.8f;
        UnityEngine.Vector3 localVelocity = this.WheelDustRCenter.particleEmitter.localVelocity;
        localVelocity.z = dustSpeed;
        this.WheelDustRCenter.particleEmitter.localVelocity = localVelocity;
    }
}
