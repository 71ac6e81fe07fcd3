/*
 * Opens the collection log: it plays a sound, creates the log panel prefab under the current scene
 * and fades its CanvasGroup to full opacity over half a second.
 */
using UnityEngine;

public class CollectionLogButton : MonoBehaviour
{
    public void OpenCollectionLog() {
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("OpenCollectionLog").GetComponent<AudioSource>());
        var collectionLogPanel = Instantiate(GameManagerTB.Instance.collectionLogPrefabNew, GameManagerTB.Instance.currentScene.transform).GetComponent<CanvasGroup>();
        LeanTween.alphaCanvas(collectionLogPanel, 1f, 0.5f);
    }
}
