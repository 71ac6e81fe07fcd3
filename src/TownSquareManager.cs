/*
 * Runs the town square scene. On enable it registers itself with GameManagerTB, keeps the town
 * square music playing and starts the ambience sources. Once per in-game day it also refills every
 * NPC spawn point with a random NPC and puts a drink beside each one. Slot 0 is filled first and
 * favours NPCs whose heart level is below 7. Drinks are placed a tenth of a second later because
 * they read the NPC now parented to each slot. Instance is the shared handle through which
 * TownSquareNPCInfo and TownSquareNPCChatMessageInfo read and write the current interaction and
 * the slot it came from.
 */
using System.Collections.Generic;
using System.Linq;
using Coffee.UIExtensions;
using DG.Tweening;
using NaughtyAttributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class TownSquareManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake; the NPC and chat message scripts reach selectedInteraction and
    /// interactedNPCSlot through it.
    /// </summary>
    public static TownSquareManager Instance;
    
    public GameObject displayLastTutorialButton;
    
    public AudioClip TownSquareMusic;

    /// <summary>
    /// When drinks are placed, each NPC Id looks up a sprite here by name prefix; the first sprite
    /// whose name starts with that prefix wins, and no match gives null.
    /// </summary>
    public List<Sprite> drinkSprites = new List<Sprite>();
        
    /// <summary>
    /// Drink positions for slot 0; only indices 0 and 1 are ever picked.
    /// </summary>
    public List<Transform> drinkSpawnPoints1 = new List<Transform>();
    /// <summary>
    /// Drink positions for every slot after the first; again only indices 0 and 1 are picked.
    /// </summary>
    public List<Transform> drinkSpawnPoints2 = new List<Transform>();

    public List<Transform> npcSpawnPoints;

    /// <summary>
    /// Holds "Chat" or "Heart" while a chat message is open. TownSquareNPCInfo.Interact sets it,
    /// and it is reset to empty when the message closes.
    /// </summary>
    public string selectedInteraction;
    /// <summary>
    /// Spawn point of the NPC last interacted with; heart, ticket and gold indicators are shown at
    /// this transform.
    /// </summary>
    public Transform interactedNPCSlot;

    public AudioSource townSquareAmb1;
    public AudioSource townSquareAmb2;
    public AudioSource townSquareAmb3;
    public AudioSource townSquareAmbFountain;
    
    void Awake()
    {
        Instance = this;
    }

    private void OnEnable()
    {
        GameManagerTB.Instance.currentScene = gameObject;
        GameManagerTB.Instance.displayLastTutorialButton = displayLastTutorialButton;

        // The track is swapped and restarted only when the playing clip isn't already the town
        // square one, so entering the square again doesn't restart the music.
        if (Music.Instance.source.clip.name != "town square")
        {
            Music.Instance.source.clip = TownSquareMusic;
            Music.Instance.source.Play();
        }
        
        townSquareAmb1.Play();
        townSquareAmb2.Play();
        townSquareAmb3.Play();
        townSquareAmbFountain.Play();
        
        // The day is recorded at the end of every enable, so this block runs once per day. A
        // second visit on the same day keeps the existing NPCs, their used buttons and their
        // drinks.
        if (GameManagerTB.Instance.lastInteractedDayTownSquare != GameManagerTB.Instance.day)
        {
            // The first visit is marked only while the tutorial manager on GameCanvas is enabled.
            if (GameObject.Find("GameCanvas").GetComponent<TutorialManagerTB>().enabled && GameManagerTB.Instance.didVisitTownSquare == false)
            {
                GameManagerTB.Instance.didVisitTownSquare = true;
            }
            
            // Old NPCs are destroyed here, but Unity removes them only at the end of the frame,
            // which is why the drink pass below is delayed.
            foreach (var spawnPoint in npcSpawnPoints)
            {
                if (spawnPoint.childCount > 0)
                {
                    Destroy(spawnPoint.GetChild(0).gameObject);
                }
            }
            
            // Picks are removed from this copy rather than from the shared list, so each NPC
            // appears at most once per day.
            var npcsLeft = new List<NPC>(GameManagerTB.Instance.npcList.npcs);

            for (var i = 0; i < npcSpawnPoints.Count; i++)
            {
                // With fewer NPCs than spawn points, the remaining points stay empty.
                if (npcsLeft.Count == 0)
                {
                    break;
                }
                
                var pool = npcsLeft;
                
                // Slot 0 prefers NPCs whose heart level is below 7, and falls back to the whole
                // remaining pool if all are at 7. Example: with levels 7, 3 and 7, only the
                // level-3 NPC can be picked.
                if (i == 0)
                {
                    List<NPC> notHighLevel = new List<NPC>();
                    
                    foreach (var n in npcsLeft)
                    {
                        if (GameManagerTB.Instance.npcHeartLevels[n.Id] < 7)
                        {
                            notHighLevel.Add(n);
                        }
                    }
                    
                    if (notHighLevel.Count > 0)
                    {
                        pool = notHighLevel;
                    }
                }
                
                // The int overload of Random.Range excludes its upper bound, so index runs from 0
                // to pool.Count - 1.
                int index = Random.Range(0, pool.Count);
                var npc = pool[index];
                
                npcsLeft.Remove(npc);
                var npcGameObject = Instantiate(GameManagerTB.Instance.townSquareNPCPrefab, npcSpawnPoints[i]);
                npcGameObject.GetComponent<TownSquareNPCInfo>().npc = npc;
            }

            // CLEAR ALL OLD DRINKS FIRST 
            foreach (var drinkSpawnPoint in drinkSpawnPoints1)
            {
                if (drinkSpawnPoint.childCount > 0)
                {
                    Destroy(drinkSpawnPoint.GetChild(0).gameObject);
                }
            }
            
            foreach (var drinkSpawnPoint in drinkSpawnPoints2)
            {
                if (drinkSpawnPoint.childCount > 0)
                {
                    Destroy(drinkSpawnPoint.GetChild(0).gameObject);
                }
            }

            // After 0.1 seconds the destroyed NPCs are gone, so GetChild(0) on each spawn point
            // returns the NPC just instantiated instead of the old one.
            LeanTween.delayedCall(0.1f, () =>
            {
                for (var i = 0; i < npcSpawnPoints.Count; i++)
                {
                    Sprite drinkResult = null;

                    // Each listed Id maps to a drink sprite by name prefix; an Id not listed here
                    // leaves drinkResult null.
                    if (npcSpawnPoints[i].GetChild(0).GetComponent<TownSquareNPCInfo>().npc.Id ==
                        9001) //fair founder 
                    {
                        drinkResult = drinkSprites.Where(drink => drink.name.StartsWith("Fair")).FirstOrDefault();
                    }
                    else if (npcSpawnPoints[i].GetChild(0).GetComponent<TownSquareNPCInfo>().npc.Id ==
                             9002) // recycle placer 
                    {
                        drinkResult = drinkSprites.Where(drink => drink.name.StartsWith("Recycle")).FirstOrDefault();
                    }
                    else if (npcSpawnPoints[i].GetChild(0).GetComponent<TownSquareNPCInfo>().npc.Id ==
                             9003) // Teenager
                    {
                        drinkResult = drinkSprites.Where(drink => drink.name.StartsWith("DIY")).FirstOrDefault();
                    }
                    else if (npcSpawnPoints[i].GetChild(0).GetComponent<TownSquareNPCInfo>().npc.Id ==
                             9004) // Retired Radioman
                    {
                        drinkResult = drinkSprites.Where(drink => drink.name.StartsWith("Electronic")).FirstOrDefault();
                    }
                    else if (npcSpawnPoints[i].GetChild(0).GetComponent<TownSquareNPCInfo>().npc.Id ==
                             9005) // class action lawyer
                    {
                        drinkResult = drinkSprites.Where(drink => drink.name.StartsWith("Lawyer")).FirstOrDefault();
                    }
                    else if (npcSpawnPoints[i].GetChild(0).GetComponent<TownSquareNPCInfo>().npc.Id ==
                             9006) // Summer Camp Nurse
                    {
                        drinkResult = drinkSprites.Where(drink => drink.name.StartsWith("Nurse")).FirstOrDefault();
                    }
                    else if (npcSpawnPoints[i].GetChild(0).GetComponent<TownSquareNPCInfo>().npc.Id ==
                             9007) // Hotel owner guy
                    {
                        drinkResult = drinkSprites.Where(drink => drink.name.StartsWith("Hotel")).FirstOrDefault();
                    }


                    // Random.Range(0, 2) picks index 0 or 1 of that side's drink points.
                    if (i == 0) // north 
                    {
                        var drinkGO = Instantiate(GameManagerTB.Instance.drinkPrefab,
                            drinkSpawnPoints1[Random.Range(0, 2)]);
                        drinkGO.GetComponent<Image>().sprite = drinkResult;
                        drinkGO.GetComponent<Image>().SetNativeSize();
                    }
                    else // south 
                    {
                        var drinkGO = Instantiate(GameManagerTB.Instance.drinkPrefab,
                            drinkSpawnPoints2[Random.Range(0, 2)]);
                        drinkGO.GetComponent<Image>().sprite = drinkResult;
                        drinkGO.GetComponent<Image>().SetNativeSize();
                    }
                }
            });
        }

        // This is written on every visit, including same-day ones, and it is what keeps the block
        // above from running again until the day changes.
        GameManagerTB.Instance.lastInteractedDayTownSquare = GameManagerTB.Instance.day;
    }

    /// <summary>
    /// Stops only the ambience started in OnEnable; the music source is left playing.
    /// </summary>
    private void OnDisable()
    {
        townSquareAmb1.Stop();
        townSquareAmb2.Stop();
        townSquareAmb3.Stop();
        townSquareAmbFountain.Stop();
    }
}
