/*
 * Tilts both hands each frame from the CnControls vertical axis: full up gives 45 degrees on the
 * left hand and 75 on the right, full down the negatives.
 */
using UnityEngine;

public class AutomatRotater : MonoBehaviour
{
    public GameObject leftHand;
    public GameObject rightHand;

    /// <summary>
    /// Set in Awake, so it refers to the most recently woken instance.
    /// </summary>
    public static AutomatRotater instance;

    private void Awake()
    {
        instance = this;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 dir = new Vector3(CnControls.CnInputManager.GetAxis("Horizontal"), CnControls.CnInputManager.GetAxis("Vertical"));
        leftHand.transform.localEulerAngles = new Vector3(0, 0, dir.y * 45);
        rightHand.transform.localEulerAngles = new Vector3(0, 0, dir.y * 75);
    }
}
