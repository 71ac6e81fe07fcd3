using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

using Spine;
using Spine.Unity;
using AnimationState = Spine.AnimationState;

/// <summary>
/// One shell in the shuffle minigame. Clicks go to the manager, which decides when to call Open and
/// Close.
/// </summary>
public class Oyster : MonoBehaviour, IPointerClickHandler
{
    public bool HasPearl;                      // Does this oyster have the pearl?
    private OysterShuffleMinigameManager game; // Reference to the main game manager
    private Animator animator;

    // Initialize assigns this oyster to the minigame manager
    public void Initialize(OysterShuffleMinigameManager shuffleGame)
    {
        game = shuffleGame;
    }

    // Open this oyster by playing the open animation
    public void Open()
    {
        // Trigger the open animation sequence
        if(HasPearl)
        {
            // HasPearl picks the "full" or "empty" clip, so it must be set before opening. Setting
            // track 0 replaces whatever animation is playing.
            transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "close2open full", false);
        }
        else
        {
            transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "close2open empty", false);
        }
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClamOpen").GetComponent<AudioSource>());
    }

    // Close this oyster by playing the close animation
    public void Close()
    {
        // Trigger the close animation sequence
        if(HasPearl)
        {
            transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "open2close full", false);
        }
        else
        {
            transform.GetChild(0).GetComponent<SkeletonGraphic>().AnimationState.SetAnimation(0, "open2close empty", false);
        }
        GameAudioManager.instance.Play(GameObject.Find("Audio").transform.Find("ClamClose").GetComponent<AudioSource>());
    }

    // This is called when user clicks on this oyster
    public void OnPointerClick(PointerEventData eventData)
    {
        // game stays null until Initialize runs, so a click before that throws.
        game.OnOysterClicked(this);
    }
}
