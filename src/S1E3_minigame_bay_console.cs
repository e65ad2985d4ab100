/*
 * Runs a crane-console minigame across two warehouse screens. checkButton takes a command string
 * ("hold", "drop" or a direction) and either starts an automatic move or records a direction.
 * Update, throttled to a 0.05 s tick, moves the crane, clamps it to the current screen's borders,
 * steps automatic moves toward crane_destination and applies gravity to dropped objects. Shared
 * flags tie this together: craneMoving blocks new commands until an automatic move arrives,
 * objectOnCrane holds the gripped crane point index (or -1), and resistance counts the ticks the
 * crane must strain before activateObject stages a break or release. dropToPoint and
 * putPipeOnPlace chain multi-leg moves that continue each time the crane arrives.
 */
using UnityEngine;

public class S1E3_minigame_bay_console : MonoBehaviour
{
    /// <summary>
    /// Child 1 carries the Animator for the hand opening and closing clips; shakeCrane jitters
    /// child 0 and child 1 together.
    /// </summary>
    public GameObject crane;
    /// <summary>
    /// Children are indexed by the CHAIN_/PIPE_/BOX/TRIANGLE constants. A child's activeSelf marks
    /// whether that point can be gripped, and several moves are blocked while certain points are
    /// active.
    /// </summary>
    public GameObject crane_points;
    /// <summary>
    /// activateObject switches children 0, 1, 2, 5 and 6 on for the matching break; changeScreen(1)
    /// switches children 0 to 6 off again.
    /// </summary>
    public GameObject animations;
    public GameObject animatedPipe01;
    public GameObject animatedPipe03;
    /// <summary>
    /// Index 1 is the screen where objects are gripped and fall. Its activeSelf picks the border
    /// rules, enables gripping and is the target of camera shake.
    /// </summary>
    public GameObject[] warehouse_screens = new GameObject[2];
    public GameObject workingIcon;
    public GameObject ratFollower;

    /// <summary>
    /// Time.time at which the next fixed-rate tick in Update may run.
    /// </summary>
    private float time_counter;
    
    /// <summary>
    /// Seconds between ticks, so Update's tick body runs at most about 20 times a second.
    /// </summary>
    private float time_rate = 0.05f;
    /// <summary>
    /// Distance per tick for manual moves, and the base rate for automatic moves.
    /// </summary>
    private float speed = 0.1f;
    /// <summary>
    /// Added to fallingSpeed on every tick, so a dropped object accelerates.
    /// </summary>
    private float g = 0.015f;
    private float cameraShaking = 0.01f;
    private float maxShaking = 0.07f;
    /// <summary>
    /// Floor height. A falling object stops with its centre at groundLevel plus half its sprite
    /// height: with -1.10 and a 0.4-high sprite it rests at y = -0.9.
    /// </summary>
    private float groundLevel = -1.10f;
    private float fallingSpeed;

    /// <summary>
    /// True while an automatic move toward crane_destination is running. checkButton ignores every
    /// command and manual movement is skipped during it.
    /// </summary>
    public bool craneMoving = false;
    /// <summary>
    /// Counts down once per Update frame, not once per tick.
    /// </summary>
    private float cameraShakingTime;

    /// <summary>
    /// Multiplier on speed for automatic moves; it is reset to 3 on every arrival.
    /// </summary>
    private int craneSpeedCoeff = 3;
    private Vector2 crane_destination;
    /// <summary>
    /// Set by a direction command and cleared in Update as soon as the left mouse button is not
    /// held.
    /// </summary>
    private bool command_working = false;
    private string direction;
    /// <summary>
    /// Rest positions of crane children 0 and 1, captured on each arrival. shakeCrane clamps around
    /// them and the end of resistance restores them.
    /// </summary>
    private Vector3 normalCranePos;
    private Vector3 normalHandPos;
    /// <summary>
    /// Set true only when the hand closes (on arrival or an empty grip), not when a grip move
    /// starts.
    /// </summary>
    public bool isHold = false;
    private bool objectFalling = false;
    private bool isHighFalling = false;
    /// <summary>
    /// Together with pipeToPlaceAnimation this marks the stage of putPipeOnPlace: false/false
    /// starts leg one, true/false starts leg two, true/true releases.
    /// </summary>
    private bool pipeToPlace = false;
    private bool pipeToPlaceAnimation = false;
    /// <summary>
    /// Set on the last putPipeOnPlace leg so that its arrival does not restart the sequence.
    /// changeScreen(1) or a pipe drop on screen 0 clears it.
    /// </summary>
    private bool oddyMoving = false;
    private bool pipe_01_broken = false;
    public bool pipe_02_broken = false;
    public bool pipe_02_holding = false;
    public bool dropTriangle = false;
    private bool dropBox = false;
    public bool pipe02InPosition = false;
    /// <summary>
    /// False while the first pipe is placed and true afterward, which switches putPipeOnPlace to
    /// the pipe 3 route.
    /// </summary>
    private bool secondPipeIsComing = false;
    /// <summary>
    /// Makes the "dontmove" checkAction fire only once.
    /// </summary>
    private bool dontMoveObjects = false;
    /// <summary>
    /// Ensures the hard-move sound is started once and stopped once per strain.
    /// </summary>
    private bool playHardSound = false;
    
