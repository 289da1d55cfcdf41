/*
 * Moves the player toward the first touch each frame. The pull is a Lerp, kept inside a horizontal
 * range and offset above the finger, and LateUpdate tilts the player by up to 15 degrees. Lifting
 * the finger with a full special meter starts one special move, chosen by the isShooter, isDasher
 * and isSpinner flags. A special freezes time for one real second, boosts the idle movers' speed
 * and grants invincibility, and delayed Invoke calls then end it in stages. Pickups fill the
 * meter, and gates briefly block input. State is shared through the static SpecialController,
 * GameStats and AppSettings.
 */
using UnityEngine;

public class PlayerControllerScript : MonoBehaviour {

    public float idleMoveSpeed;

    /// <summary>
    /// Base Lerp factor for following the finger; GetSpeed subtracts half the finger distance from
    /// it.
    /// </summary>
    public float speed;

    /// <summary>
    /// Update checks these in the order shooter, dasher, spinner, and only the first eligible one
    /// fires; isShaker adds a camera shake independently.
    /// </summary>
    public bool isShaker;
    public bool isShooter;
    public bool isDasher;
    public bool isSpinner;
    
    /// <summary>
    /// While a special is active and this is true, GetSpeed returns 0 and the player stops
    /// following the finger; TurnOffSpecial is the only place here that changes it.
    /// </summary>
    public bool isSpecialMovementLocked;

    /// <summary>
    /// Applied to both idle movers during a special; TurnOffSpecial restores their baseSpeed.
    /// </summary>
    public float specialSpeed = 20f;

    /// <summary>
    /// Overwritten from AppSettings.FingerDistAmount on every Update, so the initial 3 is never
    /// used for movement.
    /// </summary>
    float distanceFromFinger = 3f;

    /// <summary>
    /// Real-time deadline for the freeze frame; while it is -1 or already passed, every Update
    /// forces timeScale back to 1 unless the game is paused.
    /// </summary>
    float disableFreezeTimer = -1f;

    private Animator cameraShake;

    /// <summary>
    /// While true, touch movement, special activation and the meter's "Fail" trigger are all
    /// skipped.
    /// </summary>
    bool gateCollision;

    /// <summary>
    /// Half-width of the allowed x range: 2.5 on a fresh start until the player leaves the
    /// "StartMovement" trigger, and 6.6 on a restarted level.
    /// </summary>
    private float movementRange;

    /// <summary>
    /// These mark which special is running; they block re-triggering the same special, let GetSpeed
    /// apply the lock, and a dash also ignores gates.
    /// </summary>
    bool isShooting;
    bool isDashing;
    bool isSpinning;

    // Use this for initialization
    void Start()
    {
        // The special meter's Animator is looked up after a 0.25 second delay, and
        // specialMeterAnimator stays null until then.
        Invoke("FindSpecialAnimator", 0.25f);

        SpecialController.SpecialMeter = 0;
        SpecialController.CanUseSpecial = false;

        if (AppSettings.IsLevelRestarted)
        {
            movementRange = 6.6f;
        }
        else
        {
            movementRange = 2.5f;
        }

        SpecialController.SpecialMeter = 0;

        playerIdle = gameObject.GetComponent<PlayerIdleMoveScript>();
       cameraIdle = Camera.main.GetComponent<PlayerIdleMoveScript>();
        cam = Camera.main;

        // Publishes this controller globally; PlayerSpawnerScript also overwrites this value when
        // skins change.
        AppSettings.playerController = this;

        anim = GetComponent<Animator>();

        invincibility = GetComponentInChildren<PlayerGameOverTriggerScript>();

        if (isShaker)
        {
            // Only shakers look up the camera shake Animator, and Shake depends on it.
            cameraShake = GameObject.Find("CameraShake").GetComponent<Animator>();
        }
    }
    Animator anim;

    PlayerGameOverTriggerScript invincibility;
    PlayerIdleMoveScript playerIdle;
    PlayerIdleMoveScript cameraIdle;

