/*
 * On the master client only, spawns a random pickup every ten seconds at one of five spawn points,
 * shifted sideways within a quarter of the point's rect width. The coroutine sets the spawn flag
 * before its first wait, so Update starts just one cycle at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpawnerItem : Photon.MonoBehaviour
{
    [SerializeField] private Transform[] pointToSpawn;
    private bool spawn;

    void Update()
    {
        if(PhotonNetwork.isMasterClient && !spawn) {
            StartCoroutine("SpawnAndCooldown");
        }
    }

    private IEnumerator SpawnAndCooldown() {

        spawn = true;
        
        // Integer Random.Range excludes the upper bound, giving 0 to 4, so pointToSpawn needs at
        // least five entries.
        int positionCell = Random.Range(0,5);
        Vector3 position = pointToSpawn[positionCell].position + new Vector3(Random.Range(-pointToSpawn[positionCell].GetComponent<RectTransform>().rect.width/4,                 
        pointToSpawn[positionCell].GetComponent<RectTransform>().rect.width/4) , 0 ,0);

    
        switch ((int)Random.Range(0, 2.99f))
        {
            case 0:
                PhotonNetwork.Instantiate("SpriteWeapon/" + (int)Random.Range(1, 10.99f), position, Quaternion.identity, 0);
                break;
            case 1:
                PhotonNetwork.Instantiate("BackpackHealth/2", position, Quaternion.identity, 0);
                break;
            case 2:
                PhotonNetwork.Instantiate("BackpackHealth/1", position, Quaternion.identity, 0);
                break;
        }


        yield return new WaitForSecondsRealtime(10);
        spawn = false;
    }
}