    /// <summary>
    /// Object being moved by the gravity step; it is null when nothing falls.
    /// </summary>
    private GameObject objFall;
    /// <summary>
    /// Rest position of screen 1, captured at each landing and used as the centre for clamping
    /// camera shake.
    /// </summary>
    private Vector3 wareNormalPos;

    /// <summary>
    /// -1 when nothing is targeted or held; otherwise the crane_points child index of the target.
    /// </summary>
    private int objectOnCrane;
    /// <summary>
    /// These values are crane_points child indices. For CHAIN_01, CHAIN_02, CHAIN_03 and PIPE_02
    /// they also equal the animations child that activateObject enables.
    /// </summary>
    private const int CHAIN_01 = 0;
    private const int CHAIN_02 = 1;
    private const int PIPE_01 = 2;
    private const int BOX = 3;
    private const int TRIANGLE = 4;
    private const int CHAIN_03 = 5;
    private const int PIPE_02 = 6;
    private const int PIPE_03 = 7;

    /// <summary>
    /// Scratch coordinates shared by the camera shake in Update and by shakeCrane.
    /// </summary>
    private float xPos;
    private float yPos;
    /// <summary>
    /// Ticks of strain left before the crane can lift what it grips. Only "up" ticks count it down;
    /// the other directions just shake while it is positive.
    /// </summary>
    private int resistance;
    /// <summary>
    /// False until the first automatic arrival, so the opening move from Start ends without closing
    /// the hand.
    /// </summary>
    private bool firstTimeCraneSwitch = false;

    /// <summary>
    /// Shows screen 0 and starts an automatic move to (2.0, 0.1) at speed coefficient 8. With
    /// firstTimeCraneSwitch still false, the arrival grips nothing.
    /// </summary>
    void Start()
    {
        objectOnCrane = -1;
        warehouse_screens[0].SetActive(true);
        warehouse_screens[1].SetActive(false);
        workingIcon.GetComponent<Animator>().Play("blinking");
        
        crane_destination = new Vector2(2.0f, 0.1f);
        craneSpeedCoeff = 8;
        craneMoving = true;
        engine.Instance.playSoundByID("sound_telpher_horiz");
        isHold = false;
    }
	
