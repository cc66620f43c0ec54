/*
 * Base for the road vehicles: it moves a physics body along a chain of road segments, handles
 * car-to-car following and braking through trigger sensors, and runs timed stops and swipe
 * acceleration. Init sets speed and physics state and places the car on its first segment.
 * FixedUpdate calls MoveKinetic, which walks the current segment (a straight line or sampled
 * Bezier points) and moves on through ProcessEndOfSegment, while Update eases scalarVelocity
 * toward targetVelocity and runs the stop and follow checks. SetTargetSpeed schedules the speed
 * changes used by stops, following and acceleration, and the static pausePhysics flag freezes
 * movement for all vehicles at once.
 */
using UnityEngine;

public abstract class BaseVehicle : MonoBehaviour
{
    #region consts
    const string UFO_TAG = "ufo";
    const string CREEP_TAG = "creep";
    #endregion

    #region fields
    public bool showroom = false;
    public bool canFollow = false;
    public bool canBeFollowed = false;
    public bool stoppable = false;
    public bool canAccelerate = false;
    public bool crashed = false;
    public bool savedByAngel = false;
    public bool ignoresCollisions = false;
    public AudioClip engineSound;
    public AudioClip hornCantMove;
    public AudioClip hornNearMiss;
    public bool bypassPowerThrottle = false;
    public float speedMultiplier = 1f;
    public string type;

    /// <summary>
    /// Local forward axis of the car; skid marks are placed 0.2 units behind the car along it.
    /// </summary>
    protected static Vector3 carForward = new Vector3(1f, 0f, 0f);
    protected static Vector3 zeroVector = new Vector3(0f, 100f, 0f);
    static int SWIPE_SPEED = 6;

    Vector3 originalScale;
    private bool firstTimeInit = true;
    private bool exited = false;

    // the car is not a member of BaseSprite because there is a little too much logic in what it does.
    public RoadSegment segment = null;
    public float segmentDistanceCovered;
    public float totalDistanceCovered = 0.0f; // used for game measures.  in UFO strokes.
    public float scalarVelocity = 0.0f;         // in strokes per second
    protected float halfSpriteWidth;
    public float targetVelocity = 0.0f;
    public float intrinsicScalarSpeed = 0.0f;
    public float acceleration = 0.0f;
    /// <summary>
    /// Multiplier from the car spec; a swipe sets the target speed to intrinsic speed times this
    /// value through GetSwipedSpeedFactor.
    /// </summary>
    private float accelerationFactor;

    // Bezier version
    bool linearSegment;
    /// <summary>
    /// Straight segments cache their direction cosine and sine and their start point, so position
    /// is start plus distance times (cos, sin).
    /// </summary>
    float linCos;
    float linSin;
    float linStartX;
    float linStartY;
    float segmentLength;
    public Vector3 temp;
    /// <summary>
    /// Curved segments cache sampled positions and rotations, which MoveKinetic indexes by distance
    /// times 100.
    /// </summary>
    public float[] xPoints;
    public float[] yPoints;
    public Quaternion[] angles;
    public int bezNbPoints;

    public Transform myTransform = null;        // cache

    /// <summary>
    /// MoveKinetic checks for drift from the expected position only while this is below 0.3; Init
    /// resets it to 1.
    /// </summary>
    protected float timeSinceContact = 1f;
    static public bool pausePhysics = false;

    // to control the fact that the car doesn't go at the expected pace.
    private float speedFactor = 1f;
    /// <summary>
    /// Point that MoveKinetic aimed for in the previous physics step; it is compared with the
    /// actual body position to notice that the car was pushed.
    /// </summary>
    public Vector3 supposedToBeAtPointAtNextIteration = Vector3.zero;

    // following
    public BaseVehicle followingCar = null;
    /// <summary>
    /// Squared distance, plus a margin, beyond which UpdateFollow gives up following; 0 means not
    /// following.
    /// </summary>
    protected float squaredDistanceToCarInFront = 0f;

    /// <summary>
    /// SetRoadSegment uses the small position and size on segments flagged smallSensor and the
    /// large pair elsewhere.
    /// </summary>
    protected static readonly Vector3 smallSensorPos = new Vector3(0.91f, 0f, 0f);
    protected static readonly Vector3 largeSensorPos = new Vector3(0.71f, 0f, 0f);
    protected static readonly Vector3 smallSensorSize = new Vector3(0.29f, 0.21f, 1.9f);
    protected static readonly Vector3 largeSensorSize = new Vector3(0.74f, 0.87f, 1.9f);
    protected BoxCollider smallFrontSensor = null;
    protected BoxCollider frontBumperDetector = null;
    protected BoxCollider backBumperReceptor = null;

