/*
 * Routes clicks on office objects by id: id 0 moves the camera to 0 only on a new day, id 3 always
 * moves it to 3, and other ids do nothing.
 */
using UnityEngine;

public class OfficeAreaController : MonoBehaviour
{
    public void interactableObjClicked(int objId)
    {
        if(objId==0)
        {
            if(RunManager.instance.NewDay)
            {
                StartCoroutine(RunManager.instance.moveCamera(0));
            }
        }
        else if(objId==3)
        {
            StartCoroutine(RunManager.instance.moveCamera(3));
        }
    }
}