    // Update is called once per frame
    void Update()
    {

        // Camera shaking
        if (cameraShakingTime > 0)
        {
            // Decremented per frame, so enableCameraShake's 25 gives 25 frames of shake whatever
            // the frame rate.
            cameraShakingTime -= 1;

            if (warehouse_screens[1].activeSelf)
            {
                xPos = warehouse_screens[1].transform.position.x + Random.Range(-cameraShaking, cameraShaking);
                yPos = warehouse_screens[1].transform.position.y + Random.Range(-cameraShaking, cameraShaking);
            }

            // Each frame adds a random offset, and the clamps keep the random walk within
            // ±maxShaking of the rest position. For example, rest x 0 and a drifted 0.08 becomes
            // 0.07.
            if (xPos < wareNormalPos.x - maxShaking)
            {
                xPos = wareNormalPos.x - maxShaking;
            }
            if (xPos > wareNormalPos.x + maxShaking)
            {
                xPos = wareNormalPos.x + maxShaking;
            }
            if (yPos < wareNormalPos.y - maxShaking)
            {
                yPos = wareNormalPos.y - maxShaking;
            }
            if (yPos > wareNormalPos.y + maxShaking)
            {
                yPos = wareNormalPos.y + maxShaking;
            }
            warehouse_screens[1].transform.position = new Vector3(xPos, yPos, warehouse_screens[1].transform.position.z);

            // On the last frame the screen snaps back exactly to its rest position.
            if (cameraShakingTime == 0)
            {
                warehouse_screens[1].transform.position = wareNormalPos;
            }
        }

        // Gate for the fixed-rate tick. Everything up to the end of gravity runs once per 0.05 s
        // at most.
        if (Time.time > time_counter)
        {
            time_counter = Time.time + time_rate;

            // Manual movement needs a held direction, no automatic move and nothing falling.
            if (command_working == true && craneMoving == false && !objectFalling)
            {
                // A broken second pipe that is still gripped pins the crane, so every direction
                // only shakes.
                if (isHold && objectOnCrane == PIPE_02 && pipe_02_broken && pipe_02_holding)
                {
                    shakeCrane();
                    return;
                }

                float t_x = crane.transform.position.x;
                float t_y = crane.transform.position.y;

                if (direction == "down")
                {
                    // Moving down while still straining only shakes the crane.
                    if (resistance > 0)
                    {
                        shakeCrane();
                        return;
                    }
                    // A gripped chain blocks descending without shaking.
                    if (isHold == true)
                    {
                        if (objectOnCrane == CHAIN_01 || objectOnCrane == CHAIN_02)
                        {
                            return;
                        }
                    }
                    crane.transform.position = new Vector2(t_x, t_y - speed);

                }

                if (direction == "up")
                {
                    if (isHold == true && objectOnCrane == PIPE_01)
                    {
                        // Если сверху точки крепления цепей
                        if (crane_points.transform.GetChild(CHAIN_01).gameObject.activeSelf || crane_points.transform.GetChild(CHAIN_02).gameObject.activeSelf)
                        {
                            shakeCrane();
                            if (!playHardSound)
                            {
                                engine.Instance.playSoundByID("sound_telpher_move_hard");
                                playHardSound = true;
                            }
                            return;
                        }
                    }

                    // The second pipe cannot be pulled up while the CHAIN_03 point is still active.
                    if (isHold == true && objectOnCrane == PIPE_02)
                    {
                        if (crane_points.transform.GetChild(CHAIN_03).gameObject.activeSelf)
                        {
                            shakeCrane();
                            if (!playHardSound)
                            {
                                engine.Instance.playSoundByID("sound_telpher_move_hard");
                                playHardSound = true;
                            }
                            return;
                        }
                    }

                    // Each up tick spends one point of resistance. With 30: ticks 30→2 shake, the
                    // tick reaching 1 restores the rest positions and stops the sound, and the
                    // tick reaching 0 pauses. Lifting begins on the next tick, about 1.5 s after
                    // the first press.
                    if (resistance > 0)
                    {
                        if (!playHardSound)
                        {
                            engine.Instance.playSoundByID("sound_telpher_move_hard");
                            playHardSound = true;
                        }

                        resistance -= 1;

                        if (resistance > 1)
                        {
                            shakeCrane();
                        }
                        if (resistance == 1)
                        {
                            crane.transform.GetChild(0).transform.position = normalCranePos;
                            crane.transform.GetChild(1).transform.position = normalHandPos;

                            if (playHardSound)
                            {
                                engine.Instance.stopSoundByID("sound_telpher_move_hard");
                                playHardSound = false;
                            }
                        }
                        return;
                    }

                    // Once the strain is spent, every up tick with one of these targets calls
                    // activateObject. Chains release on the first call, the first pipe breaks
                    // once, and the second pipe starts its scripted sequence.
                    if (objectOnCrane == CHAIN_01)
                    {
                            activateObject();
                    }
                    if (objectOnCrane == CHAIN_02)
                    {
                            activateObject();
                    }
                    if (objectOnCrane == CHAIN_03)
                    {
                            activateObject();
                    }
                    if (objectOnCrane == PIPE_01)
                    {
                        activateObject();
                    }
                    if (objectOnCrane == PIPE_02)
                    {
                        activateObject();
                    }

                    crane.transform.position = new Vector2(t_x, t_y + speed);
                }

                if (direction == "right")
                {
                    if (resistance > 0)
                    {
                        shakeCrane();
                        return;
                    }
                    crane.transform.position = new Vector2(t_x + speed, t_y);
                }

                if (direction == "left")
                {
                    if (resistance > 0)
                    {
                        shakeCrane();
                        return;
                    }
                    crane.transform.position = new Vector2(t_x - speed, t_y);
                }

                /// borders
                if (crane.transform.position.y < -0.9f)
                {
                    crane.transform.position = new Vector2(crane.transform.position.x, -0.9f);
                }

                if (crane.transform.position.y > 1.0f)
                {
                    crane.transform.position = new Vector2(crane.transform.position.x, 1.0f);
                }

                // Screen 1 has its right edge at 1.33. A held box or triangle is stopped at x =
                // -2.5, short of the -2.75 switch point, so it cannot be carried to screen 0. A
                // held box cannot go below -0.39.
                if (warehouse_screens[1].activeSelf)
                {
                    if (crane.transform.position.x > 1.33f)
                    {
                        crane.transform.position = new Vector2(1.33f, crane.transform.position.y);
                    }
                    if (objectOnCrane == BOX || objectOnCrane == TRIANGLE)
                    {
                        if (isHold)
                        {
                            if (crane.transform.position.x < -2.5f)
                            {
                                crane.transform.position = new Vector2(-2.5f, crane.transform.position.y);
                                if (!dontMoveObjects)
                                {
                                    dontMoveObjects = true;
                                    engine.Instance.checkAction("USE", "S1E3_bay_console_dontmove");
                                }
                            }
                            if (objectOnCrane == BOX)
                            {
                                if (crane.transform.position.y < -0.39f)
                                {
                                    crane.transform.position = new Vector2(crane.transform.position.x, -0.39f);
                                }
                            }
                        }

                    }

                    if (crane.transform.position.x < -2.75f)
                    {
                        changeScreen(0);
                    }
                }
                // Screen 0 has its left edge at 0.6 and switches to screen 1 past x = 2.75.
                if (!warehouse_screens[1].activeSelf)
                {
                    if (crane.transform.position.x < 0.6f)
                    {
                        crane.transform.position = new Vector2(0.6f, crane.transform.position.y);
                    }

                    if (crane.transform.position.x > 2.75f)
                    {
                        changeScreen(1);
                    }
                }
            }


            /////// движение крана в позицию

            if (craneMoving == true)
            {

                // Uses the frame's deltaTime even though this runs once per tick. At 60 fps and
                // coefficient 3, each tick moves about 0.1 × 3 × 0.0167 ≈ 0.005 units.
                float step = speed * craneSpeedCoeff * Time.deltaTime;

                crane.transform.position = Vector2.MoveTowards(crane.transform.position, crane_destination, step);

                // Within 0.02 the crane snaps onto the destination and the arrival handling below
                // runs once.
                if (Vector2.Distance(crane.transform.position, crane_destination) < 0.02f)
                {
                    workingIcon.GetComponent<Animator>().Play("empty");
                    craneSpeedCoeff = 3;
                    crane.transform.position = crane_destination;
                    craneMoving = false;

                    if (oddyMoving)
                    {
                        return;
                    }

                    // Arrival over the triangle drop point opens the hand and lets the triangle
                    // fall onto the lowered ground level set by dropToPoint.
                    if (isHold && objectOnCrane == TRIANGLE && dropTriangle)
                    {
                        crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
                        engine.Instance.playSoundByID("sound_telpher_drop");
                        dropObject(objectOnCrane);
                        return;
                    }

                    // Arrival over the box drop point lets activateObject smash the pipe chain
                    // with the box.
                    if (isHold && objectOnCrane == BOX && dropBox)
                    {
                        crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
                        engine.Instance.playSoundByID("sound_telpher_drop");
                        activateObject();
                        return;
                    }

                    // Every arrival after the first closes the hand, so a "hold" move ends
                    // gripping the target point.
                    if (firstTimeCraneSwitch)
                    {
                        isHold = true;
                        crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_closing");
                        engine.Instance.playSoundByID("sound_telpher_take");
                    }
                        firstTimeCraneSwitch = true;
                    
                    // Rest positions are recaptured at every stop, so shaking and the resistance
                    // reset refer to the current spot.
                    normalCranePos = crane.transform.GetChild(0).transform.position;
                    normalHandPos = crane.transform.GetChild(1).transform.position;

                    // Each arrival during a pipe placement starts that sequence's next leg.
                    if (pipeToPlace || pipeToPlaceAnimation)
                    {
                        putPipeOnPlace();
                    }

                    // Parenting the object to the crane makes it follow the crane. The first pipe
                    // is attached only after both chain points are gone. For pipe 3 the pipe_02
                    // sprite is hidden and the pipe_03 sprite is shown before attaching.
                    if (warehouse_screens[1].activeSelf)
                    {
                        if (objectOnCrane == BOX || objectOnCrane == TRIANGLE || objectOnCrane == PIPE_01 || objectOnCrane == PIPE_03)
                        {
                            if (objectOnCrane == BOX)
                            {
                                GameObject.Find("containerObj").transform.parent = crane.transform;
                            }
                            if (objectOnCrane == TRIANGLE)
                            {
                                GameObject.Find("triangleObj").transform.parent = crane.transform;
                            }
                            if (objectOnCrane == PIPE_01)
                            {
                                if (!crane_points.transform.GetChild(CHAIN_01).gameObject.activeSelf && !crane_points.transform.GetChild(CHAIN_02).gameObject.activeSelf)
                                {
                                    GameObject.Find("pipe_01_Obj").transform.parent = crane.transform;
                                }
                            }

                            if (objectOnCrane == PIPE_03)
                            {
                                GameObject.Find("pipe_02_Obj").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                                GameObject.Find("pipe_03_Obj").GetComponent<SpriteRenderer>().color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
                                GameObject.Find("pipe_03_Obj").transform.parent = crane.transform;
                            }
                        }
                    }
                }
            }

            //// GRAVITY

            if (objectFalling)
            {
                // Speed grows 0.015, 0.030, 0.045…, so after n ticks the drop is 0.015·n(n+1)/2. A
                // fall of 1.0 units takes 12 ticks, about 0.6 s.
                fallingSpeed += g;
                float minLevel = groundLevel + objFall.GetComponent<SpriteRenderer>().bounds.size.y / 2;

                objFall.transform.position = new Vector2(objFall.transform.position.x, objFall.transform.position.y - fallingSpeed);

                if (objFall.transform.position.y < minLevel)
                {
                    // On landing the object is reparented to screen 1 so it stops following the
                    // crane. The matching crane point moves to the object's child 0 so the object
                    // can be gripped where it lies. Ground level and grip state are reset, and a
                    // drop from above y = 0 shakes the screen for 15 frames.
                    objFall.transform.position = new Vector2(objFall.transform.position.x, minLevel);
                    objFall.transform.parent = warehouse_screens[1].transform;
                    crane_points.transform.GetChild(objectOnCrane).transform.position = objFall.transform.GetChild(0).transform.position;
                    objectFalling = false;
                    objFall = null;
                    objectOnCrane = -1;
                    isHold = false;
                    groundLevel = -1.1f;
                    wareNormalPos = warehouse_screens[1].transform.position;
                    if (isHighFalling)
                    {
                        cameraShakingTime = 15;
                    }

                    engine.Instance.playSoundByID("sound_container_drop");
                }
            }
        }

        // Releasing the mouse ends the manual command. Movement sounds stop only when no automatic
        // move is running, because automatic moves play the same sounds.
        if (!Input.GetMouseButton(0))
        {
            command_working = false;
            if (playHardSound)
            {
                engine.Instance.stopSoundByID("sound_telpher_move_hard");
                playHardSound = false;
            }
            if (!craneMoving)
            {
                engine.Instance.stopSoundByID("sound_telpher_vertical");
                engine.Instance.stopSoundByID("sound_telpher_horiz");
            }
        }
	}