    // stopping things
    protected float stoppedTimer = 0f;
    GameObject stopAnim = null;

    /// <summary>
    /// Filled by DisableRigidBody and restored by EnableRigidBody.
    /// </summary>
    Vector3 saveVelocity = Vector3.zero;
    Vector3 saveAngularVelocity = Vector3.zero;

    // temp
    static int _specialCharactersLayer = 0;
    /// <summary>
    /// Cached layer indices; the helper properties treat 0 as not yet looked up.
    /// </summary>
    static int _layerBumperTrigger = 0;
    static int _layerIgnoreCollisions = 0;
    #endregion

    #region logic
    /// <summary>
    /// A showroom instance initialises itself with the v-beetle spec and no segment; InitState then
    /// disables the component, so no movement runs.
    /// </summary>
    void Start()
    {
        if (showroom)
        {
            Init(null, CarDefinitionMaster.GetCarDefById("v-beetle").data);
        }
    }

    public virtual void Init(RoadSegment segment, CarSpec data)
    {
        InitState(data);
        InitSegment(segment);
    }

    private void InitState(CarSpec data)
    {
        // Init can run more than once on the same object; the scale captured on the first run is
        // restored on every later run.
        if (firstTimeInit)
        {
            originalScale = this.transform.localScale;
            firstTimeInit = false;
        }
        InitFollower();

        // physics system stuff
        this.rigidbody.isKinematic = false;
        this.rigidbody.velocity = Vector3.zero;
        this.rigidbody.rotation = Quaternion.identity;
        this.rigidbody.drag = 0f;
        this.rigidbody.angularVelocity = Vector3.zero;
        // Physics may only translate the body in X and Y; rotation comes from the segment through
        // the transform or MoveRotation.
        this.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;

        totalDistanceCovered = 0.0f;

        // All three speeds start equal, so the car cruises at its intrinsic speed. Example:
        // baseSpeed 3, speedRange 1 and Random.value 0.5 give 3.6; the highest possible value is
        // baseSpeed plus 1.2 times speedRange.
        targetVelocity = scalarVelocity = intrinsicScalarSpeed = data.baseSpeed + Random.value * data.speedRange * 1.2f;
        accelerationFactor = data.accelerationFactor;
        crashed = false;
        AddFrontSensor();

        followingCar = null;
        stoppedTimer = 0f;
        // Reads the width from the child named sprite, which must exist and carry a PackedSprite.
        halfSpriteWidth = this.transform.FindChild("sprite").GetComponent<PackedSprite>().width / 2f;
        myTransform = this.transform;
        timeSinceContact = 1f;
        bypassPowerThrottle = false;
        exited = false;
        speedMultiplier = 1f;

        this.transform.localScale = originalScale;
        // The challenge speedFactor scales every movement step in MoveKinetic.
        speedFactor = GameSetup.chal.data.speedFactor;

        if (showroom == true) {
            this.enabled = false;
        }
       
    }

    private void InitSegment(RoadSegment segment)
    {
        SetRoadSegment(segment);

        // A null segment, as in the showroom, leaves the car where it stands.
        if (this.segment == null)
            return;

        segment.OnCarSpawned(this);

        // Z is the segment's zorder negated.
        this.transform.position = new Vector3(segment.GetStartX(), segment.GetStartY(), -segment.zorder);
        // Seeds the expected position so that the first drift check compares against the spawn
        // point.
        supposedToBeAtPointAtNextIteration = this.transform.position;
    }

    void FixedUpdate()
    {
        if (pausePhysics)
        {
            return;
        }

        MoveKinetic();
    }

    void Update()
    {
        UpdateVehicle();
    }

    /// <summary>
    /// Skipped entirely while pausePhysics is set, including the stop timer and follow checks.
    /// </summary>
    protected virtual void UpdateVehicle()
    {
        if (pausePhysics)
        {
            return;
        }

        // A crashed car keeps its speed. Otherwise speed moves by acceleration per second and is
        // clamped at zero and at the target so it never overshoots. Example: from 4 toward 8 with
        // acceleration 16 and deltaTime 0.02, speed rises 0.32 per frame and is clamped to 8 after
        // about 0.25 s.
        if (!crashed && targetVelocity != scalarVelocity)
        {
            // change scalarVelocity based on the acceleration
            this.scalarVelocity += acceleration * Time.deltaTime;

            if (this.scalarVelocity < 0)
            {
                this.scalarVelocity = 0f;
            }

            // test for overreach
            if (acceleration < 0 && scalarVelocity < targetVelocity)
            {
                this.scalarVelocity = targetVelocity;
            }
            else if (acceleration > 0 && scalarVelocity > targetVelocity)
            {
                this.scalarVelocity = targetVelocity;
            }
        }

        UpdateStop();
        if (followingCar != null)
        {
            UpdateFollow();
        }
	}

