/*
 * Cycles the SpriteRenderer through the first three sprites, one per frame, so the switching speed
 * follows the frame rate.
 */
using UnityEngine;

public class Lightining : MonoBehaviour
{

    [SerializeField]
    private Sprite[] sprites;

    /// <summary>
    /// Ana sprite renderer
    /// </summary>
    private SpriteRenderer sr;

    /// <summary>
    /// Geçici kaydedici
    /// </summary>
    private int i;

    private void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    private void Update()
    {
        // Only indices 0 to 2 are ever shown, so sprites needs at least three entries.
        if (i >= 3)
        {
            i = 0;
        }

        sr.sprite = sprites[i];
        i++;
    }
}
