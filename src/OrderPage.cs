using UnityEngine;

/// <summary>
/// An order page: the address (order) id its barcode scans to, and the pin shown once it is pinned
/// to the cork board.
/// </summary>
public class OrderPage : MonoBehaviour
{
    public int adressId;
    public GameObject PaperPin;
    public bool needToOpenPin;
}
