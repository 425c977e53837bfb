/*
 * Sets the control-mode icon on its first child from the Joystick key: 0 shows the gamepad sprite,
 * and any other value shows the joystick sprite. UpdateChangedImg repeats the check and relies on
 * Start having set changedImg.
 */
using UnityEngine;
using UnityEngine.UI;
public class SwitchController : MonoBehaviour
{
    private Image changedImg;

    [SerializeField]
    private Sprite joystick;
    [SerializeField]
    private Sprite gamepad;

    // Start is called before the first frame update
    void Start()
    {


        changedImg = transform.GetChild(0).GetComponent<Image>();
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            changedImg.sprite = gamepad;
        }
        else
        {
            changedImg.sprite = joystick;

        }
    }

    public void UpdateChangedImg()
    {
        if (PlayerPrefs.GetInt("Joystick") == 0)
        {
            changedImg.sprite = gamepad;
        }
        else
        {
            changedImg.sprite = joystick;

        }
    }
}
