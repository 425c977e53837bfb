/*
 * Pairs two teleport points: an object touching either point is moved to the other, then a shared
 * four-second cooldown blocks further teleports through the pair.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TeleportController : MonoBehaviour
{

    [SerializeField]private Transform[] pointT;

    public bool cooldown = false;

    public void Teleport(GameObject collision, Transform point)
    {

        // Any point other than pointT[0] counts as the second point, so entering it sends the
        // object to pointT[0].
        if (pointT[0] == point)
        {

            if (!cooldown)
            {

                cooldown = true;

                collision.transform.position = pointT[1].position;

                StartCoroutine("ICooldown");

            }

        }
        else
        {

            if (!cooldown)
            {

                cooldown = true;

                collision.transform.position = pointT[0].position;

                StartCoroutine("ICooldown");

            }

        }

    }

    private IEnumerator ICooldown()
    {

        yield return new WaitForSeconds(4f);


        cooldown = false;
    }
}
