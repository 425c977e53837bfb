/*
 * Turns stick and button axes into horizontal speed, facing, crouch and jump flags each frame,
 * then plays the matching animation. Update branches on the "Joystick" preference. In touch mode
 * (1) a separate aim stick rotates the hands; in keyboard mode (0) the move stick aims, and Jump
 * and Sit axes drive the jump and crouch. The order inside Update matters: hand rotation first,
 * then JoystickControllerMoving chooses velocity, `sit`, `jumping` and `states`, and
 * AnimatorController then acts on that same frame's `states`. The jump force itself comes later,
 * from the IJump coroutine that AnimatorController starts, with `cooldownJump` blocking repeats.
 * WeaponManagerSolo on the same object supplies `selectWeapon` and `btnShoot`.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoveControllerSolo : MonoBehaviour
{
    /// <summary>
    /// Horizontal speed at full stick deflection, scaled by |inputVector.x| and halved while
    /// crouched. For example, with 2 and a stick x of 0.5 the body moves at 1 unit per second.
    /// </summary>
    [SerializeField] private float powerSpeed = 2f;
    /// <summary>
    /// Force passed to Rigidbody2D.AddForce once per jump, halved by processJump when crouched.
    /// </summary>
    [SerializeField] private float powerJump = 100f;
    /// <summary>
    /// Length of the ground raycast in controllerMoving, and the duration given to the debug rays.
    /// </summary>
    [SerializeField] private float largeLine = 2f;
    private Rigidbody2D rb;
    public Animator animator;

    /// <summary>
    /// Raw Jump axis value, read only in the keyboard branch; any value above 0 starts a jump.
    /// </summary>
    private float btnJump;
    /// <summary>
    /// Raw Sit axis value, read only in the keyboard branch; any value above 0 toggles the crouch.
    /// </summary>
    private float btnSit;
    /// <summary>
    /// Move stick for this frame. Its x drives speed and facing, and its y drives jump and crouch
    /// in touch mode and hand aim in keyboard mode.
    /// </summary>
    public Vector3 inputVector;
    /// <summary>
    /// Aim stick. It is written only in touch mode, so in keyboard mode it keeps its last value.
    /// </summary>
    public Vector3 inputVectorShoot;
    private bool m_jump;
    /// <summary>
    /// True from jump input until the stick returns to the dead zone, IJump's first half second
    /// passes, or EndedJump runs. While true, AnimatorController skips every non-jump state, so the
    /// jump animation is not interrupted.
    /// </summary>
    private bool jumping;
    /// <summary>
    /// Crouch flag. It halves speed, selects the sit animations and layer 3, and halves the jump
    /// force.
    /// </summary>
    private bool sit;
    /// <summary>
    /// Blocks crouch changes. In keyboard mode it stays set for 0.5 s after each Sit toggle, so a
    /// held button does not flip the crouch on every frame.
    /// </summary>
    private bool cooldownPosChange;
    public GameObject leftHand;
    public GameObject rightHand;
    WeaponManagerSolo weapons;

    Vector3 oldPos, newPos, oldRotR, newRotR, oldRotL, newRotL;
    float offsetTime;

    bool isSinch;

    /// <summary>
    /// Set in Awake to the most recently woken instance, so with several of these objects the last
    /// one wins.
    /// </summary>
    public static MoveControllerSolo instance;
    private void Awake()
    {
        instance = this;
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        weapons = GetComponent<WeaponManagerSolo>();
    }
    private void Update()
    {
        if (PlayerPrefs.GetInt("Joystick") == 1)     //Touch Controller
        {
           
            inputVector = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
            inputVectorShoot = new Vector3(CnControls.CnInputManager.GetAxis("HorizontalShoot"), CnControls.CnInputManager.GetAxis("VerticalShoot"));
            // The x / |x| term is the sign of the aim, ±1, and the x != 0 guard keeps it from
            // dividing by zero. The left hand turns y*45 degrees and the right hand y*75. For
            // example, facing right with aim (-0.3, 1) gives -45 and -75. When the body is flipped
            // (scale.x < 0) the sign is negated, so the same aim gives 45 and 75 in the mirrored
            // local frame.
            if (inputVectorShoot.x != 0)
            {      
                if (transform.localScale.x > 0)
                { 
                    leftHand.transform.localEulerAngles = new Vector3(0, 0, inputVectorShoot.y * 45 * (inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x)));
                    rightHand.transform.localEulerAngles = new Vector3(0, 0, inputVectorShoot.y * 75 * (inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x)));
                }
                else
                {
                    leftHand.transform.localEulerAngles = new Vector3(0, 0, (inputVectorShoot.y * 45 * -(inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x))));
                    rightHand.transform.localEulerAngles = new Vector3(0, 0, inputVectorShoot.y * 75 * -(inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x)));
                }
            }
            // Movement must run before AnimatorController so the animator sees this frame's
            // `states`.
            JoystickControllerMoving();
            AnimatorController();
        }
        if (PlayerPrefs.GetInt("Joystick") == 0)     //keyboard
        {
            
            inputVector = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
            if (inputVector.x != 0)
            {
                // In keyboard mode the move stick aims the hands only when a weapon other than
                // slot 0 is selected or the Shoot axis is held. Otherwise walking leaves the hands
                // unturned.
                if (weapons.selectWeapon != 0 || weapons.btnShoot > 0)
                {
                    if (transform.localScale.x > 0)
                    {
                        leftHand.transform.localEulerAngles = new Vector3(0, 0, inputVector.y * 45 * (inputVector.x / Mathf.Abs(inputVector.x)));
                        rightHand.transform.localEulerAngles = new Vector3(0, 0, inputVector.y * 75 * (inputVector.x / Mathf.Abs(inputVector.x)));                  
                    }
                    else
                    {
                        leftHand.transform.localEulerAngles = new Vector3(0, 0, inputVector.y * 45 * -(inputVector.x / Mathf.Abs(inputVector.x)));
                        rightHand.transform.localEulerAngles = new Vector3(0, 0, inputVector.y * 75 * -(inputVector.x / Mathf.Abs(inputVector.x)));

                    }
                }
            }
            JoystickControllerMoving();
            AnimatorController();
        }

    }
    private void controllerMoving()
    {
        Vector2 velocity = rb.velocity;
        if (Input.GetKey(KeyCode.A)) //Turn
        {
            rb.velocity = Vector2.left * powerSpeed;
            transform.localScale = new Vector3(-1, 1, 1);
            states = AnimationsStates.run;
        }
        if (Input.GetKey(KeyCode.D))
        {
            rb.velocity = Vector2.right * powerSpeed;
            transform.localScale = new Vector3(1, 1, 1);
            states = AnimationsStates.run;
        }
        if (Input.GetKeyUp(KeyCode.A) || Input.GetKeyUp(KeyCode.D))
        {
            states = AnimationsStates.idle;
        }
        //Jump
        if (Input.GetKeyDown(KeyCode.Space) == true)
        {
            // A jump is allowed only when a downward ray of length `largeLine` hits something on
            // the "Default" layer, which serves as the grounded test.
            if (Physics2D.Raycast(transform.position, Vector2.down, largeLine, LayerMask.GetMask("Default")))
            {
                Debug.DrawRay(transform.position, Vector2.down, Color.white, largeLine);
                rb.AddForce(Vector2.up * powerJump);
                states = AnimationsStates.jump;
            }
        }
        rb.velocity = new Vector3(rb.velocity.x, velocity.y);
    }

    /// <summary>
    /// Integer sent to the Animator "State" parameter: 0 idle, 1 walk, 2 run, 3 jump, 4 sit idle, 5
    /// sit run, 6 no-weapon run, 7 no-weapon idle. The mapping is set in AnimatorController, not by
    /// enum order.
    /// </summary>
    private int state;
    /// <summary>
    /// Set by IJump when the force is applied and cleared 1 s later. While set, jump input is
    /// ignored.
    /// </summary>
    private bool cooldownJump;
    bool invertAnim;
    /// <summary>
    /// Chosen each frame by JoystickControllerMoving and read by AnimatorController.
    /// </summary>
    public AnimationsStates states = AnimationsStates.idle;
    public enum AnimationsStates
    {
        run,       
        idle,
        jump, 
        walk,
        sitidle,
        sitrun,
        noweaponRun,
        noweaponIdle,
    }
    /// <summary>
    /// Both branches save the current velocity first and restore its y at the end. Input therefore
    /// only ever sets the horizontal speed, and gravity and jump forces keep the vertical.
    /// </summary>
    private void JoystickControllerMoving()
    {
        if(PlayerPrefs.GetInt("Joystick") == 1)
        {
            Vector2 velocity = rb.velocity;
            // Layer 3 holds the crouched fixed-aim pose and layer 2 the standing one. Both are
            // cleared here and re-enabled below only when the aim points against the body's
            // facing.
            if (!sit)
                animator.SetLayerWeight(3, 0);
            // Each of children 0–3 gets its base scale multiplied by the body's scale.x, so the
            // two flips cancel and the children face right in world space. For example, with the
            // body facing left (-1), child 0 becomes -0.7 and so points right.
            if (inputVectorShoot.x > 0) //Turn
            {
                transform.GetChild(0).localScale = new Vector3(0.7f * transform.localScale.x, 0.7f, 1);
                transform.GetChild(1).localScale = new Vector3(1.7f * transform.localScale.x, 1, 1);
                transform.GetChild(2).localScale = new Vector3(1 * transform.localScale.x, 1, 1);
                transform.GetChild(3).localScale = new Vector3(1 * transform.localScale.x, 1, 1);
                if (!sit)
                {
                    animator.SetLayerWeight(2, 0);
                    animator.SetLayerWeight(3, 0);
                    // The body faces left but the aim is right, so the fixed-aim layer (2
                    // standing, 3 crouched) takes full weight instead of the normal pose.
                    if (transform.localScale.x < 0)
                    {
                        Debug.Log("LOCK_POXITION");
                        animator.SetLayerWeight(2, 1); //Fixed Astr Shoot
                    }
                    else
                    {
                        animator.SetLayerWeight(2, 0);
                    }
                }
                else
                {
                    animator.SetLayerWeight(3, 0);
                    animator.SetLayerWeight(2, 0);
                    if (transform.localScale.x < 0)
                    {
                        Debug.Log("LOCK_POXITION");
                        animator.SetLayerWeight(3, 1); //Fixed Astr Shoot
                    }
                    else
                    {
                        animator.SetLayerWeight(3, 0);
                    }
                }
            }
            // Mirror of the case above. The children get the negated base scale so they face left,
            // and the fixed-aim layer turns on when the body faces right.
            if (inputVectorShoot.x < 0)
            {
                transform.GetChild(0).localScale = new Vector3(-0.7f * transform.localScale.x, 0.7f, 1);
                transform.GetChild(1).localScale = new Vector3(-1.7f * transform.localScale.x, 1, 1);
                transform.GetChild(2).localScale = new Vector3(-1 * transform.localScale.x, 1, 1);
                transform.GetChild(3).localScale = new Vector3(-1 * transform.localScale.x, 1, 1);
                if (!sit)
                {
                    animator.SetLayerWeight(2, 0);
                    animator.SetLayerWeight(3, 0);
                    if (transform.localScale.x > 0)
                    {
                        Debug.Log("LOCK_POXITION");
                        animator.SetLayerWeight(2, 1); //Fixed Astr Shoot
                    }
                    else
                    {
                        animator.SetLayerWeight(2, 0);
                    }
                }
                else
                {
                    animator.SetLayerWeight(3, 0);
                    animator.SetLayerWeight(2, 0);
                    if (transform.localScale.x > 0)
                    {
                        Debug.Log("LOCK_POXITION");
                        animator.SetLayerWeight(3, 1); //Fixed Astr Shoot
                    }
                    else
                    {
                        animator.SetLayerWeight(3, 0);
                    }
                }
            }
            // With the aim stick centered, the children return to their base scales and both hands
            // return to 0 degrees, because y is 0 here.
            if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
            {
                animator.SetLayerWeight(3, 0);
                skipRotateBack();
                leftHand.transform.localEulerAngles = new Vector3(0, 0, inputVectorShoot.y * 45);
                rightHand.transform.localEulerAngles = new Vector3(0, 0, inputVectorShoot.y * 75);
            }
            // Facing is set by flipping the whole body's x scale, which the aim code above and in
            // Update reads.
            if (inputVector.x > 0)  //Turn
            {
                transform.localScale = new Vector3(1, 1, 1);
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {
                        // Speed scales with stick deflection. For example, powerSpeed 2 and x 0.6
                        // give 1.2.
                        rb.velocity = Vector2.right * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                        {
                            skipRotateBack();
                        }
                        // Deflection above 0.7 counts as a run and anything lower as a walk. For
                        // example, 0.8 is run and 0.5 is walk.
                        if (inputVector.x > 0.7f)
                        {
                            states = AnimationsStates.run;
                        }
                        else
                        {
                            states = AnimationsStates.walk;
                        }
                    }
                    else
                    {
                        // With slot 0 selected the animation is always noweaponRun, whatever the
                        // deflection; its playback speed still follows the stick in
                        // AnimatorController.
                        rb.velocity = Vector2.right * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                        {

                            transform.localScale = new Vector3(1, 1, 1);
                            skipRotateBack();
                        }
                        states = AnimationsStates.noweaponRun;
                    }

                }
                else
                {
                    // Crouched movement uses half of powerSpeed. For example, 2 at full deflection
                    // gives 1.
                    rb.velocity = Vector2.right * (powerSpeed / 2) * Mathf.Abs(inputVector.x);
                    if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    states = AnimationsStates.sitrun;
                }

            }
            if (inputVector.x < 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {
                        rb.velocity = Vector2.left * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                        {

                            transform.localScale = new Vector3(-1, 1, 1);
                            skipRotateBack();
                        }
                        if (inputVector.x < -0.7f)
                        {
                            states = AnimationsStates.run;
                        }
                        else
                        {
                            states = AnimationsStates.walk;
                        }
                    }
                    else
                    {
                        rb.velocity = Vector2.left * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                        {

                            transform.localScale = new Vector3(-1, 1, 1);
                            skipRotateBack();
                        }
                        states = AnimationsStates.noweaponRun;
                    }

                }
                else
                {
                    rb.velocity = Vector2.left * (powerSpeed / 2) * Mathf.Abs(inputVector.x);
                    if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    states = AnimationsStates.sitrun;
                }
            }
            // With no horizontal input, the idle variant depends on crouch first and then on
            // whether a weapon is held.
            if (inputVector.x == 0)
            {
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {
                        states = AnimationsStates.idle;
                    }
                    else
                    {
                        states = AnimationsStates.noweaponIdle;
                    }
                }
                else
                {
                    states = AnimationsStates.sitidle;
                }
            }

            // Pushing the stick up past 0.3 cancels the crouch and marks a jump. The force is not
            // applied here: AnimatorController's jump case starts IJump, which applies it.
            if (inputVector.y > 0.3 && !cooldownJump)  //Jump
            {
                cooldownPosChange = false;
                sit = false;
                
                Debug.DrawRay(transform.GetChild(0).position, Vector2.down, Color.white, largeLine);
                jumping = true;
                states = AnimationsStates.jump;             
            }
            // Inside the ±0.3 dead zone both flags clear. In touch mode the crouch therefore lasts
            // only while the stick is held down.
            if (inputVector.y > -0.3 && inputVector.y < 0.3)
            {
                sit = false;
                jumping = false;
            }
            // Pulling the stick down past -0.3 crouches.
            if (inputVector.y < -0.3 && !cooldownPosChange)
            {
                sit = true;
            }

            rb.velocity = new Vector3(rb.velocity.x, velocity.y);
        }
        // Follows the same movement rules as touch mode, except that the move stick also counts as
        // the aim and jump and crouch come from the Jump and Sit axes.
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            Vector2 velocity = rb.velocity;
            // Both move axes centered resets the children and the hands, the same way a centered
            // aim stick does in touch mode.
            if (inputVector.x == 0 && inputVector.y == 0)
            {
                skipRotateBack();
                leftHand.transform.localEulerAngles = new Vector3(0, 0, inputVector.y * 45);
                rightHand.transform.localEulerAngles = new Vector3(0, 0, inputVector.y * 75);

            }
            if (inputVector.x > 0)  //Turn
            {
                transform.localScale = new Vector3(1, 1, 1);
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {
                        rb.velocity = Vector2.right * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVector.x == 0 && inputVector.y == 0)
                        {

                            skipRotateBack();
                        }
                        if (inputVector.x > 0.7f)
                        {
                            states = AnimationsStates.run;
                        }
                        else
                        {
                            states = AnimationsStates.walk;
                        }
                    }
                    else
                    {
                        rb.velocity = Vector2.right * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVector.x == 0 && inputVector.y == 0)
                        {

                            transform.localScale = new Vector3(1, 1, 1);
                            skipRotateBack();
                        }
                        states = AnimationsStates.noweaponRun;
                    }

                }
                else
                {
                    rb.velocity = Vector2.right * (powerSpeed / 2) * Mathf.Abs(inputVector.x);
                    if (inputVector.x == 0 && inputVector.y == 0)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    states = AnimationsStates.sitrun;
                }

            }
            if (inputVector.x < 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {
                        rb.velocity = Vector2.left * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVector.x == 0 && inputVector.y == 0)
                        {

                            transform.localScale = new Vector3(-1, 1, 1);
                            skipRotateBack();
                        }
                        if (inputVector.x < -0.7f)
                        {
                            states = AnimationsStates.run;
                        }
                        else
                        {
                            states = AnimationsStates.walk;
                        }
                    }
                    else
                    {
                        rb.velocity = Vector2.left * powerSpeed * Mathf.Abs(inputVector.x);
                        if (inputVector.x == 0 && inputVector.y == 0)
                        {

                            transform.localScale = new Vector3(-1, 1, 1);
                            skipRotateBack();
                        }
                        states = AnimationsStates.noweaponRun;
                    }

                }
                else
                {
                    rb.velocity = Vector2.left * (powerSpeed / 2) * Mathf.Abs(inputVector.x);
                    if (inputVector.x == 0 && inputVector.y == 0)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }
                    states = AnimationsStates.sitrun;
                }
            }
            if (inputVector.x == 0)
            {
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {
                        states = AnimationsStates.idle;
                    }
                    else
                    {
                        states = AnimationsStates.noweaponIdle;
                    }
                }
                else
                {
                    states = AnimationsStates.sitidle;
                }
            }

            btnJump = CnControls.CnInputManager.GetAxis("Jump");
            // Same jump start as in touch mode. A held Jump axis starts a new jump only once
            // `cooldownJump` has cleared.
            if (btnJump > 0 && !cooldownJump)  //Jump
            {
                cooldownPosChange = false;
                sit = false;
               
                Debug.DrawRay(transform.GetChild(0).position, Vector2.down, Color.white, largeLine);
                jumping = true;
                states = AnimationsStates.jump;
            }
            btnSit = CnControls.CnInputManager.GetAxis("Sit");
            // Sit toggles the crouch, and the 0.5 s cooldown stops the next toggle. With the
            // button held down, the crouch therefore flips again each time the cooldown ends.
            if (btnSit > 0 && sit && !cooldownPosChange)
            {
                cooldownPosChange = true;
                StartCoroutine(ICooldownPosChange());
                sit = false;
            }
            else if(btnSit > 0 && !cooldownPosChange && !sit)
            {
                cooldownPosChange = true;
                StartCoroutine(ICooldownPosChange());
                sit = true;
            }
            
            rb.velocity = new Vector3(rb.velocity.x, velocity.y);
        }

    }
    /// <summary>
    /// Returns children 0–3 to their base scales, so they follow the body's facing again, and drops
    /// the standing fixed-aim layer.
    /// </summary>
    private void skipRotateBack()
    {
        transform.GetChild(0).localScale = new Vector3(0.7f , 0.7f, 1);
        transform.GetChild(1).localScale = new Vector3(1.7f , 1, 1);
        transform.GetChild(2).localScale = new Vector3(1 , 1, 1);
        transform.GetChild(3).localScale = new Vector3(1, 1, 1);
        animator.SetLayerWeight(2, 0);
    }
    /// <summary>
    /// Each case writes "State" and the playback speed only when base layer 0 is not already in the
    /// named state, so a running animation is not restarted every frame. Note that `animator.speed`
    /// is therefore fixed when a state is entered and is not updated while it plays.
    /// </summary>
    private void AnimatorController()
    {
        switch (states)
        {
            case AnimationsStates.run:
                if (!jumping)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))
                    {
                        // Run plays at the stick deflection rate. For example, x 0.8 gives speed
                        // 0.8.
                        animator.speed = Mathf.Abs(inputVector.x);
                        state = 2;
                        animator.SetInteger("State", state);
                    }
                }
                break;
            case AnimationsStates.idle:
                if (!jumping)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
                    {
                        animator.speed = 2;
                        state = 0;
                        animator.SetInteger("State", state);
                    }
                }
                break;
            case AnimationsStates.jump:
                // This case runs on every frame it holds and starts a new IJump each time. Only
                // the first coroutine applies force, because StartCoroutine runs it up to its
                // first yield at once and it sets `cooldownJump` before returning.
                if (jumping && !sit)
                {
                    animator.speed = 1;
                    state = 3;
                    animator.SetInteger("State", state);
                    StartCoroutine(IJump());
                }
                break;
            case AnimationsStates.walk:
                if (!jumping)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Walking"))
                    {
                        // Walk plays at 1.5 × |x|. For example, x 0.5 gives 0.75.
                        animator.speed = Mathf.Abs(inputVector.x * 1.5f);
                        state = 1;
                        animator.SetInteger("State", state);
                    }
                }
                break;
            case AnimationsStates.sitrun:
                if (!jumping)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("SitRun"))
                    {
                        animator.speed = animator.speed = 2;
                        state = 5;
                        animator.SetInteger("State", state);
                    }
                }
                break;
            case AnimationsStates.sitidle:
                if (!jumping)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("SitIdle"))
                    {
                        // Also forces `sit` on. With x at 0, which is the usual case for this
                        // state, the speed is 0.8.
                        animator.speed = animator.speed = Mathf.Abs(inputVector.x + 0.8f);
                        sit = true;
                        state = 4;
                        animator.SetInteger("State", state);
                    }
                }
                break;
            case AnimationsStates.noweaponRun:
                if (!jumping)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("NoWeaponRun"))
                    {
                        // For example, full deflection 1 gives speed 1.8, and 0.5 gives 1.3.
                        animator.speed = animator.speed = Mathf.Abs(inputVector.x)+0.8f;
                        state = 6;
                        animator.SetInteger("State", state);
                    }
                }
                break;
            case AnimationsStates.noweaponIdle:
                if (!jumping)
                {
                    if (!animator.GetCurrentAnimatorStateInfo(0).IsName("NoWeaponIdle"))
                    {
                        animator.speed = 2;
                        state = 7;
                        animator.SetInteger("State", state);
                    }
                }
                break;
        }
    }
    /// <summary>
    /// Uses scaled time, so the crouch cooldown stretches when Time.timeScale is lowered.
    /// </summary>
    IEnumerator ICooldownPosChange()
    {
        yield return new WaitForSeconds(0.5f);
        cooldownPosChange = false;
    }
    /// <summary>
    /// Resets the body to standing and not jumping, so the next frame picks an idle, walk or run
    /// state again.
    /// </summary>
    void EndedJump()
    {
        jumping = false;
        sit = false;
    }
    /// <summary>
    /// Standing jumps get the full force. A crouched jump gets half and clears `jumping` at once,
    /// so the jump animation is not held.
    /// </summary>
    void processJump()
    {
        if (!sit)
        {
            rb.AddForce(Vector2.up * powerJump);
        }
        else
        {
            jumping = false;
            rb.AddForce(Vector2.up * (powerJump / 2));
        }
    }
    /// <summary>
    /// Timeline from the first start: force and cooldown at 0 s, `jumping` cleared at 0.5 s, and
    /// jumping allowed again at 1.0 s, all in scaled time.
    /// </summary>
    IEnumerator IJump()
    {
        if (!cooldownJump)
        {
            processJump();
            cooldownJump = true;
        }
        yield return new WaitForSeconds(0.5f);
        jumping = false;
        yield return new WaitForSeconds(0.5f);
        cooldownJump = false;
    }
}