    /// <summary>
    /// Removes the car from the scene and clears its segment; a null segment also ends the sub-step
    /// loop in MoveKinetic.
    /// </summary>
    public virtual void ReachEnfOfRoad()
    {
        SceneGameManager.i.RemoveCarFromScene(this);
        stopAnim = null;
        this.segment = null;
    }

    public virtual void BeingDeleted()
    {
        DeactivateAttachedRoadSensor();
    }

    public virtual void Tap()
    {

    }

    public virtual void Swipe()
    {

    }

    /// <summary>
    /// Road sensor that this car switches off when it enters that sensor or when the car is
    /// deleted.
    /// </summary>
    public GameObject roadSensorToDeactivate { get; set; }
    #endregion

    #region movement
    protected virtual void NotInExpectedPosition()
    {

    }

    /// <summary>
    /// Advances the car along its path for one physics step, possibly across several segments. It
    /// then sets the rigidbody velocity so the body reaches the computed point in exactly
    /// fixedDeltaTime, rather than placing the body there directly.
    /// </summary>
    protected void MoveKinetic()
    {
        // RIGID BODY PHYSICS
        float delta = Time.fixedDeltaTime;

        Vector3 pos = rigidbody.position;
        // Z is copied over so the drift check compares only X and Y.
        supposedToBeAtPointAtNextIteration.z = pos.z;

        if (!crashed && timeSinceContact < 0.3f)
        {
            // 0.001 is a squared distance, about 0.03 units of drift.
            if ((supposedToBeAtPointAtNextIteration - pos).sqrMagnitude > 0.001f)
            {
                Debug.Log("not in expected position");
                NotInExpectedPosition();
            }
        }
        // Effective speed is scalarVelocity times the global power throttle (unless bypassed),
        // speedMultiplier and the challenge speedFactor.
        float vv = (scalarVelocity * (bypassPowerThrottle ? 1f : Globals.powerSpeedThrottle)) * speedMultiplier * speedFactor;
        int limit = 0;
        // Each pass uses up part of delta; the loop continues while time remains and the car still
        // has a segment.
        do
        {
            // Crashing, being saved by the angel or a pause during the step stops movement without
            // setting a velocity.
            if (crashed || savedByAngel || pausePhysics == true)
            {
                return;
            }

            float effectiveDelta = delta;
            float distancePossible = vv * delta;
            // total distance along path this frame might be
            totalDistanceCovered += distancePossible;

            // Clips the step at the segment end and keeps the unused time. Example: length 10,
            // covered 9.5 and a possible 2 give an effectiveDelta of a quarter of delta and a
            // distance of 0.5; the other three quarters are spent on the next segment.
            if (distancePossible + segmentDistanceCovered > segmentLength)
            {
                effectiveDelta = delta * ((segmentLength - segmentDistanceCovered) / distancePossible);
                distancePossible = segmentLength - segmentDistanceCovered;
            }

            if (linearSegment == true)
            {

                segmentDistanceCovered += distancePossible;

                pos.x = segmentDistanceCovered * linCos + linStartX;
                pos.y = segmentDistanceCovered * linSin + linStartY;
                pos.z = myTransform.position.z;
            }
            else
            {
                // where are we in the bez curve currently as integer
                int xyStartIndex = (int)(segmentDistanceCovered * 100f);

                if (xyStartIndex < 0)
                {
                    xyStartIndex = 0;
                }

                // where will we be at end of this journey
                float endPoint = segmentDistanceCovered + distancePossible;
                if (endPoint > segmentLength)
                {
                    endPoint = segmentLength;
                }
                // Samples are 0.01 distance units apart, so a distance of 1.234 maps to index 123.
                int xyEndIndex = (int)(endPoint * 100f);

                // Clamps to the last sample in case the segment length maps past the end of the
                // arrays.
                if (xyEndIndex >= bezNbPoints)
                {
                    xyEndIndex = bezNbPoints - 1;
                }

                pos.x = xPoints[xyEndIndex];
                pos.y = yPoints[xyEndIndex];
                pos.z = myTransform.position.z;

                // Curves set the rotation per sample; on straight segments the rotation stays as
                // SetRoadSegment left it.
                rigidbody.MoveRotation(angles[xyEndIndex]);

                segmentDistanceCovered = endPoint;
            }

            if (segmentDistanceCovered >= segmentLength)
            {
                ProcessEndOfSegment();
            }
            // Only the time actually used is subtracted; at speed 0 the whole delta is used and
            // the loop ends.
            delta -= effectiveDelta;
            ++limit;
        } while (delta > 0f && segment != null);

        if (crashed || savedByAngel || pausePhysics == true)
        {
            return;
        }

        supposedToBeAtPointAtNextIteration = pos;

        // Velocity is the distance divided by fixedDeltaTime, so the body lands on pos at the end
        // of the step unless something blocks it.
        Vector3 speedVector = pos - rigidbody.position;
        float scalarDistanceToWalk = speedVector.magnitude;
        float speed = scalarDistanceToWalk / Time.fixedDeltaTime;
        Vector3 velocity = speedVector.normalized * speed;

        rigidbody.velocity = velocity;
    }

