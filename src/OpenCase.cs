/*
 * Opens a reward case. StartOpening draws a random position, maps it to a reward number from 1 to
 * 20, and applies the reward at once through PlayerPrefs. Meanwhile a coroutine scrolls the strip
 * leftward and then swaps the case view for the win canvas. checkReward picks the sprite and the
 * stored counter or unlocked skin for that number.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class OpenCase : MonoBehaviour
{
    [SerializeField] private Image winItem;
    [SerializeField] private Sprite[] winItems;
    [SerializeField] private GameObject winCanvas;
    private float currentItem = 1;

    public void StartOpening()
    {
        currentItem = Random.Range(18f, 54.99f);
        StartCoroutine(IStartOpening());
        // Adding 4.5 and folding by 40 or 20 maps 22 to 59 into 1 to 20; for example 30.2 gives
        // 34, then 14.
        int number=(int)(currentItem+4.5f);
        if(number>40)
        {
            number-=40;
        }
        else if(number>20)
        {
            number-=20;
        }
        checkReward(number);
        Debug.Log("1WIN!:"+number);
    }
    IEnumerator IStartOpening()
    {
        // Steps 14 units per frame until past -204.8 times currentItem; for 30.2 that is about
        // 6185 units, roughly 442 frames.
        for (int i = 0; i > -204.8*(currentItem); i-=14)
        {
            transform.localPosition=new Vector3(i,0,0);
            yield return null;
        }
        yield return new WaitForSeconds(2f);
        transform.parent.gameObject.SetActive(false);
        winCanvas.SetActive(true);
    }

    void checkReward(int number)
    {
        // Reward lookups index winItems up to 10, so the array needs at least 11 sprites.
        switch (number)
        {
            case 1: case 4: case 7: case 9: case 13: case 16: case 20:
                winItem.sprite = winItems[0];
                PlayerPrefs.SetInt("Money", PlayerPrefs.GetInt("Money") + 500);
                break;
        }
        switch (number)
        {
            case 2: case 5: case 8: case 10: case 12: case 15: case 18:
                winItem.sprite = winItems[1];
                PlayerPrefs.SetInt("BackpackCell", PlayerPrefs.GetInt("BackpackCell") + 1);
                break;
        }

        if (number == 3)
        {
            winItem.sprite = winItems[2];
            PlayerPrefs.SetInt("OpenSkin"+8, 1);
        }
        if (number == 17)
        {
            winItem.sprite = winItems[3];
            PlayerPrefs.SetInt("OpenSkin"+2, 1);
        }
        if (number == 14)
        {
            winItem.sprite = winItems[6];
            PlayerPrefs.SetInt("OpenSkin"+5, 1);
        }
        if (number == 11)
        {
            winItem.sprite = winItems[7];
            PlayerPrefs.SetInt("OpenSkin"+3, 1);
        }
        if (number == 19)
        {
            winItem.sprite = winItems[8];
            PlayerPrefs.SetInt("OpenSkin"+9, 1);
        }
        if (number == 6)
        {
            winItem.sprite = winItems[10];
            PlayerPrefs.SetInt("OpenSkin"+1, 1);
        }
    }
}
