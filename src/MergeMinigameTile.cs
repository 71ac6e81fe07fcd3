/*
 * Handles one board tile. A left click on an empty tile while moves remain spawns a random shell
 * from the first four prefabs and costs one move. Hovering sets the manager's currentTile, which
 * is cleared on exit. isOccupied is recomputed every frame from whether a SeaShell-tagged child
 * exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MergeMinigameTile : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler
{
    public bool isOccupied;

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only left clicks can spawn.
        if (eventData == null || eventData.button != PointerEventData.InputButton.Left)
        {
            return;
        }

        // When Draggable reports a suppression for this tile, it is consumed and this click spawns
        // nothing.
        if (Draggable.TryConsumeSpawnSuppression(this))
        {
            return;
        }

        // A click that ends a drag of a SeaShell-tagged or Draggable object is not treated as a
        // spawn.
        if (eventData.pointerDrag != null && eventData.pointerPress != null)
        {
            if (eventData.pointerPress.CompareTag("SeaShell"))
            {
                return;
            }

            if (eventData.pointerPress.GetComponent<Draggable>() != null)
            {
                return;
            }
        }

        // isOccupied can lag by up to a frame, because it is refreshed only in Update.
        if (!isOccupied && MergeMinigameManager.instance.movesLeft > 0)
        {
            // Random.Range with ints excludes the upper bound, so only indices 0–3 are picked.
            var seaShellSpawned = Instantiate(MergeMinigameManager.instance.seaShells[Random.Range(0,4)], transform);
            seaShellSpawned.transform.localScale = Vector3.zero;
            LeanTween.scale(seaShellSpawned, Vector3.one, 0.5f).setEaseOutBack();
            // Keeps the shell as child 0, where the manager's GetChild(0) reads expect it.
            seaShellSpawned.transform.SetAsFirstSibling();
            MergeMinigameManager.instance.movesLeft -= 1;
            MergeMinigameManager.instance.movesLeftText.text = MergeMinigameManager.instance.movesLeft.ToString();
            GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("SeashellSpawn").GetComponent<AudioSource>());

        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        MergeMinigameManager.instance.currentTile = this;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        MergeMinigameManager.instance.currentTile = null;
    }

    private void Update()
    {
        isOccupied = HasSeaShellChild();
    }

    private bool HasSeaShellChild()
    {
        for (var i = 0; i < transform.childCount; i += 1)
        {
            if (transform.GetChild(i).CompareTag("SeaShell"))
            {
                return true;
            }
        }

        return false;
    }
}