    /// <summary>
    /// Schedules a linear speed change that UpdateVehicle applies: a time of 0 jumps at once,
    /// otherwise acceleration is the gap divided by time. Example: from 4 to 0 over 0.3 s gives
    /// about -13.3 per second.
    /// </summary>
    protected void SetTargetSpeed(float target, float time)
    {
        targetVelocity = target;
        acceleration = 0f;

        if (time == 0f)
        {
            scalarVelocity = target;
        }
        else
        {
            acceleration = (this.targetVelocity - this.scalarVelocity) / time;
        }
    }

    protected virtual void ProcessEndOfSegmentInternal()
    {

    }

    /// <summary>
    /// On the last segment the subclass hook runs and the road ends; otherwise the car moves on to
    /// the next segment.
    /// </summary>
    protected void ProcessEndOfSegment()
    {
        if (segment.IsLastSegment())
        {
            ProcessEndOfSegmentInternal();
            ReachEnfOfRoad();
        }
        else
        {
            // The assassin target car asks again for a next segment until it gets one with
            // specialCarAllowed, giving up after 20 tries and taking the last one returned.
            if (GameSetup.chal.type == ChallengeType.Assassin && this.type == GameSetup.chal.data.assassinCar)
            {
                RoadSegment tmpSeg;
                int loopBreaker = 0;
                do
                {
                    tmpSeg = segment.GetNextSegment();
                    ++loopBreaker;
                }
                while (!tmpSeg.specialCarAllowed && loopBreaker < 20);

                SetRoadSegment(tmpSeg);
            }
            else
            {
                RoadSegment tmpSeg = segment.GetNextSegment();
                SetRoadSegment(tmpSeg);
            }
        }
    }

    /// <summary>
    /// Resets progress, aligns the car to the segment's start angle, resizes the front sensor and
    /// caches the geometry that MoveKinetic reads. A null segment only clears the reference.
    /// </summary>
    public virtual void SetRoadSegment(RoadSegment newSegment)
    {
        segment = newSegment;
        if (segment == null)
        {
            return;
        }
        segmentDistanceCovered = 0f;

        this.transform.rotation = Quaternion.identity;
        this.transform.Rotate(0f, 0f, segment.GetAngleAtStart(), Space.World);

        if (canFollow)
        {
            if (this.segment.smallSensor)
            {
                this.smallFrontSensor.transform.localPosition = BaseVehicle.smallSensorPos;
                this.smallFrontSensor.size = BaseVehicle.smallSensorSize;
            }
            else
            {
                this.smallFrontSensor.transform.localPosition = BaseVehicle.largeSensorPos;
                this.smallFrontSensor.size = BaseVehicle.largeSensorSize;
            }
        }

        if (newSegment.GetCurveType() == RoadSegment.CurveType.linear)
        {
            linearSegment = true;

            linCos = segment.GetCosAt(0f);
            linSin = segment.GetSinAt(0f);
            linStartX = segment.GetStartX();
            linStartY = segment.GetStartY();

            segmentLength = segment.Length();
        }
        else     // not linear, bezier curve
        {
            linearSegment = false;
            segmentLength = segment.Length();

            xPoints = segment.GetXArray();
            yPoints = segment.GetYArray();
            angles = segment.GetQuaternionArray();
            bezNbPoints = segment.GetNbPointsInCurve();
        }
    }

