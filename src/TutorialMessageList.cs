using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Table of the tutorial pop-ups, ids 4001 to 4028.
/// </summary>
[CreateAssetMenu(fileName = "TutorialMessageList", menuName = "TutorialMessageList")]
public class TutorialMessageList : ScriptableObject
{
    public List<TutorialMessage> tutorialMessages;

    /// <summary>
    /// First message whose Id matches, or null.
    /// </summary>
    public TutorialMessage GetMessageById(int id)
    {
        return tutorialMessages.Where(tutorialMessage => tutorialMessage.Id == id).FirstOrDefault();
    }
}
