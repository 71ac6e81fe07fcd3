/*
 * Spawns a stamp when the reader touches an order barcode while the reader's parent object is
 * held. Each order id read from the touched object's parent page produces only one stamp, and that
 * stamp is set up with the address box and that id.
 */
using System.Collections.Generic;
using UnityEngine;

public class BarcodeReaderController : MonoBehaviour
{
    public GameObject stampObj;
    public Transform spawnPos;

    public List<int> orderIds = new List<int>();

    public int orderId;
    public StickersAndFillings addressBox;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        GameObject collisionObj = collision.gameObject;
        if (collisionObj.tag == "OrderBarcode" && transform.parent.gameObject.GetComponent<ObjectMovement>().inHand)
        {
            orderId = collisionObj.transform.parent.GetComponent<OrderPage>().adressId;
            // orderIds blocks a second stamp for the same page; ObjectMovement clears the list
            // when the reader is dropped, so each new pickup can stamp every order again.
            if (!orderIds.Contains(orderId))
            {
                orderIds.Add(orderId);
                GameObject newStamp = Instantiate(stampObj, spawnPos);

                SoundManager.instance.PlaySound(SoundManager.instance.toolOnlyOneSfxs[5]);

                newStamp.GetComponent<Stamp>().setFromBarcodeReader(addressBox, orderId);
            }
        }
    }
}
