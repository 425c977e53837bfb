/*
 * Spawns one random pickup roughly every 10 real seconds at one of the spawn points, offset
 * sideways by up to a quarter of that point's RectTransform width. Update starts the coroutine
 * whenever `spawn` is false, and the coroutine sets it at once, so only one spawn cycle runs at a
 * time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class SpawnerItemSolo : MonoBehaviour
{
    [SerializeField] Transform[] pointToSpawn;
    bool spawn;

    private void Update()
    {
        if (!spawn)
        {
            StartCoroutine(SpawnAndCooldown());
        }
    }

    IEnumerator SpawnAndCooldown()
    {
        spawn = true;
        // The integer overload excludes 5, so indices run 0–4 and `pointToSpawn` needs at least
        // five entries.
        int positionCell = Random.Range(0, 5);
        Vector3 position = pointToSpawn[positionCell].position + new Vector3(Random.Range(-(pointToSpawn[positionCell].GetComponent<RectTransform>().rect.width / 4), pointToSpawn[positionCell].GetComponent<RectTransform>().rect.width / 4), 0, 0);
        // Truncating a float in [0, 2.99] yields 0, 1 or 2, one pickup type each.
        switch ((int)Random.Range(0, 2.99f))
        {
            case 0:
                // Picks a prefab named 11 through 20 from this folder.
                Instantiate(Resources.Load("SpriteWeapon/S/" + (int)Random.Range(11, 20.99f)), position, Quaternion.identity);
                break;

            case 1:
                Instantiate(Resources.Load("BackpackHealth/2S"), position, Quaternion.identity);
                break;
            case 2:
                Instantiate(Resources.Load("BackpackHealth/1S"), position, Quaternion.identity);
                break;
        }
        yield return new WaitForSecondsRealtime(10);
        spawn = false;
    }
}