    float fingerUpTime = 0f;

    Camera cam;

    float specialPickUpTime = 0f;

    // Update is called once per frame
    void Update()
    {
        distanceFromFinger = AppSettings.FingerDistAmount;

        // realtimeSinceStartup ignores timeScale, so the freeze started at timeScale 0 still ends
        // after one real second.
        if (Time.realtimeSinceStartup > disableFreezeTimer)
        {
            FreezeFrameStop();
        }

        if (Input.touchCount > 0 && !gateCollision)
        {
            fingerUpTime = 0.0f;

            Touch touch = Input.GetTouch(0);

            Vector3 wantedPos = cam.ScreenToWorldPoint(touch.position);

            // Example: with range 2.5, a touch at world x 4 targets x 2.5; the y target is always
            // raised by distanceFromFinger, and z is pinned to -1.
            if (wantedPos.x > movementRange || wantedPos.x < -movementRange)
            {

                wantedPos = new Vector3((wantedPos.x < 0f ? -movementRange : movementRange), wantedPos.y + distanceFromFinger, -1f);

                // The factor is GetSpeed times deltaTime, and Lerp clamps it to 0..1: with speed
                // 10 and the finger 4 units away, 10 - 2 = 8, and at 0.016 s the player closes
                // about 12.8% of the gap; a negative speed freezes the player.
                var tempPos = Vector3.Lerp(transform.position, wantedPos, GetSpeed() * Time.deltaTime);

                transform.position = new Vector3(tempPos.x, tempPos.y, -1f);
            }
            else
            {

                wantedPos = new Vector3(wantedPos.x , wantedPos.y + distanceFromFinger, -1f);

                var tempPos = Vector3.Lerp(transform.position, wantedPos, GetSpeed() * Time.deltaTime);

                transform.position = new Vector3(tempPos.x, tempPos.y, -1f);
            }
        }
        else
        {
            // Specials fire on finger lift; clearing CanUseSpecial at once means each full meter
            // triggers exactly one special.
            if (!gateCollision)
            {
                fingerUpTime += Time.deltaTime;

                if (SpecialController.CanUseSpecial)
                {
                        specialMeterAnimator.SetTrigger("Use");
                        SpecialController.IsSpecialEnabled = true;
                        SpecialController.CanUseSpecial = false;
                        SpecialController.SpecialMeter = 0;
                        SpecialController.IsComboActive = true;

                        // Desaturates the background for the duration; TurnOffSpecial sets
                        // saturateBG to restore it.
                        GrayScaleShaderController.desaturateBG = true;

                        GameStats.SuperMovesThisGame++;
                
                        SoundManagerScript.GetInstance().PlaySuperMoveIntro();
                
                        if (isShaker)
                        {
                            // Invoke delays run on scaled time, so this shake and the specials'
                            // end timers do not advance during the freeze frame.
                            Invoke("Shake", 0.5f);
                        }
                        if (isShooter && !isShooting)
                        {
                            SpecialShooter();
                        }
                        else
                        {
                            if (isDasher && !isDashing)
                            {
                                SpecialDasher();
                            }
                            else
                            {
                                if (isSpinner && !isSpinning)
                                {
                                    SpecialSpinner();
                                }
                            }
                        }
                }
                else
                {
                    // Runs on every frame without a touch while no special is available or
                    // running, so the "Fail" trigger is set repeatedly.
                    if(!SpecialController.IsSpecialEnabled && specialMeterAnimator != null)
                    {
                        specialMeterAnimator.SetTrigger("Fail");
                    }
                }
            }
        }
    }

