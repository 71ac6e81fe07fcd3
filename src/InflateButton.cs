/*
 * Forwards a button press to the UIInflateEffect on the first child of the minigame's inflatable
 * spawn point, the object InflationMinigameManager creates in Start.
 */
using UnityEngine;
using Michsky.MUIP;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Michsky.UI.Heat;
using AYellowpaper.SerializedCollections;

public class InflateButton : MonoBehaviour
{
    public void Inflate()
    {
        InflationMinigameManager.Instance.inflatableObjectSpawnPoint.GetChild(0).GetComponent<UIInflateEffect>().Inflate();
    }
}
