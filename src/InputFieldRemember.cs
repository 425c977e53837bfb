using UnityEngine;
using UnityEngine.UI;

public class InputFieldRemember : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Falls back to "nickname" when no nickname has been saved yet.
        gameObject.GetComponent<InputField>().text = PlayerPrefs.GetString("Nickname", "nickname");
    }
}