    void OnTriggerEnter(Collider collider)
    {
        // Triggers are matched by tag or layer in this order, and only the first matching branch
        // runs.
        if (collider.gameObject.tag == "RoadSensor" // deactivated road sensor gets object
            && roadSensorToDeactivate != null && roadSensorToDeactivate.GetInstanceID() == collider.gameObject.GetInstanceID()) // we want to deactivate it
        {
            DeactivateAttachedRoadSensor();
        }
        else if (collider.gameObject.tag == "CarFrontSensor" && !crashed)
        {
            // Another car's front sensor touched this car. That car starts following this one if
            // it is not stopped, not already following, heading within 10 degrees or on the same
            // or a feeding segment, and not slower than this car.
            BaseVehicle other = collider.gameObject.transform.parent.GetComponent<BaseVehicle>();
            float angle = Mathf.Abs(Vector3.Angle(other.GetTravelDirection(), this.GetTravelDirection()));

            if (!crashed && !other.IsStopped() && other.followingCar == null)
            {
                if (angle < 10f || other.segment == this.segment || other.segment.leadsTo(this.segment) == true)
                {
                    if (other.scalarVelocity >= scalarVelocity)
                    {
                        // In a crash challenge an accelerated car does not follow and keeps
                        // driving.
                        if (!GameSetup.IsCrash() || !other.IsAccelerated())
                        {
                            float speedDifference = Mathf.Abs(other.scalarVelocity - scalarVelocity);
                            // Braking time shrinks as the speed gap grows: a gap of 6 gives 0.05
                            // s, 3 gives 0.1 s and 2 gives 0.2 s.
                            float breakTime = 0.2f;
                            if (speedDifference > 5f)
                            {
                                breakTime = 0.05f;
                            }
                            else if (speedDifference > 2.5f)
                            {
                                breakTime = 0.1f;
                            }

                            other.Follow(this, 0f, breakTime);
                        }
                    }
                }
            }
        }
        else if (collider.gameObject.layer == LAYER_BUMPER_TRIGGER)
        {
            // This car's bumper reached another car's receptor. If it already follows that car it
            // stops at once; otherwise it switches to following that car at its speed right away.
            BaseVehicle other = collider.gameObject.transform.parent.GetComponent<BaseVehicle>();
            float angle = Mathf.Abs(Vector3.Angle(other.GetTravelDirection(), this.GetTravelDirection()));

            if (!GameSetup.IsCrash() || !this.IsAccelerated())
            {
                if (angle < 10f || other.segment == segment || segment.leadsTo(other.segment) == true)
                {
                    if (this.followingCar == other)
                    {
                        SetTargetSpeed(0f, 0f);
                    }
                    else
                    {
                        // Follow returns early while followingCar is set, so the old link is
                        // cleared first.
                        if (this.followingCar != null)
                        {
                            followingCar = null;
                            squaredDistanceToCarInFront = 0f;
                        }
                        Follow(other, other.scalarVelocity, 0f);
                    }

                    // squealing noise
                    SolvaRaAudioManager.PlaySqueal();
                }
            }
        }
        else if (collider.gameObject.tag == "ChangeLayerSensor")
        {
            // Moves the car's z to the sensor's value, which changes its draw depth.
            float newZ = collider.gameObject.GetComponent<ChangeLayerSensorData>().z;

            if (this.transform.position.z != newZ)
            {
                this.transform.Translate(0f, 0f, (newZ - this.transform.position.z), Space.World);
            }
        }
        else if (collider.gameObject.tag == "ExitScreenSensor")
        {
            // The exited flag makes the exit report happen once per life, and a crashed car does
            // not report.
            if (exited == false && crashed == false)
            {
                SceneGameManager.i.OnCarReachExitSensor(this, collider.gameObject.transform.position * 0.95f);
                exited = true;
            }
        }
        else if (collider.gameObject.layer == SPECIAL_CHARACTERS_LAYER)    // ufos and creepSensors
        {
            // The Characters Effect layer is checked before the ufo tag, so a ufo-tagged object on
            // that layer goes to OnSpecialCharacter.
            OnSpecialCharacter();
        }
        else if (collider.gameObject.tag == BaseVehicle.UFO_TAG)
        {
            OnUFOBeamEnter();
        }
    }