    void LateUpdate()
    {
        // Tilting applies only while layer 0 is in the run animation state.
        bool runningAnimation = anim.GetCurrentAnimatorStateInfo(0).IsName("PlayerRunAnimation");

        if (Input.touchCount > 0 && runningAnimation)
        {
            Touch touch = Input.GetTouch(0);

            // The aim point sits 1.5 times the finger distance above the touch, higher than the
            // movement target.
            Vector3 touchPosition = cam.ScreenToWorldPoint(touch.position) + new Vector3(0f, distanceFromFinger * 1.5f, 0f);

            Vector3 direction = touchPosition - transform.position;

            // Atan2 measures from the +x axis, and subtracting 90 makes straight up 0 degrees; a
            // direction of (1,1) gives 45 - 90 = -45, which the clamp below cuts to -15.
            float rotationZ = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg - 90;

            
            if(rotationZ < -15f)
            {
                rotationZ = -15f;
            }
            if(rotationZ > 15f)
            {
                rotationZ = 15f;
            }

            // At or beyond the edge of the range, the player is kept upright.
            if(transform.position.x >= movementRange || transform.position.x <= -movementRange)
            {
                rotationZ = 0;
            }

            transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
        }
    }

    /// <summary>
    /// Timeline in game time: the special ends at 1.5 s, blinking then runs for 1 s, and
    /// invincibility lasts until 3 s; unlike the other two specials, no special-move sound plays.
    /// </summary>
    void SpecialSpinner()
    {
        Debug.Log("Special spinner");
        playerIdle.speed = specialSpeed;
        cameraIdle.speed = specialSpeed;

        FreezeFrame();

        isSpinning = true;

        anim.SetTrigger("SpecialSpin");

        EnableInvincibility();

        Invoke("TurnOffSpecial", 1.5f);
        Invoke("EnableBlinking", 1.5f);
        Invoke("DisableInvincibility", 1.5f + 1.5f);
    }

    /// <summary>
    /// The dash ends at 1 s and invincibility lasts until 2.5 s; isDashing also lets the player
    /// pass through gates meanwhile.
    /// </summary>
    void SpecialDasher()
    {
        Debug.Log("Special dasher");
        playerIdle.speed = specialSpeed;
        cameraIdle.speed = specialSpeed;

        FreezeFrame();

        SoundManagerScript.GetInstance().PlaySpecialMove();

        isDashing = true;

        anim.SetTrigger("SpecialDash");

        EnableInvincibility();

        Invoke("TurnOffSpecial", 1f);
        Invoke("EnableBlinking", 1f);
        Invoke("DisableInvincibility", 1.5f + 1f);
    }

    /// <summary>
    /// The shot ends at 0.612 s and invincibility lasts until 2.112 s.
    /// </summary>
    void SpecialShooter()
    {
        Debug.Log("Special shooter");

        SoundManagerScript.GetInstance().PlaySpecialMove();

        playerIdle.speed = specialSpeed;
        cameraIdle.speed = specialSpeed;

        FreezeFrame();

        isShooting = true;

        anim.SetTrigger("SpecialShoot");

        EnableInvincibility();

        Invoke("EnableBlinking", 0.612f);
        Invoke("TurnOffSpecial", 0.612f);
        Invoke("DisableInvincibility", 0.612f + 1.5f);
    }

    /// <summary>
    /// Stops game time and arms the one-second real-time deadline that Update checks.
    /// </summary>
    void FreezeFrame()
    {
        Time.timeScale = 0f;

        disableFreezeTimer = Time.realtimeSinceStartup + 1f;
    }

    /// <summary>
    /// A paused game keeps its timeScale, so ending the freeze does not unpause it.
    /// </summary>
    void FreezeFrameStop()
    {
        if (!AppSettings.IsGamePaused)
        {
            Time.timeScale = 1f;
        }
    }

