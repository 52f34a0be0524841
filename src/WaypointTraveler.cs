/*
 * Moves an object along a list of waypoints, or toward an objective object, with its sprite turned
 * to face its motion. Travel can start after a delay, at once, on a trigger collision or on a
 * remote trigger. In FixedUpdate, WaypointTravel picks targetPositionDelta, Move turns it into a
 * fixed-speed world-space step, and the sprite is then flipped or rotated. Update keeps the clock
 * for the delayed start and stores the per-frame horizontal direction of the traveler and of its
 * objective in protected fields. FallToDeath freezes the route, sends the object downward, adds
 * its value to the score and can show a growing value popup before deactivating the object. Every
 * start of travel, and the stop at the end of a reset route, goes through
 * OnWaypointTravelorStateChanged, which raises the event and mutes or unmutes the looping travel
 * sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class WaypointTraveler : MonoBehaviour
{

    /// <summary>
    /// Idle is true only when travel stops at the end of a reset route, and false whenever travel
    /// starts.
    /// </summary>
    public class WaypointTravelorEventArgs : EventArgs
    {
        public bool Idle { get; set; }
    }

    /// <summary>
    /// Route points, visited in list order from index 0, or from the last index when
    /// reverseWaypointOrder is set. An assigned objective takes priority over them until
    /// hasObtainedObjective is true.
    /// </summary>
    [SerializeField]
    List<GameObject> WaypointPositions;

    [SerializeField]
    protected GameObject objective;

    /// <summary>
    /// Added to the y of every target, both the objective and each waypoint, so the traveler aims
    /// above or below them.
    /// </summary>
    [SerializeField]
    float objectiveWaypointVerticalOffset;

    [SerializeField]
    private AudioClip stompedSFX;

    [SerializeField]
    private AudioClip travelSFX;

    /// <summary>
    /// Compared with the gametime clock kept in Update. A zero delay starts travel in Awake
    /// instead, unless travel waits for a trigger.
    /// </summary>
    [Tooltip("Default=0 - Set a value in seconds, how long the enemy should wait to move")]
    [SerializeField]
    float StartTravelingAfterSeconds;

    [SerializeField]
    bool showValueOnContact;

    /// <summary>
    /// When set, trigger enter and exit start and stop travel, the timed and immediate starts are
    /// skipped, and the travel loop starts muted. When clear, ActivateWaypointTraveler only
    /// reactivates an inactive object and DeactivateWaypointTraveler deactivates it.
    /// </summary>
    [SerializeField]
    bool startTravelingWhenTriggered;

    /// <summary>
    /// Read in both OnEnable and OnDisable to decide whether the static RemoteTrigger handler is
    /// attached and detached.
    /// </summary>
    [SerializeField]
    bool subscribeToRemoteTrigger;

    [SerializeField]
    RemoteTrigger validTrigger;

    /// <summary>
    /// Palindrome travel changes this at runtime, so it holds the current direction of travel, not
    /// only the initial one.
    /// </summary>
    [SerializeField]
    bool reverseWaypointOrder;

    [SerializeField]
    bool palindromeThroughWaypoints;

    [SerializeField]
    bool includeUpAndDown;

    /// <summary>
    /// Ignored when palindromeThroughWaypoints is set. When neither flag is set, passing the last
    /// waypoint wraps the route to index 0.
    /// </summary>
    [SerializeField]
    bool resetWhenReachesLastWaypoint;

    public delegate void WaypointTravelorStateChangedEventHandler(object source, WaypointTravelorEventArgs args);

    public event WaypointTravelorStateChangedEventHandler WaypointTravelorStateChanged;

    /// <summary>
    /// World units per second. Move scales the unit direction by it.
    /// </summary>
    [SerializeField]
    private float speed = 1.0f;

    /// <summary>
    /// Added to GameController.instance.Score on each death and shown in the value popup.
    /// </summary>
    [SerializeField]
    protected int value = 100;

    /// <summary>
    /// The popup font grows one point per frame from startingFontSize to endingFontSize, and
    /// Deactivate restores the starting size.
    /// </summary>
    [SerializeField]
    private int startingFontSize = 16;

    [SerializeField]
    private int endingFontSize = 48;

    [SerializeField]
    private bool spriteOrientationFollowsDirection = true;

    /// <summary>
    /// Gives the way the art faces at positive x scale, so Awake can read facingRight from the sign
    /// of lossyScale.x.
    /// </summary>
    [SerializeField]
    private bool normallyFacesRight = true;

    private SpriteRenderer spriteRenderer;
    /// <summary>
    /// The last non-trigger Collider2D found in Awake. It is disabled after a death and re-enabled
    /// by Deactivate.
    /// </summary>
    private Collider2D col;
    private Canvas uiCanvas;
    private Text valueText;
    private Shadow shadow;
    private int currentWaypoint = 0;
    /// <summary>
    /// Vector from the traveler to its current target; Move uses only its direction. WaypointTravel
    /// refreshes it every travel step until death, after which it stays frozen.
    /// </summary>
    private Vector3 targetPositionDelta;
    /// <summary>
    /// Last velocity set by Move. Update reads the sign of its x into myDirection.
    /// </summary>
    private Vector3 moveDirection = Vector3.zero;
    private Vector3 startingPosition;
    private Quaternion startingRotation;
    private AudioSource audioSource;
    private float horizontalPositionOld;
    private float verticalPositionOld;
    private bool facingRight;
    protected bool hasObtainedObjective = false;
    protected bool hasArrivedAtObjectiveLocation = false;
    /// <summary>
    /// Start time on the gametime clock. Awake sets it to deltaTime plus the delay, and OnGameEnded
    /// pushes it to float.MaxValue.
    /// </summary>
    private float startTravelingTime;
    protected bool doStartTraveling = false;
    private float gametime;
    /// <summary>
    /// The objective's x from the previous Update, used to tell which way it moved.
    /// </summary>
    private float lastObjectiveXPosition;
    protected ObjectDirection myDirection = ObjectDirection.Still;
    protected ObjectDirection objectiveDirection = ObjectDirection.Still;
    /// <summary>
    /// True from FallToDeath until Deactivate. While it is set, WaypointTravel is skipped and the
    /// traveler keeps moving along the frozen delta that was bent downward.
    /// </summary>
    private bool sentToDeath = false;

    /// <summary>
    /// Handles a collider that entered a trigger; only the objective or an object tagged Player
    /// counts. An inactive traveler is reactivated, which runs OnEnable. An active traveler starts
    /// travel only when startTravelingWhenTriggered is set.
    /// </summary>
    public void ActivateWaypointTraveler(GameObject triggeredGameObject, Collider2D collider)
    {
        if (collider.gameObject == objective || collider.gameObject.tag == "Player")
        {
            if (this.gameObject.activeSelf)
            {
                if (startTravelingWhenTriggered)
                {
                    doStartTraveling = true;
                    OnWaypointTravelorStateChanged(false);
                }
            }
            else
            {
                this.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Counterpart of ActivateWaypointTraveler for the same colliders. With
    /// startTravelingWhenTriggered it only clears doStartTraveling, without raising the state event
    /// or muting audio; otherwise it deactivates the GameObject.
    /// </summary>
    public void DeactivateWaypointTraveler(GameObject triggeredGameObject, Collider2D collider)
    {
        if (collider.gameObject == objective || collider.gameObject.tag == "Player")
        {
            if (startTravelingWhenTriggered)
            {
                doStartTraveling = false;
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// The state event runs before the clip is started here, so that event only changes the volume
    /// of a loop that was already playing.
    /// </summary>
    public void TriggerTravel()
    {
        doStartTraveling = true;
        OnWaypointTravelorStateChanged(false);

        if (!audioSource.isPlaying)
        {
            audioSource.clip = travelSFX;
            audioSource.loop = true;
            audioSource.Play();
        }
    }

    protected virtual void Awake()
    {
        // This single AudioSource plays both the looping travel clip and the one-shot stomp sound.
        audioSource = this.GetComponentInParent<AudioSource>();

        if (audioSource == null)
        {
            audioSource = this.GetComponent<AudioSource>();
        }

        spriteRenderer = this.GetComponent<SpriteRenderer>();

        Collider2D[] colliders = this.GetComponents<Collider2D>();

        // Only a non-trigger collider is kept, the last one when there are several. Trigger
        // colliders are never disabled by this class.
        foreach (Collider2D c in colliders)
        {
            if (!c.isTrigger)
            {
                col = c;
            }
        }

        uiCanvas = this.GetComponentInChildren<Canvas>();
        valueText = this.GetComponentInChildren<Text>();
        shadow = this.GetComponentInChildren<Shadow>();
        // Example: a delay of 2 with a deltaTime of 0.02 at this point starts travel once gametime
        // reaches 2.02.
        startTravelingTime = Time.deltaTime + StartTravelingAfterSeconds;

        if (StartTravelingAfterSeconds == 0 && !startTravelingWhenTriggered && !doStartTraveling)
        {
            doStartTraveling = true;
            OnWaypointTravelorStateChanged(false);
        }

        // With an empty list and reverseWaypointOrder this is -1, but WaypointTravel never indexes
        // an empty list.
        currentWaypoint = reverseWaypointOrder ? WaypointPositions.Count - 1 : 0;
        sentToDeath = false;

        // Example: art drawn facing left (normallyFacesRight clear) with an x scale of -1 counts
        // as facing right.
        if (normallyFacesRight)
        {
            facingRight = transform.lossyScale.x > 0 ? true : false;
        }
        else
        {
            facingRight = transform.lossyScale.x < 0 ? true : false;
        }
    }

    void Start()
    {
        // This pose is restored by ResetTransformToInitialState when a reset route ends.
        startingPosition = this.transform.position;
        startingRotation = this.transform.rotation;

        if (objective != null)
        {
            lastObjectiveXPosition = objective.transform.position.x;
        }
    }

    /// <summary>
    /// Handlers are attached on every enable and removed on every disable, so a deactivated
    /// traveler ignores game end, music and remote triggers.
    /// </summary>
    void OnEnable()
    {
        GameController.GameEnded += OnGameEnded;
        GameController.MusicStarted += GameController_MusicStarted;

        if (subscribeToRemoteTrigger)
        {
            RemoteTrigger.Triggered += RemoteTrigger_Triggered;
        }
    }

    void OnDisable()
    {
        GameController.GameEnded -= OnGameEnded;
        GameController.MusicStarted -= GameController_MusicStarted;

        if (subscribeToRemoteTrigger)
        {
            RemoteTrigger.Triggered -= RemoteTrigger_Triggered;
        }
    }

    void RemoteTrigger_Triggered(RemoteTrigger trigger)
    {
        if (trigger == validTrigger)
        {
            TriggerTravel();
        }
    }

    /// <summary>
    /// Starts the travel loop when the music starts. A traveler waiting for a trigger plays it at
    /// volume 0, and OnWaypointTravelorStateChanged raises it to 1 when travel starts, because that
    /// method only adjusts a clip that is already playing.
    /// </summary>
    void GameController_MusicStarted()
    {
        if (audioSource != null && !audioSource.isPlaying)
        {
            audioSource.clip = travelSFX;
            audioSource.loop = true;

            if (startTravelingWhenTriggered)
            {
                audioSource.volume = 0f;
            }
            else
            {
                audioSource.volume = 1f;
            }

            audioSource.Play();
        }
    }

    // Update is called once per frame
    protected virtual void Update()
    {
        // Update does not run while the object is inactive or the component is disabled, so that
        // time does not count toward the delayed start.
        gametime += Time.deltaTime;

        // This also restarts an untriggered traveler on the frame after a reset route stops it, so
        // such a route begins again from the restored pose.
        if (startTravelingTime <= gametime && !startTravelingWhenTriggered && !doStartTraveling)
        {
            doStartTraveling = true;
            OnWaypointTravelorStateChanged(false);
        }

        if (objective != null)
        {
            float currentObjectiveXPosition = objective.transform.position.x;

            // Exact comparison with last frame's x, so any movement, however small, counts as Left
            // or Right.
            if (currentObjectiveXPosition < lastObjectiveXPosition)
            {
                objectiveDirection = ObjectDirection.Left;
            }
            else if (currentObjectiveXPosition == lastObjectiveXPosition)
            {
                objectiveDirection = ObjectDirection.Still;
            }
            else
            {
                objectiveDirection = ObjectDirection.Right;
            }

            lastObjectiveXPosition = objective.transform.position.x;
        }


        // moveDirection is set in FixedUpdate, so this reflects the last physics step, not this
        // frame.
        if (moveDirection.x < 0)
        {
            myDirection = ObjectDirection.Left;
        }
        else if (moveDirection.x == 0)
        {
            myDirection = ObjectDirection.Still;
        }
        else
        {
            myDirection = ObjectDirection.Right;
        }
    }

    void FixedUpdate()
    {
        if (doStartTraveling)
        {
            // Nothing moves, flips or rotates until travel starts, and the sprite is shown on the
            // first travel step.
            if (!spriteRenderer.enabled)
            {
                spriteRenderer.enabled = true;
            }

            horizontalPositionOld = this.transform.position.x;
            verticalPositionOld = this.transform.position.y;

            // After FallToDeath the target is no longer refreshed, so Move keeps following the
            // downward-bent delta.
            if (!sentToDeath)
            {
                WaypointTravel();
            }

            Move();

            if (spriteOrientationFollowsDirection)
            {
                if (includeUpAndDown)
                {
                    float diffHorizontalPosition = Mathf.Abs(this.transform.position.x - horizontalPositionOld);
                    float diffVerticalPosition = Mathf.Abs(this.transform.position.y - verticalPositionOld);

                    // Ties count as horizontal, including a step with no movement at all.
                    if (diffHorizontalPosition >= diffVerticalPosition)
                    {
                        if (this.transform.rotation.eulerAngles.z != 0)
                        {
                            this.transform.rotation = Quaternion.identity;
                        }

                        // A step with no x change falls to the else branch and turns the sprite to
                        // face right.
                        if (this.transform.position.x < horizontalPositionOld)
                        {
                            if (facingRight)
                            {
                                Flip();
                            }
                        }
                        else
                        {
                            if (!facingRight)
                            {
                                Flip();
                            }
                        }
                    }
                    else
                    {
                        // Going down
                        if (this.transform.position.y < verticalPositionOld)
                        {
                            // Rotation is applied only from identity, so it never stacks across
                            // steps. Facing right first makes -90 point the sprite's front down
                            // and +90 point it up.
                            if (this.transform.rotation == Quaternion.identity)
                            {
                                if (!facingRight)
                                {
                                    Flip();
                                }

                                this.transform.Rotate(0, 0, -90);
                            }
                        }
                        // Going up
                        else if (this.transform.position.y > verticalPositionOld)
                        {
                            if (this.transform.rotation == Quaternion.identity)
                            {
                                if (!facingRight)
                                {
                                    Flip();
                                }

                                this.transform.Rotate(0, 0, 90);
                            }
                        }
                    }
                }
                else
                {
                    // Without includeUpAndDown the sprite is only flipped left or right. A step
                    // with no x change again makes it face right.
                    if (this.transform.position.x < horizontalPositionOld)
                    {
                        if (facingRight)
                        {
                            Flip();
                        }
                    }
                    else
                    {
                        if (!facingRight)
                        {
                            Flip();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Sets targetPositionDelta for this physics step. The current waypoint counts as reached
    /// within 0.1 units (squared distance 0.01), and the index then advances.
    /// </summary>
    private void WaypointTravel()
    {
        Vector3 currentWaypointPosition = new Vector3(0, 0, 0);

        // Reaching the objective sets hasArrivedAtObjectiveLocation. From then on the delta is
        // zero and the traveler holds still, even if the objective moves away.
        if (!hasObtainedObjective && objective != null)
        {
            if (hasArrivedAtObjectiveLocation)
            {
                targetPositionDelta = Vector3.zero;
            }
            else
            {
                currentWaypointPosition = new Vector3(objective.transform.position.x, objective.transform.position.y + objectiveWaypointVerticalOffset, objective.transform.position.z);
                targetPositionDelta = currentWaypointPosition - this.transform.position;

                if (targetPositionDelta.sqrMagnitude <= 0.01f)
                {
                    hasArrivedAtObjectiveLocation = true;
                }
            }
        }
        else if (WaypointPositions.Count > 0)
        {
            GameObject waypoint = WaypointPositions[currentWaypoint];
            currentWaypointPosition = new Vector3(waypoint.transform.position.x, waypoint.transform.position.y + objectiveWaypointVerticalOffset, waypoint.transform.position.z);
            targetPositionDelta = currentWaypointPosition - this.transform.position;

            if (targetPositionDelta.sqrMagnitude <= 0.01f)
            {
                if (reverseWaypointOrder)
                {
                    // Reverse travel. Below index 0 it either turns forward (palindrome) or wraps
                    // to the last waypoint.
                    currentWaypoint--;
                    if (currentWaypoint < 0)
                    {
                        if (palindromeThroughWaypoints)
                        {
                            reverseWaypointOrder = false;
                            // Index 0 was just reached, so forward travel resumes at index 1, or
                            // stays at 0 when it is the only waypoint.
                            currentWaypoint = WaypointPositions.Count > 1 ? 1 : 0;
                        }
                        else
                        {
                            currentWaypoint = WaypointPositions.Count - 1;
                        }
                    }
                }
                else
                {
                    // Example with 3 waypoints: after index 2 is reached the index becomes 3,
                    // which is out of range and is handled below.
                    currentWaypoint++;
                    if (currentWaypoint >= WaypointPositions.Count)
                    {
                        if (palindromeThroughWaypoints)
                        {
                            // The last waypoint, the one just reached, is targeted again; later
                            // reaches then step the index down through the list to 0.
                            reverseWaypointOrder = true;
                            currentWaypoint = WaypointPositions.Count - 1;
                        }
                        else if (resetWhenReachesLastWaypoint)
                        {
                            // The stop raises the idle event, sets the index back to 0 and
                            // restores the pose one frame later. A triggered traveler then waits
                            // for another trigger.
                            if (doStartTraveling)
                            {
                                doStartTraveling = false;
                                OnWaypointTravelorStateChanged(true);

                                currentWaypoint = 0;
                                StartCoroutine(ResetTransformToInitialState());
                            }
                        }
                        else
                        {
                            currentWaypoint = 0;
                        }
                    }
                }
            }
        }
    }

    protected virtual void Move()
    {
        // A zero delta normalizes to zero, so the traveler stops. In FixedUpdate, Time.deltaTime
        // is the fixed step: speed 1 with a 0.02 s step moves 0.02 units.
        moveDirection = targetPositionDelta.normalized * speed;
        this.transform.Translate(moveDirection * Time.deltaTime, Space.World);
    }

    protected void FallToDeath()
    {
        // Runs once until Deactivate clears sentToDeath. Subtracting 50 from y turns travel almost
        // straight down at the same speed: (3, 0, 0) becomes (3, -50, 0), about (0.06, -1.0) once
        // normalized.
        if (!sentToDeath)
        {
            targetPositionDelta = new Vector3(targetPositionDelta.x, targetPositionDelta.y - 50f, targetPositionDelta.z);
            sentToDeath = true;

            // The looping travel sound is stopped, so only the stomp plays, at full volume.
            if (audioSource.isPlaying)
            {
                audioSource.Stop();
            }

            if (stompedSFX != null)
            {
                audioSource.volume = 1;
                audioSource.PlayOneShot(stompedSFX);
            }

            GameController.instance.Score += value;

            // Without the popup, Deactivate is never started, so the traveler stays active, dead
            // and falling.
            if (showValueOnContact)
            {
                RectTransform uiCanvasRect = uiCanvas.GetComponent<RectTransform>();

                if (!facingRight)
                {
                    uiCanvasRect.transform.localScale = new Vector3(-0.02f, 0.02f, 0.02f);
                }
                else
                {
                    uiCanvasRect.transform.localScale = new Vector3(0.02f, 0.02f, 0.02f);
                }

                valueText.text = value.ToString();
                StartCoroutine(ZoomValueText());
            }

            StartCoroutine(DisableCollider());
        }
    }

    /// <summary>
    /// Negating localScale.x mirrors the sprite and all of its children, the value canvas included.
    /// </summary>
    private void Flip()
    {
        facingRight = !facingRight;

        Vector3 scale = this.transform.localScale;

        scale.x *= -1;

        this.transform.localScale = scale;
    }

    /// <summary>
    /// Only stops movement; the audio is left as it is. The delayed start is put out of reach, or
    /// Update would set the traveler going again on the next frame.
    /// </summary>
    private void OnGameEnded()
    {
        doStartTraveling = false;
        startTravelingTime = float.MaxValue;
    }

    IEnumerator DisableCollider()
    {
        yield return null;
        col.enabled = false;
    }

    IEnumerator ResetTransformToInitialState()
    {
        yield return null;
        this.transform.position = startingPosition;
        this.transform.rotation = startingRotation;

        // Leaves facingRight true, whatever facing Awake recorded.
        if (!facingRight)
        {
            Flip();
        }
    }

    IEnumerator ZoomValueText()
    {
        // Each call adds one point and starts a new coroutine for the next frame. Growing from 16
        // to 48 takes 32 frames before the 0.3625 s fade and Deactivate.
        yield return null;
        if (valueText.fontSize < endingFontSize)
        {
            valueText.fontSize += 1;
            StartCoroutine(ZoomValueText());
        }
        else
        {
            valueText.CrossFadeAlpha(0f, 0.3625f, false);
            shadow.enabled = false;
            StartCoroutine(Deactivate());
        }
    }

    IEnumerator Deactivate()
    {
        yield return new WaitForSeconds(0.75f);
        // Restores the text, shadow, collider and death state so a reactivated traveler starts
        // clean; deactivating also runs OnDisable, which removes the event handlers.
        valueText.text = string.Empty;
        valueText.fontSize = startingFontSize;
        shadow.enabled = true;
        col.enabled = true;
        sentToDeath = false;
        this.gameObject.SetActive(false);
    }

    protected virtual void OnWaypointTravelorStateChanged(bool isIdle)
    {
        // Listeners are told first. A running travel loop is then muted when idle and set to full
        // volume otherwise; a stopped clip is neither started nor stopped.
        if (WaypointTravelorStateChanged != null)
        {
            WaypointTravelorStateChanged(this, new WaypointTravelorEventArgs { Idle = isIdle });
        }

        if (audioSource != null)
        {
            if (isIdle)
            {
                if (audioSource.isPlaying)
                {
                    audioSource.volume = 0;
                }
            }
            else
            {
                if (audioSource.isPlaying)
                {
                    audioSource.volume = 1;
                }
            }
        }
    }
}