    void OnTriggerExit(Collider collider)
    {
        // Leaving a bumper receptor without crashing counts as a close call, which subclasses can
        // handle.
        if (collider.gameObject.layer == LAYER_BUMPER_TRIGGER && !crashed)
        {
            OnCloseCall(collider);
        }
        else if (collider.gameObject.tag == BaseVehicle.UFO_TAG)
        {
            OnUFOBeamExit();
        }
    }

    protected virtual void Punch(float target)
    {

    }

    /// <summary>
    /// Unit direction of travel at the current distance, used by the 10 degree same-direction test.
    /// </summary>
    Vector3 GetTravelDirection()
    {
        return new Vector3(segment.GetCosAt(segmentDistanceCovered), segment.GetSinAt(segmentDistanceCovered), 0);
    }

    /// <summary>
    /// Switches off the remembered road sensor and forgets it, so a repeated call does nothing.
    /// </summary>
    protected void DeactivateAttachedRoadSensor()
    {
        if (this.roadSensorToDeactivate != null)
        {
            this.roadSensorToDeactivate.SetActive(false);
            this.roadSensorToDeactivate = null;
        }
    }

    protected virtual void OnSpecialCharacter()
    {
    }

    public virtual void OnUFOBeamEnter()
    {

    }

    public virtual void OnUFOBeamExit()
    {

    }

    protected virtual void OnCloseCall(Collider collider)
    {

    }
    #endregion

    #region following
    /// <summary>
    /// Finds the three sensor colliders by child name; a missing child leaves its field unchanged.
    /// </summary>
    private void InitFollower()
    {
        foreach (Transform child in transform)
        {
            if (child.gameObject.name == "frontSensor")
            {
                smallFrontSensor = child.gameObject.GetComponent<BoxCollider>();
            }
            else if (child.gameObject.name == "bumper trigger")
            {
                frontBumperDetector = child.gameObject.GetComponent<BoxCollider>();
            }
            else if (child.gameObject.name == "back trigger")
            {
                backBumperReceptor = child.gameObject.GetComponent<BoxCollider>();
            }
        }
    }

    /// <summary>
    /// Drops the follow when the leader is inactive, crashed, farther than the stored threshold or
    /// more than 2 speed units faster. The car then returns to intrinsic speed over 1 s unless it
    /// is stopped, and re-enables its front sensor.
    /// </summary>
    private void UpdateFollow()
    {
        Vector3 mePos = transform.position;
        Vector3 otherPos = followingCar.transform.position;

        mePos.z = 0f;
        otherPos.z = 0f;

        // Squared distance in X and Y only, compared with the squared threshold without taking a
        // square root.
        float distance = (mePos.x - otherPos.x) * (mePos.x - otherPos.x) + (mePos.y - otherPos.y) * (mePos.y - otherPos.y);

        if (followingCar.gameObject.activeInHierarchy == false || followingCar.crashed || distance > squaredDistanceToCarInFront
            || followingCar.scalarVelocity > (scalarVelocity + 2f))
        {
            followingCar = null;
            squaredDistanceToCarInFront = 0f;
            if (!crashed)
            {
                if (!IsStopped())
                {
                    SetTargetSpeed(intrinsicScalarSpeed, 1f);
                }
                AddFrontSensor();
            }
        }
    }

    /// <summary>
    /// Follow the specified anotherCar at a speed of the other car minus speedDifference, reaching
    /// that speed in breakingTime seconds.
    /// </summary>
    /// <param name="anotherCar">Another car.</param>
    /// <param name="speedDifference">Speed difference.</param>
    /// <param name="breakingTime">Breaking time.</param>
    protected void Follow(BaseVehicle anotherCar, float speedDifference, float breakingTime)
    {
        if (!canFollow || !anotherCar.canBeFollowed)
        {
            return;
        }

        if (followingCar != null)
        {
            return;
        }

        if (anotherCar == this)
        {
            throw new UnityException("a car can't follow itself... what were you thinking?!");
        }
        this.followingCar = anotherCar;

        Vector3 mePos = this.transform.position;
        Vector3 otherPos = anotherCar.transform.position;
        // The threshold is the current squared distance, at least 1, plus 0.7. Example: cars 0.8
        // apart give 0.64, which is raised to 1 and then to 1.7, so the follow breaks beyond about
        // 1.3 units.
        squaredDistanceToCarInFront = (mePos.x - otherPos.x) * (mePos.x - otherPos.x) + (mePos.y - otherPos.y) * (mePos.y - otherPos.y);
        if (squaredDistanceToCarInFront < 1)
        {
            squaredDistanceToCarInFront = 1f;
        }
        squaredDistanceToCarInFront += 0.7f;

        // The front sensor stays off while following, so it cannot start another follow.
        removeFrontSensor();
        SetTargetSpeed(anotherCar.scalarVelocity - speedDifference, breakingTime);
    }

