/*
 * Runs a visitor that waits StandbyTime seconds while a fill bar drains, then leaves. Arrived
 * resets its state and schedules Leave. GetItem and PepperSpray cancel that schedule and leave at
 * once. Unless a liked item was handed over or pepper spray was used, Leave knocks table items,
 * animals and tools in random directions before the leaving animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Trouble : ItemCollecter
{
    /// <summary>
    /// ItemId handed over this visit, or -1 for none. Leave spares every table item sharing that
    /// ItemId, not just the one that was given.
    /// </summary>
    int takenItemId = -1;

    public float StandbyTime;
    public float MaxItemForce;
    public Image Slider;
    public GameObject MessageBox;
    public Item[] LikedItems;
    private float sliderValue = 1f;
    /// <summary>
    /// Empty means no reaction yet, "t" a liked item and "p" pepper spray; Leave only checks
    /// whether it is empty.
    /// </summary>
    private string think;

    private Animator animator;

    void Start()
    {
        animator = GetComponent<Animator>();
    }

    // leave beach when appear
    public void Arrived() 
    { 
        // Reset so each visit starts displeased and with nothing taken.
        think = "";
        takenItemId = -1;
        MessageBox.SetActive(true);
        StartCoroutine(SetSlider());
        // Scheduling by name lets GetItem and PepperSpray cancel this call with CancelInvoke.
        Invoke(nameof(Leave), StandbyTime);
    }

    public override void GetItem(Item item)
    {
        takenItemId = item.ItemId;

        foreach (var likedItem in LikedItems)
        {
            if (item.ItemId == likedItem.ItemId)
            {
                think = "t";
                break;
            }
        }

        // Get taken item
        Vector3 targetPos = new Vector3(transform.position.x, transform.position.y, 0);
        StartCoroutine(item.Delete(targetPos));

        // Cancelling first stops the timed Leave from firing again after this immediate one.
        CancelInvoke(nameof(Leave));
        Leave();
    }

    public void Leave()
    {
        // Add force to every items on the beach
        if (think == "") // didn't like the item or didn't take
        { 
            GeneralMovement[] generalMovements = FindObjectsByType<GeneralMovement>(FindObjectsSortMode.None);
            Tool[] tools = FindObjectsByType<Tool>(FindObjectsSortMode.None);

            // Items
            foreach (var item in GameManager.Instance.ItemsOnTable)
            {
                if (item.ItemId != takenItemId)
                {
                    // Each force component is drawn on its own from -MaxItemForce to MaxItemForce;
                    // with MaxItemForce 50, one push might be (-12.3, 47.9).
                    item.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(MaxItemForce * -1f, MaxItemForce), Random.Range(MaxItemForce * -1f, MaxItemForce)));
                    StartCoroutine(item.StopRigidbody());
                }
            }

            // Animals
            foreach (GeneralMovement generalMovement in generalMovements)
            {
                generalMovement.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(MaxItemForce * -1f, MaxItemForce), Random.Range(MaxItemForce * -1f, MaxItemForce)));
                StartCoroutine(generalMovement.StopRigidbody());
            }

            // MapTools
            foreach (var tool in tools)
            {
                tool.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(MaxItemForce * -1f, MaxItemForce), Random.Range(MaxItemForce * -1f, MaxItemForce)));
                StartCoroutine(tool.StopRigidbody());
            }
        }

        MessageBox.SetActive(false);
        animator.Play("Leaving");
    }

    public void Leaved()
    {
        // Deactivating the object also stops every coroutine this component started, including
        // SetSlider and the StopRigidbody runs.
        this.gameObject.SetActive(false);
    }

    public void PepperSpray()
    {
        think = "p";
        CancelInvoke(nameof(Leave));
        Leave();
    }


    public IEnumerator SetSlider()
    {
        float totalWaitTime = StandbyTime;
        float elapsedTime = 0f;

        while (elapsedTime < totalWaitTime)
        {
            elapsedTime += Time.deltaTime;
            // elapsedTime / StandbyTime rises from 0 to 1, so with StandbyTime 10 the bar shows
            // 0.75 after 2.5 seconds; with StandbyTime 0 the loop never runs and nothing divides
            // by zero.
            sliderValue = Mathf.Lerp(1f, 0f, elapsedTime / totalWaitTime);
            Slider.fillAmount = sliderValue;
            yield return null; // Wait for one frame
        }

        // Ensure the slider reaches zero after the wait completes
        Slider.fillAmount = 0f;
    }
}