    /// <summary>
    /// Gives the strained grip on objectOnCrane its scripted outcome. Chains hide their object,
    /// disable their point, enable their break animation and open the hand.
    /// </summary>
    void activateObject()
    {
        // Nothing is targeted, so there is nothing to act on.
        if (objectOnCrane == -1)
        {
            return;
        }

        if (objectOnCrane == CHAIN_01)
        {
            GameObject.Find("chain_01_Obj").SetActive(false);
            crane_points.transform.GetChild(CHAIN_01).gameObject.SetActive(false);
            animations.transform.GetChild(0).gameObject.SetActive(true);
            engine.Instance.playSoundByID("sound_broken_grip");
            objectOnCrane = -1;
            crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
            isHold = false;
        }
        if (objectOnCrane == CHAIN_02)
        {
            GameObject.Find("chain_02_Obj").SetActive(false);
            crane_points.transform.GetChild(CHAIN_02).gameObject.SetActive(false);
            animations.transform.GetChild(1).gameObject.SetActive(true);
            engine.Instance.playSoundByID("sound_broken_grip");
            objectOnCrane = -1;
            crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
            isHold = false;
        }
        if (objectOnCrane == PIPE_01)
        {
            // The first pipe is never released here; it breaks once and enables the CHAIN_03 point,
            // which then blocks lifting the second pipe.
            if (!pipe_01_broken)
            {
                animations.transform.GetChild(2).gameObject.SetActive(true);
                engine.Instance.playSoundByID("sound_broken_grip");
                crane_points.transform.GetChild(CHAIN_03).gameObject.SetActive(true);
                pipe_01_broken = true;
            }
        }

        // The third chain point only exists after the first pipe has broken; removing it unblocks
        // lifting the second pipe.
        if (objectOnCrane == CHAIN_03)
        {
            GameObject.Find("chain_03_Obj").SetActive(false);
            crane_points.transform.GetChild(CHAIN_03).gameObject.SetActive(false);
            animations.transform.GetChild(5).gameObject.SetActive(true);
            engine.Instance.playSoundByID("sound_broken_grip");
            objectOnCrane = -1;
            crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
            isHold = false;
        }

        // The second pipe goes through stages. The first lift breaks it and yanks the crane at
        // coefficient 25 to (1.035, -0.705), held there. A later drop either settles it on the
        // triangle or lets it swing back, and a new lift of the broken pipe repeats the yank.
        if (objectOnCrane == PIPE_02)
        {
            // Requires the CHAIN_03 point to be gone. Update already blocks lifting while it is
            // active.
            if (!pipe_02_broken && !crane_points.transform.GetChild(CHAIN_03).gameObject.activeSelf)
            {
                animations.transform.GetChild(6).gameObject.SetActive(true);
                engine.Instance.playSoundByID("sound_broken_grip");
                pipe_02_broken = true;
                GameObject.Find("pipe_02_Obj").GetComponent<Animator>().enabled = true;
                GameObject.Find("pipe_02_Obj").GetComponent<Animator>().Play("S1E3_bay_pipe_broke");
                craneSpeedCoeff = 25;
                crane_destination = new Vector2(1.035f, -0.705f);
                craneMoving = true;
                pipe_02_holding = true;
                return;
            }

            if (pipe_02_broken && !pipe_02_holding)
            {
                GameObject.Find("pipe_02_Obj").GetComponent<Animator>().Play("S1E3_bay_pipe_broke");
                engine.Instance.playSoundByID("sound_broken_grip");
                craneSpeedCoeff = 25;
                crane_destination = new Vector2(1.035f, -0.705f);
                craneMoving = true;
                pipe_02_holding = true;
                return;
            }

            // Settling on the triangle also disables the PIPE_02 point and sets pipe02InPosition,
            // which enables the box drop point in checkButton.
            if (dropTriangle && isHold && objectOnCrane == PIPE_02 && pipe_02_broken && pipe_02_holding)
            {
                GameObject.Find("pipe_02_Obj").GetComponent<Animator>().Play("S1E3_bay_pipe_on_triangle");
                crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
                objectOnCrane = -1;
                isHold = false;
                pipe_02_holding = false;
                crane_points.transform.GetChild(PIPE_02).gameObject.SetActive(false);
                pipe02InPosition = true;
            }

            // Cannot run after the branch above in the same call, because that branch clears
            // isHold.
            if (isHold && objectOnCrane == PIPE_02 && pipe_02_broken && pipe_02_holding)
            {
                GameObject.Find("pipe_02_Obj").GetComponent<Animator>().Play("S1E3_bay_pipe_back");
                crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
                objectOnCrane = -1;
                isHold = false;
                pipe_02_holding = false;
            }

        }

        if (objectOnCrane == BOX)
        {
            // With dropBox set, the box smashes the pipe chain and enables the PIPE_03 point, the
            // pickup for pipe 3.
            if (dropBox)
            {
                GameObject.Find("containerObj").SetActive(false);
                GameObject.Find("pipe_02_Obj").GetComponent<Animator>().Play("S1E3_bay_pipe_chain_destroy");
                objectOnCrane = -1;
                isHold = false;
                crane_points.transform.GetChild(PIPE_03).gameObject.SetActive(true);
            }
        }
        
    }

