/*
 * Follows the average position of its targets in FixedUpdate, easing position and easing rotation
 * back to zero, and sets depth from how far the first target is. In X-ray mode it instead closes
 * in on xRayTarget. Start adds the PlayerTarget found by tag, and MasterConnect and Retarget
 * append more targets.
 */
using System.Collections.Generic;
using UnityEngine;


public class CameraShare : MonoBehaviour
{
    private Camera cam;
    public float speed;
    public float rotationSpeed;
    public List<Transform> targets = new List<Transform>();
    /// <summary>
    /// Passed to Clamp with maxSize as the lower and minSize as the upper bound.
    /// </summary>
    public float minSize = -10;
    public float maxSize = 10;
    public static CameraShare instance;
    public bool inXRay;
    internal Transform xRayTarget;

    private void Awake()
    {
        instance = this;
        cam = GetComponent<Camera>();
    }

    private void Start()
    {
        if (PhotonNetwork.player.IsLocal)
        {
            targets.Add(GameObject.FindGameObjectWithTag("PlayerTarget").transform);
        }
    }

    public void FixedUpdate()
    {
        if (!inXRay)
        {
            // With no targets the camera stays where it is.
            if (targets.Count < 1)
                return;
            Vector3 pos = Vector3.zero;
            float f = (transform.position.y - targets[0].position.y);
            // Depth before clamping is minus the planar distance to the first target plus 5, minus
            // the height gap: a target 3 units to the side at the same height gives -8.
            float f1 = ((Vector3.Distance(new Vector3(transform.position.x, transform.position.y, 0), new Vector3(targets[0].position.x, targets[0].position.y, 0)) + 5));

            foreach (Transform t in targets)
            {
                pos += t.position;
            }

            pos /= targets.Count;
            pos.z = Mathf.Clamp(-f1 - Mathf.Abs(f), maxSize, minSize);
            transform.position = Vector3.Lerp(transform.position, pos, Time.fixedDeltaTime * speed);
            transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.Euler(0, 0, 0), Time.fixedDeltaTime * rotationSpeed);
        }
        else
        {
            // xRayTarget must be set while inXRay is true; the camera settles 2 units in front of
            // it on z.
            transform.position = Vector3.Lerp(transform.position, xRayTarget.position + new Vector3(0, 0, -2), Time.fixedDeltaTime * speed);
        }
    }

    public void MasterConnect(GameObject player)
    {
        targets.Add(player.transform);
    }

    public void Retarget()
    {
        targets.Add(GameObject.FindGameObjectWithTag("PlayerTarget").transform);
        // Appends the first object found for each tag; repeated calls add duplicates, which weight
        // the average.
        targets.Add(GameObject.FindGameObjectWithTag("Bot").transform);
    }
}
