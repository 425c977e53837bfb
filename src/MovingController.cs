/*
 * Drives a networked character's movement, facing and animation, and mirrors them on remote
 * copies. Each frame the owning client reads CnInputManager axes in one of two control schemes,
 * chosen by the PlayerPrefs key "Joystick", and turns the hands toward the aim.
 * JoystickControllerMoving then sets velocity, facing, child scales, animator layer weights and
 * the sit and jump flags, and picks a value of states. AnimatorController turns that value into
 * the integer "State" parameter and, for jumps, the IJump coroutine. OnPhotonSerializeView sends
 * the pose from the owner, and other clients' Update eases position and hand angles toward it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using CnControls;

public class MovingController : Photon.MonoBehaviour
{
    private Rigidbody2D rb;
    public Animator animator;

    /// <summary>
    /// inputVector is the movement stick in both schemes; inputVectorShoot is the separate aim
    /// stick, read only when "Joystick" is 1.
    /// </summary>
    public Vector3 inputVector,inputVectorShoot;
    
    [SerializeField]
    private float powerSpeed=2, powerJump = 100;

    private bool m_jump;
    private bool jumping;
    private bool sit;
    /// <summary>
    /// Blocks sit changes; set for 0.5 s by a Sit-button toggle through ICooldownPosChange and
    /// cleared when a jump starts.
    /// </summary>
    private bool cooldownPosChange;

    [SerializeField]
    private float largeLine = 2;

    /// <summary>
    /// Hand objects whose z rotation shows the aim; their angles are also sent over the network.
    /// </summary>
    public GameObject leftHand, rightHand;

    private WeaponManager weapons;
    /// <summary>
    /// The old values are what a remote copy shows when an update arrives, and the new values are
    /// the received targets; Update interpolates between them.
    /// </summary>
    private Vector3 oldPos, newPos, oldRotR, newRotR, oldRotL, newRotL;
    /// <summary>
    /// Interpolation progress, reset to 0 on each received update and grown by 9 per second, so a
    /// lerp completes in about 0.11 s.
    /// </summary>
    private float offsetTime;
    /// <summary>
    /// Set by the first received update; until then a remote copy is not moved by Update.
    /// </summary>
    private bool isSinch;

    /// <summary>
    /// The integer sent to the animator differs from the enum order: idle 0, walk 1, run 2, jump 3,
    /// sitidle 4, sitrun 5, noweaponRun 6, noweaponIdle 7, as written in AnimatorController.
    /// </summary>
    public enum AnimationsStates { run, idle, jump,walk,sitidle,sitrun,noweaponRun,noweaponIdle};
    /// <summary>
    /// Chosen each frame by JoystickControllerMoving and read by AnimatorController; only the
    /// resulting integer state is serialized.
    /// </summary>
    public AnimationsStates states = AnimationsStates.idle;


    private void Awake()
    {
        // Each Awake overwrites instance, so it refers to whichever controller woke last, remote
        // copies included.
        instance = this;
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        weapons = GetComponent<WeaponManager>();
    }
    private float btnJump;
    public static MovingController instance;
    /// <summary>
    /// Last value written to the animator's State parameter; also serialized to other clients.
    /// </summary>
    private int state;
    /// <summary>
    /// True from a jump's start until 1 s later (see IJump); it blocks new jumps.
    /// </summary>
    private bool cooldownJump;
    private void Update()
    {
        // Scheme 1: the left stick moves and the right stick aims.
        if (PlayerPrefs.GetInt("Joystick") == 1)
        {
            if (photonView.isMine)
            {

                inputVector = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
                inputVectorShoot = new Vector3(CnInputManager.GetAxis("HorizontalShoot"), CnInputManager.GetAxis("VerticalShoot"));
                // The x != 0 check keeps x / |x| from dividing by zero. Each hand angle is y times
                // 45 (left hand) or 75 (right hand) degrees, signed by the aimed side and mirrored
                // when the body faces left. Aiming up-right (x 0.5, y 1) gives 45 and 75 when
                // facing right, and -45 and -75 when facing left.
                if (inputVectorShoot.x != 0)
                {

                    if (transform.localScale.x > 0)
                    {
                        leftHand.transform.localEulerAngles = new Vector3(0, 0, (inputVectorShoot.y * 45 * inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x)));
                        rightHand.transform.localEulerAngles = new Vector3(0, 0, (inputVectorShoot.y * 75 * inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x)));
                    }
                    else
                    {
                        leftHand.transform.localEulerAngles = new Vector3(0, 0, (inputVectorShoot.y * 45 * (-(inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x)))));
                        rightHand.transform.localEulerAngles = new Vector3(0, 0, (inputVectorShoot.y * 75 * (-(inputVectorShoot.x / Mathf.Abs(inputVectorShoot.x)))));
                    }
                }
                JoystickControllerMoving();
                AnimatorController();
                
            }
            else
            {
                // Remote copy: input is ignored and the copy only moves toward the last received
                // pose.
                if (isSinch)
                {
                    // A gap of more than 3 units snaps instead of sliding. Setting oldPos as well
                    // keeps later frames from lerping back.
                    if (Vector3.Distance(oldPos, newPos) > 3)
                    { 
                        transform.position = oldPos = newPos;
                        leftHand.transform.localEulerAngles = oldRotL = newRotL;
                        rightHand.transform.localEulerAngles = oldRotR = newRotR;
                    }

                    else
                    {
                        // Lerp and LerpAngle clamp t to 1, so once offsetTime passes 1 the copy
                        // rests on the target until the next update. At 60 fps, 9 / 60 = 0.15 per
                        // frame, so this takes about 7 frames.
                        offsetTime += Time.deltaTime * 9;
                        transform.position = Vector3.Lerp(oldPos, newPos, offsetTime);
                        leftHand.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(oldRotL.z, newRotL.z, offsetTime));
                        rightHand.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(oldRotR.z, newRotR.z, offsetTime));
                    }
                }
            }

        }
        // Scheme 0: one stick both moves and aims, with separate Jump and Sit buttons.
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            if (photonView.isMine)
            {
                inputVector = new Vector3(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical"));
                if (inputVector.x != 0)
                {
                    // Hands follow the move stick only while weapons.selectWeapon is non-zero or
                    // weapons.btnShoot is positive; otherwise they keep their last angles.
                    if (weapons.selectWeapon != 0 || weapons.btnShoot > 0)
                    {
                        if (transform.localScale.x > 0)
                        {
                            leftHand.transform.localEulerAngles = new Vector3(0, 0, (inputVector.y * 45 * inputVector.x / Mathf.Abs(inputVector.x)));
                            rightHand.transform.localEulerAngles = new Vector3(0, 0, (inputVector.y * 75 * inputVector.x / Mathf.Abs(inputVector.x)));
                        }
                        else
                        {
                            leftHand.transform.localEulerAngles = new Vector3(0, 0, (inputVector.y * 45 * (-(inputVector.x / Mathf.Abs(inputVector.x)))));
                            rightHand.transform.localEulerAngles = new Vector3(0, 0, (inputVector.y * 75 * (-(inputVector.x / Mathf.Abs(inputVector.x)))));
                        }


                    }
                }
                JoystickControllerMoving();
                AnimatorController();
            }
            else
            {
                if (isSinch)
                {
                    if (Vector3.Distance(oldPos, newPos) > 3)
                    {
                        transform.position = oldPos = newPos;
                        leftHand.transform.localEulerAngles = oldRotL = newRotL;
                        rightHand.transform.localEulerAngles = oldRotR = newRotR;
                    }

                    else
                    {
                        offsetTime += Time.deltaTime * 9;
                        transform.position = Vector3.Lerp(oldPos, newPos, offsetTime);
                        leftHand.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(oldRotL.z, newRotL.z, offsetTime));
                        rightHand.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(oldRotR.z, newRotR.z, offsetTime));
                    }
                }
            }
        }
    }

    private void FixedUpdate()
    {

    }



    void controllerMoving()
    {
        Vector2 velocity = rb.velocity;

        if (Input.GetKey(KeyCode.A))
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


        if (Input.GetKeyDown(KeyCode.Space) && Physics2D.Raycast(transform.position, Vector2.down, largeLine, LayerMask.GetMask("Default")))
        {
            rb.AddForce(Vector2.up * powerJump);
            states = AnimationsStates.jump;
        }






        rb.velocity = new Vector3(rb.velocity.x, velocity.y);
    }
    /// <summary>
    /// Applies the stick state read in Update: aim-side flipping of the four children and layer
    /// weights (scheme 1 only), horizontal velocity, facing, sit and jump requests, and the chosen
    /// states value. It runs on the owning client before AnimatorController, which reads states.
    /// </summary>
    void JoystickControllerMoving()
    {
        if (PlayerPrefs.GetInt("Joystick") == 1)
        {

            // Vertical velocity is saved here and restored at the end. The horizontal assignments
            // below replace the whole vector and would otherwise zero falling or jumping speed.
            Vector2 velocity = rb.velocity;

            if (!sit)
            {
                animator.SetLayerWeight(3, 0);
            }

            // Aiming right: the four children get their base x scale times the body's facing, so
            // when the body faces left they turn back toward the aim. Layer 2 (standing) or layer
            // 3 (sitting) gets weight 1 only when aim and facing disagree. The facing read here is
            // the value before this frame's movement below changes it.
            if (inputVectorShoot.x > 0)
            {

                transform.GetChild(0).localScale = new Vector3(0.7f * transform.localScale.x, 0.7f, 1);
                transform.GetChild(1).localScale = new Vector3(1.7f * transform.localScale.x, 1, 1);
                transform.GetChild(2).localScale = new Vector3(1 * transform.localScale.x, 1, 1);
                transform.GetChild(3).localScale = new Vector3(1 * transform.localScale.x, 1, 1);
                if (!sit)
                {
                    animator.SetLayerWeight(2, 0);
                    animator.SetLayerWeight(3, 0);
                    if (transform.localScale.x < 0)
                    {
                        animator.SetLayerWeight(2, 1);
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
                        animator.SetLayerWeight(3, 1);
                    }
                    else
                    {
                        animator.SetLayerWeight(3, 0);
                    }
                }
            }
            // Mirror of the branch above for aiming left; the layer gets weight 1 when the body
            // faces right.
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
                        animator.SetLayerWeight(2, 1);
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
                        animator.SetLayerWeight(3, 1);
                    }
                    else
                    {
                        animator.SetLayerWeight(3, 0);
                    }
                }

            }
            // With the aim stick released, the children and layer 2 return to the unflipped pose,
            // and the hands go to 0 degrees because y is 0 here.
            if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
            {
                animator.SetLayerWeight(3, 0);
                skipRotateBack();
                leftHand.transform.localEulerAngles = new Vector3(0, 0, (inputVectorShoot.y * 45));
                rightHand.transform.localEulerAngles = new Vector3(0, 0, (inputVectorShoot.y * 75));
            }

            if (inputVector.x > 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {


                        // Speed scales with 0.5 / CurrentWeight (default 0.5, giving factor 1) and
                        // with stick deflection. With powerSpeed 2, weight 1 and x 1, this gives 2
                        // * 0.5 * 1 = 1 unit per second.
                        rb.velocity = Vector2.right * (powerSpeed * ((0.5f / PlayerPrefs.GetFloat("CurrentWeight",0.5f)))) * Mathf.Abs(inputVector.x);

                        if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                        {
                            skipRotateBack();
                        }

                        // Deflection past 0.7 runs; anything less walks.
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
                        rb.velocity = Vector2.right * (powerSpeed * ((0.5f / PlayerPrefs.GetFloat("CurrentWeight", 0.5f)))) * Mathf.Abs(inputVector.x);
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
                    // Sitting halves powerSpeed before the weight factor is applied.
                    rb.velocity = Vector2.right * ((powerSpeed / 2) * ((0.5f / PlayerPrefs.GetFloat("CurrentWeight", 0.5f)))) * Mathf.Abs(inputVector.x);

                    if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                    {
                        transform.localScale = new Vector3(1, 1, 1);
                    }
                    states = AnimationsStates.sitrun;
                }
            }
            // Mirror for moving left: facing becomes -1, velocity points left, and running starts
            // below -0.7.
            if (inputVector.x < 0)
            {
                transform.localScale = new Vector3(-1, 1, 1);
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {


                        rb.velocity = Vector2.left * (powerSpeed * ((0.5f / PlayerPrefs.GetFloat("CurrentWeight", 0.5f)))) * Mathf.Abs(inputVector.x);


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
                        rb.velocity = Vector2.left * (powerSpeed * ((0.5f / PlayerPrefs.GetFloat("CurrentWeight", 0.5f)))) * Mathf.Abs(inputVector.x);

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
                    rb.velocity = Vector2.left * ((powerSpeed / 2) * ((0.5f / PlayerPrefs.GetFloat("CurrentWeight", 0.5f)))) * Mathf.Abs(inputVector.x);

                    if (inputVectorShoot.x == 0 && inputVectorShoot.y == 0)
                    {
                        transform.localScale = new Vector3(-1, 1, 1);
                    }

                    states = AnimationsStates.sitrun;
                }
            }
            // With the stick centred, the idle state depends on sitting and on whether
            // weapons.selectWeapon is non-zero.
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


            // Pushing up past 0.3 requests a jump unless cooldownJump is set. This cancels a sit
            // and overrides the states value chosen above; AnimatorController then starts the
            // jump.
            if (inputVector.y > 0.3 && !cooldownJump)
            {
                cooldownPosChange = false;
                sit = false;
                jumping = true;
                states = AnimationsStates.jump;
            }
            // The dead zone between -0.3 and 0.3 clears sit and jumping, so in this scheme a
            // crouch lasts only while the stick is held down.
            if (inputVector.y > -0.3 && inputVector.y < 0.3)
            {
                sit = false;
                jumping = false;

            }
            // Pushing down past 0.3 sits unless a sit change is cooling down.
            if (inputVector.y < -0.3 && !cooldownPosChange)
            {
                sit = true;

            }

            rb.velocity = new Vector3(rb.velocity.x, velocity.y);
        }
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            Vector2 velocity = rb.velocity;


            // In scheme 0 the move stick also aims, so releasing it resets the pose, as releasing
            // the aim stick does in scheme 1.
            if (inputVector.x == 0 && inputVector.y == 0)
            {
                skipRotateBack();
                leftHand.transform.localEulerAngles = new Vector3(0, 0, (inputVector.y * 45));
                rightHand.transform.localEulerAngles = new Vector3(0, 0, (inputVector.y * 75));
            }


            if (inputVector.x > 0)
            {
                transform.localScale = new Vector3(1, 1, 1);
                if (!sit)
                {
                    if (weapons.selectWeapon != 0)
                    {

                        // This scheme has no CurrentWeight factor: speed is powerSpeed times
                        // deflection, halved when sitting.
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
                    rb.velocity = Vector2.right * ((powerSpeed / 2)) * Mathf.Abs(inputVector.x);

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
                    rb.velocity = Vector2.left * ((powerSpeed / 2)) * Mathf.Abs(inputVector.x);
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

            // The Jump axis replaces scheme 1's up-stick test, with the same cooldownJump guard.
            btnJump = CnInputManager.GetAxis("Jump");

            if (btnJump > 0 && !cooldownJump)
            {
                cooldownPosChange = false;
                sit = false;
                jumping = true;
                states = AnimationsStates.jump;
            }




            btnSit = CnInputManager.GetAxis("Sit");


            // Sit toggles on the Sit axis; the else keeps one press from both standing up and
            // sitting down. ICooldownPosChange allows the next toggle after 0.5 s.
            if (btnSit > 0 && sit && !cooldownPosChange)
            {
                cooldownPosChange = true;
                StartCoroutine(ICooldownPosChange());
                sit = false;
            }

            else
            if (btnSit > 0 && !cooldownPosChange && !sit)
            {
                cooldownPosChange = true;
                StartCoroutine(ICooldownPosChange());
                sit = true;
            }




            rb.velocity = new Vector3(rb.velocity.x, velocity.y);
        }
    }

    /// <summary>
    /// Resets the four children to their unflipped base scales (0.7 for child 0, x 1.7 for child 1,
    /// 1 for the others) and turns layer 2 off. Layer 3 is left unchanged here.
    /// </summary>
    void skipRotateBack()
    {
        transform.GetChild(0).localScale = new Vector3(0.7f, 0.7f, 1);
        transform.GetChild(1).localScale = new Vector3(1.7f, 1, 1);
        transform.GetChild(2).localScale = new Vector3(1, 1, 1);
        transform.GetChild(3).localScale = new Vector3(1, 1, 1);
        animator.SetLayerWeight(2, 0);
    }
   

    /// <summary>
    /// Writes the State parameter and playback speed for the current states value. Each non-jump
    /// case writes only while not jumping, and only when base layer 0 is not already playing the
    /// matching named state. This avoids restarting an animation every frame and keeps ground
    /// states from cutting a jump short.
    /// </summary>
    void AnimatorController()
    {
        switch (states)
        {
            case AnimationsStates.run:
                {

                    if (!jumping)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Run"))//анимация бега
                        {

                            // Playback speed follows stick deflection: x 0.8 plays at 0.8.
                            animator.speed = Mathf.Abs(inputVector.x);

                            state = 2;
                            animator.SetInteger("State", state);
                        }
                    }
                    break;
                }

            case AnimationsStates.idle:
                {
                    if (!jumping)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Idle"))//анимация бездействия
                        {
                            animator.speed = 2;
                            state = 0;
                            animator.SetInteger("State", state);

                        }
                    }
                    break;
                }

            case AnimationsStates.jump:
                {
                    // This can run on several frames while jumping; IJump's cooldownJump check
                    // lets only the first coroutine apply force.
                    if (jumping && !sit)
                    {
                        animator.speed = 1;
                        state = 3;
                        animator.SetInteger("State", state);
                        StartCoroutine(IJump());
                    }
                    break;
                }

            case AnimationsStates.walk:
                {

                    if (!jumping)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("Walking"))
                        {

                            // Walk plays at 1.5 times the deflection, so x 0.5 plays at 0.75.
                            animator.speed = Mathf.Abs(inputVector.x * 1.5f);

                            state = 1;
                            animator.SetInteger("State", state);
                        }
                    }
                    break;
                }
            case AnimationsStates.sitrun:
                {
                    if (!jumping)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("SitRun"))//анимация бега
                        {

                            animator.speed = 2;
                            animator.speed = 2;
                            state = 5;
                            animator.SetInteger("State", state);
                        }
                    }
                    break;
                }
            case AnimationsStates.sitidle:
                {
                    if (!jumping)
                    {

                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("SitIdle"))
                        {

                            // With the stick centred (x 0), sit-idle plays at 0.8.
                            animator.speed = Mathf.Abs(inputVector.x+0.8f);
                            animator.speed = Mathf.Abs(inputVector.x + 0.8f);
                            sit = true;
                            state = 4;
                            animator.SetInteger("State", state);
                        }
                    }
                    break;
                }
            case AnimationsStates.noweaponRun:
                {
                    if (!jumping)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("NoWeaponRun"))//анимация бега
                        {
                            // Plays at deflection plus 0.8, so x 0.5 gives 1.3.
                            animator.speed = Mathf.Abs(inputVector.x)+0.8f;
                            animator.speed = Mathf.Abs(inputVector.x) + 0.8f;

                            state = 6;
                            animator.SetInteger("State", state);
                        }
                    }
                    break;
                }

            case AnimationsStates.noweaponIdle:
                {
                    if (!jumping)
                    {
                        if (!animator.GetCurrentAnimatorStateInfo(0).IsName("NoWeaponIdle"))//анимация бездействия
                        {
                            animator.speed = 2;
                            state = 7;
                            animator.SetInteger("State", state);

                        }
                    }
                    break;
                }
        }



    }
    void EndedJump()
    {
        jumping = false;
        sit = false;

    }
    /// <summary>
    /// A standing jump uses the full powerJump; a sitting one uses half and clears jumping at once.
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
            rb.AddForce(Vector2.up * powerJump / 2);

        }
    }
    /// <summary>
    /// Timeline: force is applied at 0 s, jumping is cleared at 0.5 s so AnimatorController can
    /// switch back to ground states, and cooldownJump is cleared at 1 s so a new jump can start.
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
    private float btnSit;
    /// <summary>
    /// Ends the 0.5 s lock on sit changes started by the Sit button.
    /// </summary>
    IEnumerator ICooldownPosChange()
    {
        yield return new WaitForSeconds(0.5f);
        cooldownPosChange = false;
    }

    private bool invertAnim;
    /// <summary>
    /// Photon calls this to write on the owner and to read on other clients. Each Serialize call
    /// either sends the local value or replaces it with the received one, so the call order below
    /// is the message layout that both ends share.
    /// </summary>
    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        Vector3 pos = transform.position;
        Quaternion rot = transform.rotation;
        Vector3 rotHandLeft = leftHand.transform.localEulerAngles;
        Vector3 rotHandRight = rightHand.transform.localEulerAngles;
        float sc; sc = transform.localScale.x;
        Vector3 hand = transform.GetChild(0).localScale;
        Vector3 body = transform.GetChild(1).localScale;
        Vector3 rightLeg = transform.GetChild(2).localScale;
        Vector3 leftLeg = transform.GetChild(3).localScale;
        Vector3 leftLegPos = transform.GetChild(2).localPosition;
        Vector3 rightLegPos = transform.GetChild(3).localPosition;
        float weight = animator.GetLayerWeight(2);
        float spd = animator.speed;





        stream.Serialize(ref pos);
        stream.Serialize(ref rot);



        // state is serialized in place, so on receive it overwrites this copy's field before being
        // passed to the animator.
        stream.Serialize(ref state);
        stream.Serialize(ref sc);

        stream.Serialize(ref rotHandLeft);
        stream.Serialize(ref rotHandRight);
        stream.Serialize(ref hand);
        stream.Serialize(ref body);
        stream.Serialize(ref rightLeg);
        stream.Serialize(ref leftLeg);
        stream.Serialize(ref leftLegPos);
        stream.Serialize(ref rightLegPos);
        stream.Serialize(ref spd);
        stream.Serialize(ref weight);



        if (stream.isReading)
        {


            // oldPos is the currently displayed position rather than the last received one, so an
            // update arriving mid-lerp starts a new lerp from where the copy is now.
            oldPos = transform.position;
            newPos = pos;
            GetComponent<Animator>().SetInteger("State", state);
            newRotR = rotHandRight;
            oldRotR = rightHand.transform.localEulerAngles;

            newRotL = rotHandLeft;
            oldRotL = leftHand.transform.localEulerAngles;
            
            // Facing, child scales, layer 2 weight and animator speed apply at once; only position
            // and hand angles are interpolated.
            transform.localScale = new Vector3(sc, transform.localScale.y, transform.localScale.z);
            transform.GetChild(0).localScale = hand;
            transform.GetChild(1).localScale = body;
            transform.GetChild(2).localScale = rightLeg;
            transform.GetChild(3).localScale = leftLeg;
            animator.SetLayerWeight(2, weight);
            animator.speed = spd;
            // Restarts interpolation and lets Update begin moving this copy.
            offsetTime = 0;
            isSinch = true;
        }


    }
}