    /// <summary>
    /// The crane is placed at ±2.5, inside the new screen's limits (0.6 to 2.75 on screen 0, 1.33
    /// to -2.75 on screen 1), so it does not switch straight back.
    /// </summary>
    void changeScreen(int screenNum)
    {
        if (screenNum == 0)
        {
            crane.transform.position = new Vector2(2.5f, crane.transform.position.y);
            warehouse_screens[1].SetActive(false);
        }

        if (screenNum == 1)
        {
            crane.transform.position = new Vector2(-2.5f, crane.transform.position.y);
            warehouse_screens[1].SetActive(true);
            animations.transform.GetChild(0).gameObject.SetActive(false);
            animations.transform.GetChild(1).gameObject.SetActive(false);
            animations.transform.GetChild(2).gameObject.SetActive(false);
            animations.transform.GetChild(3).gameObject.SetActive(false);
            animations.transform.GetChild(4).gameObject.SetActive(false);
            animations.transform.GetChild(5).gameObject.SetActive(false);
            animations.transform.GetChild(6).gameObject.SetActive(false);
            oddyMoving = false;
        }
    }

    /// <summary>
    /// Commands are ignored until an automatic move has arrived.
    /// </summary>
    public void checkButton(string buttonType)
    {
        if (craneMoving)
        {
            return;
        }
        // A grip starts a move to the nearest point within 0.3. With no point in reach, the hand
        // closes empty at once with objectOnCrane = -1.
        if (buttonType == "hold" && !isHold && !objectFalling)
        {
            int tmp_obj = getNearCranePoint();

            if (tmp_obj == -1)
            {
                objectOnCrane = -1;
                crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_closing");
                engine.Instance.playSoundByID("sound_telpher_take");
                isHold = true;
                return;
            }
            else if (tmp_obj > -1)
            {
                craneMoving = true;
                workingIcon.GetComponent<Animator>().Play("blinking");
                engine.Instance.playSoundByID("sound_telpher_vertical");
                crane_destination = crane_points.transform.GetChild(tmp_obj).transform.position;
                objectOnCrane = tmp_obj;

                if (objectOnCrane == BOX || objectOnCrane == TRIANGLE)
                {
                    // Strain ticks: 15 for the box and triangle, 30 for chains and pipes.
                    resistance = 15;
                }
                if (objectOnCrane == CHAIN_01 || objectOnCrane == CHAIN_02 || objectOnCrane == CHAIN_03)
                {
                    resistance = 30;
                }

                if (objectOnCrane == PIPE_01 || objectOnCrane == PIPE_02 || objectOnCrane == PIPE_03)
                {
                    resistance = 30;
                }

                return;
            }
        }

        // On screen 0, dropping the first or third pipe starts a fresh putPipeOnPlace sequence
        // instead of opening the hand.
        if (buttonType == "drop" && isHold)
        {

            if (!warehouse_screens[1].activeSelf)
            {
                if (objectOnCrane == PIPE_01 || objectOnCrane == PIPE_03)
                {
                    pipeToPlace = false;
                    pipeToPlaceAnimation = false;
                    oddyMoving = false;
                    putPipeOnPlace();
                    return;
                }
            }

            // Clears any leftover strain so the next command is not blocked by it.
            resistance = 0;
            crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");
            engine.Instance.playSoundByID("sound_telpher_drop");
            // The triangle has a target drop only while the PIPE_02 point is active and x > 0.7.
            // The box has one only after pipe02InPosition and with -1.2 < x < -0.2. Anywhere else
            // they fall freely.
            if (objectOnCrane == TRIANGLE && crane_points.transform.GetChild(PIPE_02).gameObject.activeSelf)
            {
                if (crane.transform.position.x > 0.7f)
                {
                    dropToPoint();
                    return;
                }
            }
            if (objectOnCrane == BOX && pipe02InPosition)
            {
                if (crane.transform.position.x > -1.2f)
                {
                    if (crane.transform.position.x < -0.2f)
                    {
                        dropToPoint();
                        return;
                    }
                }
            }

            if (objectOnCrane == BOX || objectOnCrane == TRIANGLE || objectOnCrane == PIPE_03)
            {
                dropObject(objectOnCrane);
            }
            // The first pipe falls only once both chain points are gone.
            if (objectOnCrane == PIPE_01)
            {
                if (!crane_points.transform.GetChild(CHAIN_01).gameObject.activeSelf && !crane_points.transform.GetChild(CHAIN_02).gameObject.activeSelf)
                {
                    dropObject(objectOnCrane);
                }
            }
            if (objectOnCrane == PIPE_02)
            {
                if (pipe_02_broken && pipe_02_holding)
                {
                    activateObject();
                }
            }

            // objectOnCrane stays set during a fall because the landing code uses it to relocate
            // that crane point.
            isHold = false;
            if (!objectFalling)
            {
                objectOnCrane = -1;
            }
            return;
        }

        // Any command reaching here sets a direction. A "hold" while holding or a "drop" with
        // nothing held lands here too, and matches none of Update's four directions, so the tick
        // only applies borders.
        command_working = true;

        if (buttonType == "left" || buttonType == "right")
        {
            engine.Instance.playSoundByID("sound_telpher_horiz");
        }

        if (buttonType == "up" || buttonType == "down")
        {
            engine.Instance.playSoundByID("sound_telpher_vertical");
        }

        direction = buttonType;
    }

