/*
 * On start, picks one of seven bow sprites at random, then sets the object's scale and the pref
 * string on its Automatic component to match that pick.
 */
using UnityEngine;

public class BowChanger : MonoBehaviour
{
    [SerializeField] Sprite[] SpriteBow;
    // Start is called before the first frame update
    void Start()
    {
        // Truncating the float gives an index from 0 to 6, so SpriteBow needs at least seven
        // entries.
        int random = (int)Random.Range(0.00f, 6.99f);
        GetComponent<SpriteRenderer>().sprite = SpriteBow[random];
        // Indices 4 to 6 get the smaller scale, still negative on every axis.
        if(random > 3)
        {
            transform.localScale = new Vector3(-0.75f, -0.75f, -0.75f);
        }
        else
        {
            transform.localScale = new Vector3(-1f, -1f, -1f);
        }
        if (random == 0)
        {
            GetComponent<Automatic>().pref = "PI";
        }
        // Indices 0 and 1 get the same pref.
        if (random == 1)
        {
            GetComponent<Automatic>().pref = "PI";
        }
        if (random == 2)
        {
            GetComponent<Automatic>().pref = "A";
        }
        if (random == 3)
        {
            GetComponent<Automatic>().pref = "S";
        }
        if (random == 4)
        {
            GetComponent<Automatic>().pref = "R";
        }
        if (random == 5)
        {
            GetComponent<Automatic>().pref = "G";
        }
        if (random == 6)
        {
            GetComponent<Automatic>().pref = "P";
        }
    }
}
