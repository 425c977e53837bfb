using UnityEngine;
using UnityEngine.UI;
public class ItemShopBtn : MonoBehaviour
{
    [SerializeField]
    private ShopController shopC;
    // Start is called before the first frame update
    void Start()
    {
        gameObject.GetComponent<Button>().onClick.AddListener(delegate
        {
            // The button's GameObject name must be a skin index such as "3". Convert.ToInt32
            // throws on any other text.
            shopC.UpdateSkin(System.Convert.ToInt32(gameObject.name));
        });
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
