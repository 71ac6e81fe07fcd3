/*
 * Holds saved counts of boxes, stickers and usables, plus unlock and upgrade levels, for the
 * packing area through one static instance. Start raises every capacity cap by upgrade level, then
 * pushes the counts and unlocks into the scene objects; updateItemsRemaining copies the scene
 * counts back. Purchases are routed by shop id into unlocks, upgrades or consumables. Consumables
 * are clamped to their caps, and each gain checks whether all fourteen counts have reached 35.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackingAreaController : MonoBehaviour
{
    private static PackingAreaController _instance;

    [Header("SaveControls")]
    public int[] boxAmounts;
    public int[] stickersAmount;
    /// <summary>
    /// Slot 0 is tape (id 114), 1 is bubble wrap (112) and 2 is foam (113).
    /// </summary>
    public int[] usableAmounts;
    public List<int> Unlocks = new List<int>();
    public int[] upgradeControls;

    [Header("ConsumableCapacityControls")]
    public int[] consumableMaxCapacityControls;

    [Header("PackingAreaItems")]
    public GeneralBoxGiverController boxGiver;
    public StickersAndFillings[] stickers;
    public StickersAndFillings Foam;
    public CuttingMatController CuttingMat;
    public DuctTapeMachine ductTapeMachine;
    public BubbleWrapRoll bubbleWrap;
    public DuctTapeMachine duckTape;
    public BarcodeReaderController barcodeReaderController;
    public GameObject Radio;
    public GameObject CatPillow;


    public int matColorId;
    public int tapeColorId;
    public int fillingColorId;



    public static PackingAreaController instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        // The first instance to wake is kept; any later one destroys its whole GameObject.
        if (_instance == null)
        {
            _instance = this;
        }else if(instance != this)
        {
            Destroy(this.gameObject);
        }
       
    }

    void Start()
    {
        controlMaxCapacity();
        updateItemsInPackingArea();
    }


    public void itemBought(int ShopId,int amount)
    {
        // Ids below 100 count up an unlock, ids of 1000 and above are upgrades at index id − 1000,
        // and everything in between is a consumable. For example, 1003 increments
        // upgradeControls[3] and adds amount to cap 3.
        if(ShopId < 100)//unlocks
        {
            Unlocks[ShopId]++;
        }
        else if(ShopId>=1000)//upgrades
        {
            upgradeControls[(ShopId - 1000)]++;

            ChallengeManager.instance.singleAchievementControl(10);

            consumableMaxCapacityControls[(ShopId - 1000)] += amount;
        }
        else//consumables
        {
            getConsumable(ShopId, amount);
        }
        
    }
    public void getConsumable(int Id, int amount)//get from truck
    {
        if (Id == 111)
        {
            // Example: with a cap of 20, a count of 18 plus 5 reaches 23 and is clamped to 20.
            boxAmounts[0] += amount;
            if (boxAmounts[0] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[0] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 110)
        {
            boxAmounts[1] += amount;
            if (boxAmounts[1] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[1] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 109)
        {
            boxAmounts[2] += amount;
            if (boxAmounts[2] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[2] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 100)
        {
            boxAmounts[3] += amount;
            if (boxAmounts[3] >= consumableMaxCapacityControls[0])
            {
                boxAmounts[3] = consumableMaxCapacityControls[0];
            }
        }
        else if (Id == 101
            || Id == 102
            || Id == 103
            || Id == 104
            || Id == 105
            || Id == 106
            || Id == 107)
        {
            // Sticker id 103 fills stickersAmount[2] and is checked against cap index 3.
            stickersAmount[Id - 101] += amount;
            if (stickersAmount[Id - 101] >= consumableMaxCapacityControls[Id - 100])
            {
                stickersAmount[Id - 101] = consumableMaxCapacityControls[Id - 100];
            }
        }
        else if (Id == 114)
        {
            usableAmounts[0] += amount;
            // Id 114 maps to cap index 10, 112 to 8 and 113 to 9.
            if (usableAmounts[0] >= consumableMaxCapacityControls[Id - 104])
            {
                usableAmounts[0] = consumableMaxCapacityControls[Id - 104];
            }
        }
        else if (Id == 112)
        {
            usableAmounts[1] += amount;
            if (usableAmounts[1] >= consumableMaxCapacityControls[Id - 104])
            {
                usableAmounts[1] = consumableMaxCapacityControls[Id - 104];
            }
        }
        else if (Id == 113)
        {
            usableAmounts[2] += amount;
            if (usableAmounts[2] >= consumableMaxCapacityControls[Id - 104])
            {
                usableAmounts[2] = consumableMaxCapacityControls[Id - 104];
            }
        }

        // Runs for every id, including ids that matched no branch above.
        controlMaxAchievement();
    }
    public void controlMaxCapacity()
    {
        for (int i = 0; i < consumableMaxCapacityControls.Length; i++)
        {
            // Adds 5 per upgrade level to each cap, so a cap of 30 with 2 upgrades becomes 40;
            // each call adds this again, and Start calls it once.
            consumableMaxCapacityControls[i] += upgradeControls[i] * 5;
        }
    }

    public void updateItemsInPackingArea()
    {
        boxGiver.updateBoxes();

        for (int i = 0; i < stickers.Length; i++)
        {
            // Stickers 0 and 1 are never toggled here. Sticker i from 2 up is shown only when
            // Unlocks[i + 2] is exactly 1, so sticker 2 reads Unlocks[4].
            if (i >= 2)//control unlocks
            {
                if (Unlocks[i + 2] == 1)
                {
                    stickers[i].gameObject.SetActive(true);
                }
            }

            stickers[i].remainingAmount = stickersAmount[i];
            stickers[i].updateUI();
        }

        // Foam reads usable slot 2, bubble wrap slot 1 and tape slot 0, matching
        // updateItemsRemaining.
        Foam.remainingAmount = usableAmounts[2];
        Foam.updateUI();
        Foam.controlPallette();
        bubbleWrap.remainingAmount = usableAmounts[1];
        bubbleWrap.updateUI();
        duckTape.remainingAmount = usableAmounts[0];
        duckTape.updateUI();

        CuttingMat.controlPallette();
        ductTapeMachine.controlPallette();
        
        // Unlock 12 shows the radio, 13 the barcode reader's parent, and 26 the cat pillow, which
        // also sends the cat to it. This method only activates these objects and never hides them.
        if(Unlocks[12]>0)
        {
            Radio.SetActive(true);
        }

        if (Unlocks[13] > 0)
        {
            barcodeReaderController.transform.parent.gameObject.SetActive(true);
        }

        if (Unlocks[26]> 0)
        {
            CatPillow.SetActive(true);
            RunManager.instance.cat.goPillow();
        }
    }

    public void updateItemsRemaining()
    {
        // Copies the live counts from the scene back into the saved arrays, in the same slot order
        // used above.
        for (int i = 0; i < boxGiver.allBoxes.Length; i++)
        {
            boxAmounts[i] = boxGiver.allBoxes[i].remainingAmount;
        }
        for (int i = 0; i < stickers.Length; i++)
        {
            stickersAmount[i] = stickers[i].remainingAmount;
        }
        usableAmounts[0] = duckTape.remainingAmount;
        usableAmounts[1] = bubbleWrap.remainingAmount;
        usableAmounts[2] = Foam.remainingAmount;
    }

    public void controlMaxAchievement()
    {
        // All fourteen counts must be at least 35; any single count below that keeps achievement
        // 32 from firing.
        bool allMaxed = true;
        if(boxAmounts[0]<35)
        {
            allMaxed = false;
        }
        if (boxAmounts[1] < 35)
        {
            allMaxed = false;
        }
        if (boxAmounts[2] < 35)
        {
            allMaxed = false;
        }
        if (boxAmounts[3] < 35)
        {
            allMaxed = false;
        }
        if (stickersAmount[0] < 35)
        {
            allMaxed = false;
        }
        if (stickersAmount[1] < 35)
        {
            allMaxed = false;
        }
        if (stickersAmount[2] < 35)
        {
            allMaxed = false;
        }
        if (stickersAmount[3] < 35)
        {
            allMaxed = false;
        }
        if (stickersAmount[4] < 35)
        {
            allMaxed = false;
        }
        if (stickersAmount[5] < 35)
        {
            allMaxed = false;
        }
        if (stickersAmount[6] < 35)
        {
            allMaxed = false;
        }
        if (usableAmounts[1] < 35)
        {
            allMaxed = false;
        }
        if (usableAmounts[2] < 35)
        {
            allMaxed = false;
        }
        if (usableAmounts[0] < 35)
        {
            allMaxed = false;
        }

        if(allMaxed)
        {
            ChallengeManager.instance.singleAchievementControl(32);
        }
    }
}