    public void removeFrontSensor()
    {
        if (!canFollow)
            return;

        this.smallFrontSensor.gameObject.SetActive(false);
    }

    public void AddFrontSensor()
    {
        if (!canFollow)
            return;

        this.smallFrontSensor.gameObject.SetActive(true);
    }
    #endregion

    #region stopping
    public bool IsStopped()
    {
        return (stoppedTimer > 0.0f);
    }

    public void UpdateStop()
    {
        // Counts the stop down each frame and restarts the car when it runs out.
        if (stoppedTimer > 0f)
        {
            stoppedTimer -= Time.deltaTime;
            if (stoppedTimer <= 0f)
            {
                stoppedTimer = 0f;
                RestartAfterStop();
            }
        }

        // update the little red thing.
        if (stopAnim != null && scalarVelocity > 0f)
        {
            // Keeps the stop sign beside the car while it is still moving.
            stopAnim.transform.position = new Vector3(transform.position.x - 0.2f, transform.position.y + 0.2f, stopAnim.transform.position.z);
        }
    }

    
    /// <summary>
    /// Stops a stoppable car that has not crashed or been saved, braking to 0 over 0.3 s. A shorter
    /// stop never shortens a running timer: with 2 s left, Stop(1.5) keeps 2.
    /// </summary>
    public void Stop(float time)
    {
        if (!stoppable)
        {
            return;
        }

        if (crashed || savedByAngel)
        {
            return;
        }

        // The stop sign effect is created once and reused for later stops until it is cleared.
        if (stopAnim == null)
            stopAnim = VisualEffectManager.i.Show(VisualEffectType.StopSign, transform.position + new Vector3(-0.2f, 0.2f, 0), Quaternion.identity, VisualEffectGroup.Character);

        if (stoppedTimer <= 0f || (time > stoppedTimer))
        {
            stoppedTimer = time;
            SetTargetSpeed(0f, 0.3f);
            if (scalarVelocity > 0f)
            {
                SolvaRaAudioManager.PlayBrakes();
            }
            stopAnim.gameObject.GetComponent<PackedSprite>().PlayAnim(0, (int)(5f-time));

            ChangeBrakeLights(true);

            // Adds an extra effect with a 25 percent chance.
            if (Random.value < 0.25f)
            {
                VisualEffectManager.i.Show(VisualEffectType.Pizzicato, transform.position, Quaternion.identity, VisualEffectGroup.Character);
            }
        }
    }
    

    /// <summary>
    /// Resumes intrinsic speed over 1.5 s, expires the stop sign, turns off the brake lights and
    /// wakes the body.
    /// </summary>
    public virtual void RestartAfterStop()
    {
        if (!stoppable)
        {
            return;
        }

        SetTargetSpeed(intrinsicScalarSpeed, 1.5f);

        if (stopAnim != null)
        {
            stopAnim.GetComponent<ExpireObject>().ExpireNow();
            stopAnim = null;
        }

        ChangeBrakeLights(false);
        gameObject.rigidbody.WakeUp();
        stoppedTimer = 0;
    }
    #endregion

