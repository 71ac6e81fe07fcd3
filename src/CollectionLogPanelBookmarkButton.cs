/*
 * Exposes one GameObject field and a click handler whose body is empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class CollectionLogPanelBookmarkButton : MonoBehaviour
{  
    public GameObject grimoirePanelRecipeLister;

    public void GrimoirePanelBookmarkButtonOnClick()
    {
        
    }
}