    /// <summary>
    /// Reverses everything a special changed: it clears the flags, returns to the run animation,
    /// restores the idle speeds and the background, and settles the combo.
    /// </summary>
    void TurnOffSpecial()
    {
        isSpecialMovementLocked = false;

        isSpinning = false;
        isDashing = false;
        isShooting = false;

        anim.SetTrigger("Run");
        playerIdle.speed = playerIdle.baseSpeed;
        cameraIdle.speed = cameraIdle.baseSpeed;
        SpecialController.IsSpecialEnabled = false;
        SpecialController.IsComboActive = false;

        GrayScaleShaderController.saturateBG = true;

        Debug.Log("Combo count = " + SpecialController.ComboCount);

        // Keeps the best combo of the game; the combo count is also paid out as coins.
        GameStats.BestCombo = Mathf.Max(GameStats.BestCombo, SpecialController.ComboCount);
        GameStats.CoinsThisGame += SpecialController.ComboCount;

        // Reset so the next special's combo starts from zero.
        SpecialController.ComboCount = 0;
    }

    void EnableInvincibility()
    {
        invincibility.isInvincible = true;
    }

    void DisableInvincibility()
    {
        invincibility.isInvincible = false;
    }

    void EnableBlinking()
    {
        // GetComponentInParent also checks this object itself before its parents.
        transform.GetComponentInParent<Invincibility>().blinking = true;
        Invoke("DisableBlinking", 1.0f);
    }

    void DisableBlinking()
    {
       transform.GetComponentInParent<Invincibility>().blinking = false;
    }

    /// <summary>
    /// Planar distance between the touch's world point and the player, ignoring z; it needs at
    /// least one touch and is only reached from Update's touch branch.
    /// </summary>
    float GetDistance()
    {
        Vector3 fingerPos = cam.ScreenToWorldPoint(Input.GetTouch(0).position);

        fingerPos.z = 0f;

        return Vector2.Distance(new Vector2(fingerPos.x, fingerPos.y), new Vector2(transform.position.x, transform.position.y));
    }

    /// <summary>
    /// Returns 0 only when a special is active and locked; otherwise the result is not clamped and
    /// can be negative.
    /// </summary>
    float GetSpeed()
    {
        if (isSpinning || isDashing || isShooting)
        {
            if (isSpecialMovementLocked)
            {
                return 0f;
            }
        }
        return speed - (GetDistance() * 0.5f);
    }

    /// <summary>
    /// Enabling the shake Animator plays the shake for 0.5 s of game time.
    /// </summary>
    void Shake()
    {
        cameraShake.enabled = true;
        Invoke("EndShake", 0.5f);
    }

    void EndShake()
    {
        cameraShake.enabled = false;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "PickUp")
        {
            other.gameObject.GetComponent<Animator>().SetTrigger("Collect");
            // The one-second delay lets the "Collect" animation play before the pickup is removed.
            Destroy(other.gameObject, 1f);
            GameStats.ChargersCollectedTotal++;
            GameStats.ChargersCollectedThisGame++;

            SpecialController.SpecialMeter++;

            // Charges needed for a special: 3 normally, or 2 when upgraded; for example, an
            // upgraded player's second pickup sets CanUseSpecial, and later pickups keep raising
            // the meter.
            int specialChargesAmount = 3;

            if (SpecialController.IsPlayerUpgraded)
            {
                specialChargesAmount = 2;
            }

            if (!SpecialController.CanUseSpecial && SpecialController.SpecialMeter >= specialChargesAmount)
            {
                SpecialController.CanUseSpecial = true;
            }

            SoundManagerScript.GetInstance().PlayPickUp();
        }
        // A gate freezes touch movement for up to 0.25 s, or until its trigger is exited, unless
        // the player is dashing.
        if (other.tag == "Gate" && !isDashing)
        {

            gateCollision = true;
            Invoke("GateUnstick", 0.25f);

        }
    }

    void GateUnstick()
    {
        gateCollision = false;
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Gate")
        {

            gateCollision = false;

        }

        if(other.tag == "StartMovement")
        {
            // Leaving the start area widens the movement range from 2.5 to 6.6.
            movementRange = 6.6f;
        }
    }

    Animator specialMeterAnimator;
    bool isSpecialAnimatorFound;

    void FindSpecialAnimator()
    {
        specialMeterAnimator = GameObject.Find("SpecialInfo").GetComponent<Animator>();
    }
}
