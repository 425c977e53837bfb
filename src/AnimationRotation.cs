/*
 * Loops a SpriteRenderer through frames every 0.03 s, showing indices 1 to 27 and then 0, so
 * frames needs at least 28 sprites and one cycle lasts about 0.84 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationRotation : MonoBehaviour
{
    [SerializeField] private Sprite[] frames;
    int i = 0;
    private SpriteRenderer sr;
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        StartCoroutine(IAnRotation());
    }

    IEnumerator IAnRotation()
    {
        while (true)
        {
            i++;
            if (i >= 28)
            {
                i = 0;
            }

            if (i <= 28)
            {
                sr.sprite = frames[i];
            }

            yield return new WaitForSeconds(0.03f);
        }
    }
}
