/*
 * Clicking the store keeper plays a random voice clip, unless one of four "DIYTeyze" clone objects
 * exists. It also opens a random speech bubble when none is showing.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;

public class DIYStoreGrandma : MonoBehaviour, IPointerClickHandler
{
    public AudioSource[] sources;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Random.Range with ints excludes the maximum, so i runs from 0 to sources.Length - 1.
        int i = Random.Range(0, sources.Length);
        if (GameObject.Find("DIYTeyze1(Clone)") == null 
            && GameObject.Find("DIYTeyze2(Clone)") == null 
            && GameObject.Find("DIYTeyze3(Clone)") == null 
            && GameObject.Find("DIYTeyze4(Clone)") == null)
        {
            GameAudioManager.instance.Play(sources[i]);
        }

        if (GameObject.Find("StoreLadyMessagePrefab(Clone)") == null)
        {
            GameObject storeLadyMessageInfo = Instantiate(DIYStoreManager.Instance.storeLadyMessageInfoPrefab, DIYStoreManager.Instance.transform);
            // Only lines that are not item-purchase lines are eligible, and that filtered list
            // must not be empty.
            storeLadyMessageInfo.GetComponent<StoreLadyMessageInfo>().storeLadyLine = GameManagerTB.Instance.storeLadyLines.storeLadyLines.Where(line => line.IsItemPurchaseLine == false).ToList()[Random.Range(0, GameManagerTB.Instance.storeLadyLines.storeLadyLines.Where(line => line.IsItemPurchaseLine == false).ToList().Count)];
            storeLadyMessageInfo.transform.SetSiblingIndex(GameObject.Find("Grandma").transform.GetSiblingIndex());
        }
    }
}
