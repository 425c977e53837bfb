/*
 * Drives a platformer bot on the master client. It picks a target from the objects tagged
 * PlayerTarget and Bot, points the A* AIDestinationSetter at it and faces it. It jumps at
 * platforms or at higher targets, follows the path at mid range and stops to shoot at close range.
 * A one-second coroutine, and BodyPart when the bot is hit, raise lastFifSec so the next Update
 * switches to the nearest active target. Position, facing, animation state and hand angles go out
 * through Photon serialization. On other clients Update eases the copy toward the last received
 * values, or snaps when the gap exceeds 3 units.
 */
using Pathfinding;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;




	public class AIController : Photon.MonoBehaviour
	{
    /// <summary>
    /// Target being chased; Update replaces it whenever it is this bot, null or inactive, and both
    /// hand angles aim at it.
    /// </summary>
    public Transform currentTarget;
    private Animator animator;
    private WeaponManager weapon;
    /// <summary>
    /// Interpolation factor for remote copies: reset to 0 on each received packet and raised by 9
    /// per second, so the copy reaches the received pose in about 0.11 s.
    /// </summary>
    private float offsetTime;
    /// <summary>
    /// Animator "State" value: 0 after Start, 2 while chasing, 4 while attacking; it is serialized
    /// so remote copies play the same animation.
    /// </summary>
    private int state;

    public GameObject leftHand;
    public GameObject rightHand;

    /// <summary>
    /// Stays false until the first packet arrives, so a remote copy does not move toward a pose
    /// that was never received.
    /// </summary>
    private bool isSinch;
    #region P_Values
    private Vector3 oldPos;
    private Vector3 newPos;

    private Vector3 newRotR;
    private Vector3 oldRotR;

    private Vector3 newRotL;
    private Vector3 oldRotL;
    #endregion

    /// <summary>
    /// When true, the next master-client Update switches to the nearest active target, clears the
    /// flag and restarts the one-second timer.
    /// </summary>
    public bool lastFifSec;
    /// <summary>
    /// Filled once in Start, so objects tagged later are never candidates; it can hold this bot
    /// itself, which is why targets are compared against transform.
    /// </summary>
    private List<Transform> targets = new List<Transform>();

    //Speed Path Finding
    public float speed = 0.5f;

    //power jump
    [SerializeField] private float powerJump = 2000;

    //RigidBody
    private Rigidbody2D rb;

    //Jumping
    private bool jumping = false;
    /// <summary>
    /// Set for 1.5 s after each jump so the IJump coroutines requested on many frames do not stack
    /// force.
    /// </summary>
    private bool cooldownJump;

    //Path Finding
    private Vector3 PathV;
    Vector3 pathV3;
		
    private Seeker path;
    private AIDestinationSetter setterAIPath;
  
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        path = GetComponent<Seeker>();
        setterAIPath = GetComponent<AIDestinationSetter>();

        GameObject[] tempTargets = GameObject.FindGameObjectsWithTag("PlayerTarget");
        for (int i = 0; i < tempTargets.Length; i++)
        {
            targets.Add(tempTargets[i].transform);
        }

        tempTargets = GameObject.FindGameObjectsWithTag("Bot");
        for (int i = 0; i < tempTargets.Length; i++)
        {
            targets.Add(tempTargets[i].transform);
        }

        StartCoroutine(IRetarget());

        animator = GetComponent<Animator>();
        weapon = GetComponent<WeaponManager>();
        animator.SetInteger("State", 0);
    }

    void Update()
    {
        if (PhotonNetwork.isMasterClient)
        {
        //Constant Targeting
        //Bag Fix
        if ((currentTarget == transform || currentTarget == null || !GameObjectExtensions.GetActive(currentTarget.gameObject)))
        {
            // A random pick can again be this bot or an inactive object; the same check then
            // repeats on the next frame.
            currentTarget = targets[UnityEngine.Random.Range(0, targets.Count)];
            setterAIPath.target = currentTarget;
        }

        if (currentTarget != null)
        {
            if ((currentTarget == transform || currentTarget == null || !GameObjectExtensions.GetActive(currentTarget.gameObject)))
            {
                currentTarget = targets[UnityEngine.Random.Range(0, targets.Count)];
                setterAIPath.target = currentTarget;
            }

            //Rotation X
            if ((transform.position.x - currentTarget.position.x) >= 0)
                transform.localScale = new Vector3(-1f, 1f, 1f);
            else
                transform.localScale = new Vector3(1f, 1f, 1f);

            //Jump On Platform
            if (Physics2D.Raycast(transform.position, Vector2.right, 1f, LayerMask.GetMask("Platforms")))
            {
                StartCoroutine(IJump());
            }
            if ((Physics2D.Raycast(transform.position, Vector2.left, 1f, LayerMask.GetMask("Platforms"))) || transform.position.y < currentTarget.position.y)
            {
                StartCoroutine(IJump());
            }

            //Chacise
            if ((Vector3.Distance(transform.position, currentTarget.position) >= 10) && (Vector3.Distance(transform.position, currentTarget.position) <= 100))
            {
                //Animation
                state = 2;
                animator.SetInteger("State", state);

                //Path Follow
                try
                {
                    // Steers toward the sixth waypoint of the current path as a unit vector;
                    // without a path or with fewer than six points this throws, the catch below
                    // ignores it, and velocity keeps its last value.
                    pathV3 = (path.GetCurrentPath().vectorPath[5] - transform.position).normalized;
                    // A y above 0.4 means the waypoint lies more than about 24 degrees above
                    // horizontal, so the bot jumps.
                    if (pathV3.y > 0.4)
                    {
                        StartCoroutine(IJump());
                    }

                    if (pathV3.x > 0)
                    {
                        if (!Physics2D.Raycast(transform.position, Vector2.right, 0.7f, LayerMask.GetMask("Platforms")))
                        {
                            // Replaces both velocity components: pathV3 (0.8, 0.6) with speed 0.5
                            // gives (0.4, 0.3). Skipped when a platform is within 0.7 units ahead.
                            rb.velocity = (pathV3 * speed);
                        }
                    }
                    if (pathV3.x < 0)
                    {
                        if (!Physics2D.Raycast(transform.position, Vector2.left, 0.7f, LayerMask.GetMask("Platforms")))
                        {
                            rb.velocity = (pathV3 * speed);
                        }
                    }
                }
                catch (System.Exception)
                {
                }

                // Ground on the "Laval" layer within 15 units below adds upward force on every
                // such frame, outside the jump cooldown.
                if (Physics2D.Raycast(transform.position, Vector2.down, 15f, LayerMask.GetMask("Laval")))
                {
                        rb.AddForce(Vector2.up * powerJump);
                }
            }
            //Attack
            else
            {
                // Stops the bot; because this branch also covers targets beyond 100 units, the
                // 30-unit shooting range means it only fires at targets closer than 10.
                rb.velocity = new Vector2(0, 0);

                //Animation
                state = 4;
                animator.SetInteger("State", state);

                //Shoot shotgun
                if (Vector3.Distance(transform.position, currentTarget.position) <= 30)
                    weapon.Shoot();
            }
        }

        //Optimization Rotation
        {
            leftHand.transform.localEulerAngles = new Vector3(0, 0, RotateHand(currentTarget));
        }

        {
            rightHand.transform.localEulerAngles = new Vector3(0, 0, RotateHand(currentTarget));

            if (lastFifSec)
            {
                lastFifSec = false;
                // Strict less-than keeps the current target on ties; only active targets other
                // than this bot qualify.
                for (int i = 0; i < targets.Count; i++)
                {
                    if (GameObjectExtensions.GetActive(targets[i].gameObject) && targets[i] != transform)
                    {
                        if (Mathf.Abs(Vector3.Distance(transform.position, targets[i].transform.position)) < Mathf.Abs(Vector3.Distance(transform.position, currentTarget.position)))
                        {
                            currentTarget = targets[i];
                            setterAIPath.target = currentTarget;
                        }
                    }
                }
                // IRetarget is restarted only here, so this flag keeps the one-second retarget
                // loop running.
                StartCoroutine(IRetarget());
            }
        }

        }

        // Runs on every client whose view does not own this bot, outside the master-client branch.
        if (!photonView.isMine)
        {
            if (isSinch)
            {
                // Gaps over 3 units are applied at once instead of interpolated.
                if (Vector3.Distance(oldPos, newPos) > 3)
                {
                    transform.position = oldPos = newPos;

                    leftHand.transform.localEulerAngles = oldRotL = newRotL;
                    rightHand.transform.localEulerAngles = oldRotR = newRotR;
                }
                else
                {
                    // At 60 frames per second this adds about 0.15 a frame, so the lerps reach the
                    // received pose after about 7 frames and stay there, since Lerp clamps at 1.
                    offsetTime += Time.deltaTime * 9f;

                    transform.position = Vector3.Lerp(oldPos, newPos, offsetTime);

                    leftHand.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(oldRotL.z, newRotL.z, offsetTime));
                    rightHand.transform.localEulerAngles = new Vector3(0, 0, Mathf.LerpAngle(oldRotR.z, newRotR.z, offsetTime));
                }
            }
        }
    }

    /// <summary>
    /// Uses the absolute x gap so the angle is the same whichever way the rig faces; a target 3
    /// left or right and 3 up gives 45, and results stay within -90 to 90.
    /// </summary>
    float RotateHand(Transform transformEnemy)
    {
        float deltaX = transformEnemy.position.x - transform.position.x;
        float deltaY = transformEnemy.position.y - transform.position.y;
        // Degrees, mirrored as the bot faces its target: 0 is level, positive is up.
        return Mathf.Atan2(deltaY, Mathf.Abs(deltaX)) * Mathf.Rad2Deg;
    }

		/// <summary>
		/// Each Serialize call writes the local value when sending and overwrites it when
		/// receiving, so sender and receivers must run the same calls in the same order.
		/// </summary>
		private void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
		{
        Vector3 position = transform.position;
        Quaternion rotation = transform.rotation;
        Vector3 leftH = leftHand.transform.localEulerAngles;
        Vector3 rightH = rightHand.transform.localEulerAngles;
        float scaleX = transform.localScale.x;
        stream.Serialize(ref position);
        stream.Serialize(ref rotation);
        stream.Serialize(ref state);
        stream.Serialize(ref scaleX);
        stream.Serialize(ref leftH);
        stream.Serialize(ref rightH);

      if (stream.isReading)
      {
          // Interpolation starts from where the copy is shown now, not from the previous packet.
          oldPos = transform.position;
          newPos = position;

          gameObject.GetComponent<Animator>().SetInteger("State", state);

          newRotR = rightH;
          oldRotR = rightHand.transform.localEulerAngles;

          newRotL = leftH;
          oldRotL = leftHand.transform.localEulerAngles;

          transform.localScale = new Vector3(scaleX, transform.localScale.y, transform.localScale.z);

          offsetTime = 0;

          isSinch = true;
      }
		}

    /// <summary>
    /// Raises lastFifSec after one second; Update consumes it.
    /// </summary>
    IEnumerator IRetarget()
    {
        yield return new WaitForSeconds(1);
        lastFifSec = true;
        yield return null;
    }

    private void processJump()
    {
        rb.AddForce(Vector2.up * powerJump);
    }

    /// <summary>
    /// Applies powerJump once, then blocks further jumps for 1 s plus 0.5 s.
    /// </summary>
    IEnumerator IJump()
    {
        if (!cooldownJump)
        {
            cooldownJump = true;

            
            processJump();
            
            yield return new WaitForSeconds(1);

            jumping = false;

            yield return new WaitForSeconds(0.5f);
            cooldownJump = false;
        }
    }
}
