/*
 * Owns the seashell merge board and exposes itself as a static instance for tiles. The board is
 * saved in GameManagerTB.seaShellsOnBoard as one string per tile, in tile child order: the shell's
 * 1-based prefab number, or empty. OnEnable rebuilds the board from that list and OnDisable writes
 * it back. Moves reset to the day's full count on the first visit of a day and otherwise resume
 * from the saved value.
 */
using System.Collections.Generic;
using Coffee.UIEffects;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MergeMinigameManager : MonoBehaviour
{

    public static MergeMinigameManager instance;

    public List<GameObject> seaShells = new List<GameObject>();
    public MergeMinigameTile currentTile;
    public int movesLeft;
    public TMP_Text movesLeftText;
    public Transform tilesParent;

    public GameObject mergeParticlePrefab;

    // The day's full count, with the upgrades and bonuses; ResetBoard refills to it.
    private int totalMoves;

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        if (!GameManagerTB.Instance.didVisitSeaShellMinigame)
        {
            TutorialManagerTB.Instance.ShowTutorial(4023);
        }

        GameManagerTB.Instance.didVisitSeaShellMinigame = true;

        // Visiting the minigame turns off the highlight that Map.OnEnable switched on for this
        // location.
        GameObject.Find("Map(Clone)").transform.Find("ScrollableParent").Find("SeaShellMinigame").GetComponent<UIEffect>().enabled = false;
        GameObject.Find("Map(Clone)").transform.Find("ScrollableParent").Find("SeaShellMinigame").GetComponent<UIEffectTweener>().enabled = false;

        Draggable.ResetMergeMinigameDragState();

        // Destroy is deferred and isOccupied is refreshed only in the tile's Update, so old shells
        // are still present for the rest of this frame.
        foreach (Transform child in tilesParent)
        {
            if (child.GetComponent<MergeMinigameTile>().isOccupied)
            {
                Destroy(child.GetComponent<MergeMinigameTile>().transform.GetChild(0).gameObject);
            }
        }
        
        for (var i = 0; i < GameManagerTB.Instance.seaShellsOnBoard.Count; i++)
        {
            if (GameManagerTB.Instance.seaShellsOnBoard[i] != string.Empty)
            {
                // The saved string is parsed as a 1-based index, so a shell saved as "3" respawns
                // from seaShells[2].
                var currentSeaShell = Instantiate(seaShells[int.Parse(GameManagerTB.Instance.seaShellsOnBoard[i])-1], tilesParent.GetChild(i));
                currentSeaShell.transform.localScale = Vector3.zero;
                LeanTween.scale(currentSeaShell, Vector3.one, 0.5f).setEaseOutBack();
                // Makes the shell child 0, which UpdateSeaShellsOnBoard and ResetBoard read
                // through GetChild(0).
                currentSeaShell.transform.SetAsFirstSibling();
            }
        }
        
        // The upgrades replace the base count rather than add to it, and a later check overwrites
        // an earlier one. Owning 1119 and 1121 gives 28.
        totalMoves = 16;
        
        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1119))
        {
            totalMoves = 20;
        }
        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1120))
        {
            totalMoves = 24;
        }
        if (GameManagerTB.Instance.ownedDIYUpgrades.Contains(1121))
        {
            totalMoves = 28;
        }

        // Bonuses add on top. Example: 1120 owned, heart level 7 and a fruit bonus of 2 gives 24 +
        // 10 + 2 = 36.
        if (GameManagerTB.Instance.npcHeartLevels[9003] >= 7)
        {
            totalMoves += 10;
        }

        if (GameManagerTB.Instance.extraMoveInSeashellMergeByFruit > 0)
        {
            totalMoves += GameManagerTB.Instance.extraMoveInSeashellMergeByFruit;
        }

        // The first visit of a day gets the full total. A return on the same day resumes the
        // movesLeft saved by UpdateSeaShellsOnBoard.
        movesLeft = GameManagerTB.Instance.lastInteractedDayMergeMinigame != GameManagerTB.Instance.day ? totalMoves : GameManagerTB.Instance.movesLeft;
        movesLeftText.text = movesLeft.ToString();
        
        // The day is stamped after the comparison above, otherwise every visit would look like a
        // same-day return.
        GameManagerTB.Instance.lastInteractedDayMergeMinigame = GameManagerTB.Instance.day;
    }

    public void PlayMergeParticle(Transform target)
    {
        if (mergeParticlePrefab == null || target == null)
        {
            return;
        }

        // Spawns the effect centred on the target and plays every particle system in it, inactive
        // ones included. It is destroyed after 3 s.
        var particleInstance = Instantiate(mergeParticlePrefab, target);
        particleInstance.transform.localPosition = Vector3.zero;

        var particles = particleInstance.GetComponentsInChildren<ParticleSystem>(true);
        foreach (var particle in particles)
        {
            particle.Play(true);
        }

        Destroy(particleInstance, 3.0f);
    }

    public void UpdateSeaShellsOnBoard()
    {
        // Rebuilds the list from scratch with one entry per tile, so indices match tilesParent
        // child order.
        GameManagerTB.Instance.seaShellsOnBoard.Clear();
        foreach (Transform child in tilesParent)
        {
            if (child.GetComponent<MergeMinigameTile>().isOccupied)
            {
                // Stripping "(Clone)" leaves the prefab name that OnEnable parses back to an
                // index.
                GameManagerTB.Instance.seaShellsOnBoard.Add(child.GetComponent<MergeMinigameTile>().transform.GetChild(0).name.Replace("(Clone)", ""));
            }
            else
            {
                GameManagerTB.Instance.seaShellsOnBoard.Add(string.Empty);
            }
        }
        // Moves are saved together with the board so a same-day return resumes both.
        GameManagerTB.Instance.movesLeft = movesLeft;
    }

    public void OnDisable()
    {
        UpdateSeaShellsOnBoard();
    }

    public void ClosePanel()
    {
        // Clears the transition flag and destroys the panel only after the 0.25 s fade. Destroying
        // the panel triggers OnDisable, which saves the board.
        LeanTween.alphaCanvas(GetComponent<CanvasGroup>(), 0, 0.25f).setOnComplete(() =>
        {
            GameManagerTB.Instance.isSceneTransitionInProgress = false;
            Destroy(gameObject);
        });
    }

    /// <summary>
    /// Shells shrink over 0.5 s before they are destroyed. Moves refill to totalMoves immediately
    /// without waiting for the animations. The saved list is updated only later, by OnDisable.
    /// </summary>
    public void ResetBoard()
    {
        foreach (Transform child in tilesParent)
        {
            if (child.GetComponent<MergeMinigameTile>().isOccupied)
            {
                LeanTween.scale(child.GetComponent<MergeMinigameTile>().transform.GetChild(0).gameObject, Vector3.zero, 0.5f).setEaseInBack().setOnComplete(() =>
                {
                    Destroy(child.GetComponent<MergeMinigameTile>().transform.GetChild(0).gameObject);
                    // The tile's Update also recomputes this from its children every frame.
                    child.GetComponent<MergeMinigameTile>().isOccupied = false;
                });
            }
        }
        
        movesLeft = totalMoves;
        movesLeftText.text = movesLeft.ToString();
    }

    public void InfoButtonOnClick()
    {
        TutorialManagerTB.Instance.ShowTutorial(4023);
    }
}
