/*
 * Moves this locally owned object while the main camera's InputToEvent reports a drag: the first
 * dragging frame stores the start position, later frames ease toward it plus the scaled drag, and
 * release clears that state.
 */
using UnityEngine;

public class ClickAndDrag : Photon.MonoBehaviour
{
    private Vector3 camOnPress;
    private bool following;
    
    private float factor=-0.1f;

    void Update()
    {
        if (!photonView.isMine)
        {
            return;
        }
        

        InputToEvent itE = Camera.main.GetComponent<InputToEvent>();
        if (itE == null)
        {
            return;
        }

        if (!following)
        {
            if (itE.Dragging)
            {
                camOnPress = transform.position;
                following = true;
            }
            else
            {
                return;
            }
        }
        else if (itE.Dragging)
        {
            // A drag of (100, 50) gives an offset of (10, 0, 5), because factor is negative.
            Vector3 pos = camOnPress - new Vector3(itE.DragVector.x, 0, itE.DragVector.y) * factor;
            transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * 0.5f);
        }
        else
        {
            camOnPress = Vector3.zero;
            following = false;
        }
    }
}
