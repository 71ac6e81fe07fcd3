/*
 * Editor-created asset holding one numbered paragraph, a second text field and a translated flag.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/Paragraph")]
public class ParagraphSO : ScriptableObject
{
    [Space]
    [Header("Basics")]
    public int id;

    [TextArea(15, 10)]
    public string description;
    public string descriptionLocale;
    public bool isTranslated = true;
}
