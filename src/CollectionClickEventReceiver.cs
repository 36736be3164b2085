/*
 * Handles clicks on collection-screen buttons: after the click sound, targetName picks the action,
 * and the scene object named ShopCollection receives destroyRoot or ShowCollectionDetail by
 * SendMessage; if that object isn't found, nothing else happens.
 */
using UnityEngine;

public class CollectionClickEventReceiver : MonoBehaviour
{

    public string targetName;
    private static string COLLECTION_CLOSE_BTN = "COLLECTION_CLOSE_BTN";
    private static string COLLECTION_MY_BTN = "COLLECTION_MY_BTN"; 
    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);
        
        if (COLLECTION_CLOSE_BTN.Equals(targetName))
        {
            GameObject _shopCollectionObj = GameObject.Find("ShopCollection");
            if (_shopCollectionObj != null)
            {
                _shopCollectionObj.SendMessage("destroyRoot");
            }
        }
        else if (COLLECTION_MY_BTN.Equals(targetName))
        {
            GameObject _shopCollectionObj = GameObject.Find("ShopCollection");

            if (_shopCollectionObj != null)
            {
                // The button's own GameObject name must be an integer string such as "12", or
                // int.Parse throws.
                _shopCollectionObj.SendMessage("ShowCollectionDetail", int.Parse(gameObject.name));
            }
        }

    }
}