    #region accelerating
    /// <summary>
    /// Handles a swipe. A following car drops the link or refuses, depending on the challenge; a
    /// stopped car restarts; then the target becomes intrinsic speed times GetSwipedSpeedFactor,
    /// reached in 0.25 s.
    /// </summary>
    public virtual void Accelerate()
    {
        if (!canAccelerate)
            return;
        
        if (crashed)
        {
            // too late
            return;
        }

        // Assassin and Crash drop the follow and continue, Save and Survival honk and refuse, and
        // other challenge types continue while still following.
        if ((bool)followingCar)
        {
            switch (GameSetup.chal.type)
            {
                case ChallengeType.Assassin:
                    // unfollow!
                    followingCar = null;
                    break;
                case ChallengeType.Crash:
                    followingCar = null;
                    break;
                case ChallengeType.Save:
                case ChallengeType.Survival:
                    SolvaRaAudioManager.Play(hornCantMove);
                    int effectNumb = 0;
                    // The int overload Range(0, 4) gives 0 to 3, so an effect shows half the time.
                    switch (Random.Range(0, 4))
                    {
                        case 0:
                            effectNumb = VisualEffectManager.EFF_BANG_SMALL;
                            break;
                        case 1:
                            effectNumb = VisualEffectManager.EFF_SIP_SK;
                            break;
                    }

                    if (effectNumb > 0)
                    {
                        VisualEffectManager.i.Show(effectNumb, transform.position, Quaternion.identity, VisualEffectGroup.Character);
                    }
                    return;
            }
        }

        if (GameSetup.chal.type == ChallengeType.Assassin || GameSetup.chal.type == ChallengeType.Crash)
        {
            // In Assassin and Crash the boosted car switches off its front sensor and bumper
            // detector, so it no longer starts following or braking behind others.
            removeFrontSensor();
            frontBumperDetector.gameObject.SetActive(false);
        }

        if (stoppedTimer > 0f)
        {

            RestartAfterStop();
            SolvaRaAudioManager.PlaySqueal();
        }

        AddSkidMarks();

        int yayEffect = 0;
        // Range(0, 5) gives 0 to 4; three of the five values show an effect.
        switch (Random.Range(0, 5))
        {
            case 0:
                yayEffect = VisualEffectManager.EFF_YAY_1;
                break;
            case 1:
                yayEffect = VisualEffectManager.EFF_YEAH;
                break;
            case 2:
                yayEffect = VisualEffectManager.EFF_YES_SC;
                break;
        }

        if (yayEffect > 0)
        {
            VisualEffectManager.i.Show(yayEffect, transform.position, Quaternion.identity, VisualEffectGroup.Character);
        }

        SetTargetSpeed(intrinsicScalarSpeed * GetSwipedSpeedFactor(), 0.25f);

        // The swipe stat is counted on every swipe that gets this far, including one that restarts
        // a stopped car.
        PlayerData.i.incStat(StatType.CAR_SWIPED, 1f);

        SolvaRaAudioManager.Play(engineSound);
    }

    protected virtual float GetSwipedSpeedFactor()
    {
        return accelerationFactor;
    }

    protected virtual void AddSkidMarks()
    {
        // Types v-moto and harley leave no skid marks.
        if (type != "v-moto" && type != "harley")
            VisualEffectManager.i.Show(VisualEffectType.RoadMarks, transform.position + transform.TransformDirection(carForward * -0.2f), transform.rotation, VisualEffectGroup.RoadMarks);
    }
    #endregion

    #region collider switching
    /// <summary>
    /// Saves the current velocities before making the body kinematic.
    /// </summary>
    public void DisableRigidBody() {
        // save physics state to static area
        saveVelocity = this.rigidbody.velocity;
        saveAngularVelocity = this.rigidbody.angularVelocity;

        this.rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Restores the velocities from the most recent DisableRigidBody call, which are zero before
    /// any such call.
    /// </summary>
    public void EnableRigidBody() {
        this.rigidbody.isKinematic = false;

        //restore
        this.rigidbody.velocity = saveVelocity;
        this.rigidbody.angularVelocity = saveAngularVelocity;
    }
    #endregion

    #region helpers
    /// <summary>
    /// Looks the layer up by name on first use; the lookup repeats while the cached value is 0.
    /// </summary>
    private static int SPECIAL_CHARACTERS_LAYER
    {
        get
        {
            if (_specialCharactersLayer == 0)
            {
                _specialCharactersLayer = LayerMask.NameToLayer("Characters Effect");
            }

            return _specialCharactersLayer;
        }
    }

    private static int LAYER_BUMPER_TRIGGER
    {
        get
        {
            if (_layerBumperTrigger == 0)
            {
                _layerBumperTrigger = LayerMask.NameToLayer("AntiCollisionReceptor");
            }

            return _layerBumperTrigger;
        }
    }

    protected static int LAYER_IGNORE_COLLISIONS
    {
        get
        {
            if (_layerIgnoreCollisions == 0)
            {
                _layerIgnoreCollisions = LayerMask.NameToLayer("Cars Ignore Collisions");
            }

            return _layerIgnoreCollisions;
        }
    }

    protected virtual void ChangeBrakeLights(bool visible)
    {

    }
    #endregion

    #region injection
    public virtual bool CanInject()
    {
        return true;
    }
    #endregion

    #region Accelerated car (whether boss or bank truck)
    /// <summary>
    /// A car counts as accelerated when its target is more than 10 percent above intrinsic speed,
    /// for example above 4.4 for an intrinsic speed of 4.
    /// </summary>
    private bool IsAccelerated()
    {
        return this.targetVelocity > (this.intrinsicScalarSpeed * 1.1f);
    }
    #endregion
}