    /// <summary>
    /// Disables the object's own point so it cannot be gripped again. It then sets the flag that
    /// the arrival handling in Update checks and moves the crane at coefficient 6 to a fixed spot.
    /// </summary>
    void dropToPoint()
    {
        workingIcon.GetComponent<Animator>().Play("blinking");
        engine.Instance.playSoundByID("sound_telpher_vertical");
        craneSpeedCoeff = 6;
        if (objectOnCrane == TRIANGLE)
        {
            crane_destination = new Vector2(1.0f, 0.1f);
            craneMoving = true;
            crane_points.transform.GetChild(TRIANGLE).gameObject.SetActive(false);
            dropTriangle = true;
            // Lowers the floor so the triangle lands deeper. The landing code resets it to -1.1.
            groundLevel = -1.3f;
        }
        if (objectOnCrane == BOX)
        {
            crane_destination = new Vector2(-0.65f, 0.9f);
            craneMoving = true;
            crane_points.transform.GetChild(BOX).gameObject.SetActive(false);
            dropBox = true;
        }
    }

    /// <summary>
    /// A three-leg sequence advanced by arrivals: leg one moves over the target and disables the
    /// pickup point. Leg two swaps the carried pipe for its animated object. Leg three opens the
    /// hand and lifts away. Update calls this again on each arrival while a stage flag is set.
    /// </summary>
    void putPipeOnPlace()
    {
        workingIcon.GetComponent<Animator>().Play("blinking");
        engine.Instance.playSoundByID("sound_telpher_vertical");
        if (!pipeToPlace && !pipeToPlaceAnimation)
        {
            craneMoving = true;
            pipeToPlace = true;
            if (!secondPipeIsComing)
            {
                crane_destination = new Vector2(1.3f, -0.001219109f);
                crane_points.transform.GetChild(PIPE_01).gameObject.SetActive(false);
            }
            else
            {
                crane_destination = new Vector2(1.624f, 0.924f);
                crane_points.transform.GetChild(PIPE_03).gameObject.SetActive(false);
            }
        }
        else if (pipeToPlace && !pipeToPlaceAnimation)
        {
            if (!secondPipeIsComing)
            {
                crane_destination = new Vector2(1.423f, -0.488f);
                GameObject.Find("pipe_01_Obj").SetActive(false);
                animatedPipe01.SetActive(true);
                engine.Instance.checkAction("USE", "S1E3_bay_console_good");
            }
            else
            {
                crane_destination = new Vector2(1.578f, 0.313f);
                GameObject.Find("pipe_03_Obj").SetActive(false);
                animatedPipe03.SetActive(true);
            }
            craneMoving = true;
            pipeToPlaceAnimation = true;
        }
        else
        {
            if (pipeToPlace && pipeToPlaceAnimation)
            {
                pipeToPlace = false;
                pipeToPlaceAnimation = false;
                isHold = false;
                crane.transform.GetChild(1).gameObject.GetComponent<Animator>().Play("S1E3_bay_crane_hand_opening");

                // oddyMoving makes the next arrival return before reaching the call that would
                // restart leg one.
                oddyMoving = true;
                craneMoving = true;
                objectOnCrane = -1;

                if (!secondPipeIsComing)
                {
                    crane_destination = new Vector2(1.423f, 0.25f);
                    GameObject.Find("cliveland").GetComponent<Animator>().Play("S1E3_bay_oddy_goes_upper_01");
                    // Placing the first pipe enables the second pipe's pickup point.
                    crane_points.transform.GetChild(PIPE_02).gameObject.SetActive(true);

                }
                else
                {
                    crane_destination = new Vector2(1.423f, 1.0f);
                    // After the second pipe, rat spawning starts 1 s later and the hurry action
                    // fires after 5 s.
                    Invoke("ratFollowerGererate", 1.0f);
                    Invoke("oddyHurry", 5.0f);
                    GameObject.Find("cliveland").GetComponent<Animator>().Play("S1E3_bay_oddy_goes_upper_02");
                }

                secondPipeIsComing = true;


            }
        }
    }

