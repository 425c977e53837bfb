/*
 * Dresses a character's ten body parts from a sprite array in which each skin owns six consecutive
 * sprites: head, spine, lower arm, upper arm, lower leg, upper leg. Left and right limbs share one
 * sprite. Offline, the player uses the saved CurrentSkin and a bot picks a random skin from 0 to
 * 4. Online, only the owner applies its saved skin in Start. Photon serialization then sends
 * currentSkin, and remote copies redress all parts on every received packet.
 */
using UnityEngine;

	public class ChartParts : Photon.MonoBehaviour
	{
    public GameObject head;
    public GameObject spine;
    public GameObject lefthandupper;
    public GameObject lefthandlower;
    public GameObject righthandupper;
    public GameObject righthandlower;
    public GameObject leftlegupper;
    public GameObject leftleglower;
    public GameObject rightlegupper;
    public GameObject rightleglower;

    public Sprite[] sprites;

    public bool offline;
    /// <summary>
    /// Skin index; skin n needs sprites up to index 6n + 5.
    /// </summary>
    int currentSkin;

    void Start()
    {
        // Defaults to skin 0 when nothing is saved.
        currentSkin = PlayerPrefs.GetInt("CurrentSkin", 0);

        if (offline)
        {
            if (gameObject.tag != "Bot")
            {
                // Stride of six sprites per skin: skin 2 uses sprites 12 (head) to 17 (upper
                // legs).
                int i = 6;
                head.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i];
                spine.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 1];

                lefthandlower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 2];
                righthandlower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 2];

                lefthandupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 3];
                righthandupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 3];

                leftleglower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 4];
                rightleglower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 4];

                leftlegupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 5];
                rightlegupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 5];
            }

            if (gameObject.tag == "Bot")
            {
                int i = 6;
                // Truncating a value from 0 to 4.99 gives skins 0 to 4, so bots need at least 30
                // sprites.
                currentSkin = (int)Random.RandomRange(0f, 4.99f);
                head.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i];
                spine.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 1];

                lefthandlower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 2];
                righthandlower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 2];

                lefthandupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 3];
                righthandupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 3];

                leftleglower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 4];
                rightleglower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 4];

                leftlegupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 5];
                rightlegupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 5];
            }
        }
        else
        {
            if (gameObject.tag != "Bot")
            {
                // Online, remote copies keep their current sprites until serialization delivers
                // the owner's skin; online bots are not dressed here.
                if (photonView.isMine)
                {
                    int i = 6;
                    head.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i];
                    spine.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 1];

                    lefthandlower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 2];
                    righthandlower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 2];

                    lefthandupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 3];
                    righthandupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 3];

                    leftleglower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 4];
                    rightleglower.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 4];

                    leftlegupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 5];
                    rightlegupper.GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * i + 5];
                }
            }
        }
    }

    private void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info)
    {
        // The owner writes currentSkin and every other client reads it.
        stream.Serialize(ref currentSkin);
        if (stream.isReading)
        {
            // Dresses a remote copy in the owner's skin: head, spine, then each pair of limbs shares
            // a sprite (lower arms, upper arms, lower legs, upper legs).
            GameObject[] parts = { head, spine, lefthandlower, righthandlower, lefthandupper, righthandupper, leftleglower, rightleglower, leftlegupper, rightlegupper };
            for (int part = 0; part < parts.Length; part++)
            {
                // Part 7, the right lower leg, maps to 7 / 2 + 1 = 4, the lower-leg slot; parts 0
                // and 1 map to themselves.
                parts[part].GetComponent<SpriteRenderer>().sprite = sprites[currentSkin * 6 + (part < 2 ? part : part / 2 + 1)];
            }
        }
    }
}