    /// <summary>
    /// Returns -1 on screen 0. Otherwise it returns the nearest active point if it lies within 0.3.
    /// With active points at 0.25 and 0.4 it returns the first; with the nearest at 0.35 it returns
    /// -1.
    /// </summary>
    private int getNearCranePoint()
    {
        if (!warehouse_screens[1].activeSelf)
        {
            return -1;
        }

        float nearestDistance = float.MaxValue;
        int nearestPoint = 0;

        for (int i = 0; i < crane_points.transform.childCount; i++)
        {
            if (crane_points.transform.GetChild(i).gameObject.activeSelf && Vector2.Distance(crane.transform.position, crane_points.transform.GetChild(i).transform.position) < nearestDistance)
            {
                nearestDistance = Vector2.Distance(crane.transform.position, crane_points.transform.GetChild(i).transform.position);
                nearestPoint = i;
            }
        }

        if (nearestDistance > 0.3f)
        {
            return -1;
        }

        return nearestPoint;
    }

    /// <summary>
    /// The parameter has the same name as the objectOnCrane field, and both callers pass that
    /// field. The object is found by name and handed to the gravity step in Update.
    /// </summary>
    private void dropObject(int objectOnCrane)
    {
        if (objectOnCrane == BOX)
        {
            objFall = GameObject.Find("containerObj");
        }
        if (objectOnCrane == TRIANGLE)
        {
            objFall = GameObject.Find("triangleObj");
        }
        if (objectOnCrane == PIPE_01)
        {
            objFall = GameObject.Find("pipe_01_Obj");
        }
        if (objectOnCrane == PIPE_03)
        {
            objFall = GameObject.Find("pipe_03_Obj");
        }

        isHighFalling = false;

        // A drop from above y = 0 counts as high and shakes the screen on landing.
        if (crane.transform.position.y > 0)
        {
            isHighFalling = true;
        }

        objectFalling = true;
        fallingSpeed = 0;
    }

    /// <summary>
    /// Both crane children move by the same random offset of up to ±0.005. Each coordinate is
    /// clamped to ±0.005 around the rest positions, so repeated calls wander within a 0.01-wide
    /// box.
    /// </summary>
    private void shakeCrane()
    {
        float shakeAm = 0.005f;

        float shakeX = Random.Range(-shakeAm, shakeAm);
        float shakeY = Random.Range(-shakeAm, shakeAm);

        xPos = crane.transform.GetChild(0).transform.position.x + shakeX;
        yPos = crane.transform.GetChild(0).transform.position.y + shakeY;

        if (xPos < normalCranePos.x - shakeAm)
        {
            xPos = normalCranePos.x - shakeAm;
        }
        if (xPos > normalCranePos.x + shakeAm)
        {
            xPos = normalCranePos.x + shakeAm;
        }
        if (yPos < normalCranePos.y - shakeAm)
        {
            yPos = normalCranePos.y - shakeAm;
        }
        if (yPos > normalCranePos.y + shakeAm)
        {
            yPos = normalCranePos.y + shakeAm;
        }

        crane.transform.GetChild(0).transform.position = new Vector3(xPos, yPos, crane.transform.GetChild(0).transform.position.z);

        xPos = crane.transform.GetChild(1).transform.position.x + shakeX;
        yPos = crane.transform.GetChild(1).transform.position.y + shakeY;

        if (xPos < normalHandPos.x - shakeAm)
        {
            xPos = normalHandPos.x - shakeAm;
        }
        if (xPos > normalHandPos.x + shakeAm)
        {
            xPos = normalHandPos.x + shakeAm;
        }
        if (yPos < normalHandPos.y - shakeAm)
        {
            yPos = normalHandPos.y - shakeAm;
        }
        if (yPos > normalHandPos.y + shakeAm)
        {
            yPos = normalHandPos.y + shakeAm;
        }

        crane.transform.GetChild(1).transform.position = new Vector3(xPos, yPos, crane.transform.GetChild(1).transform.position.z);
    }

    /// <summary>
    /// Gives 25 frames of shake on screen 1, clamped around wareNormalPos.
    /// </summary>
    public void enableCameraShake()
    {
        cameraShakingTime = 25;
    }

    /// <summary>
    /// Scheduled 5 s after the second pipe is placed.
    /// </summary>
    void oddyHurry()
    {
        engine.Instance.checkAction("USE", "S1E3_bay_console_hurry");
    }

    /// <summary>
    /// Each copy of the template gets an animation speed of 0.70 to 0.99, a scale of 1.00 to 1.19
    /// (Random.Range with int bounds excludes the maximum) and a dark tint. The method then
    /// schedules itself again 0.1 s later, so a new copy appears about ten times a second.
    /// </summary>
    void ratFollowerGererate()
    {
        GameObject rat = (GameObject)Instantiate(ratFollower, ratFollower.transform.position, ratFollower.transform.rotation);
        int rand = Random.Range(70, 100);
        rat.GetComponent<Animator>().speed = (float)rand / 100;
        rand = Random.Range(0, 20);
        rat.transform.localScale = new Vector3(1.0f + ((float)rand / 100), 1.0f + ((float)rand / 100), 1.0f);
        rat.GetComponent<SpriteRenderer>().color = new Color(0.25f, 0.25f, 0.25f, 1.0f);
        rat.GetComponent<Animator>().Play("S1E3_bay_rat_follower");
        Invoke("ratFollowerGererate", 0.1f);
    }
}
