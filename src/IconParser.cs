/*
 * Turns resource keywords in a string into TextMeshPro sprite tags, through a scene-wide instance
 * set in Awake.
 */
using UnityEngine;

public class IconParser : MonoBehaviour
{
    public static IconParser instance { get;private set; }
    private void Awake()
    {
        instance = this;
    }

    public string Parse(string Text)
    {
        // This is case-sensitive substring replacement, so keywords inside longer words also
        // match, and each one gains a leading space. The tag keeps the keyword, so parsing already
        // parsed text nests tags.
        Text = Text.Replace("LifeSupportMaterial", " <sprite name=\"LifeSupportMaterial\"/>");
        Text = Text.Replace("BuildingMaterial", " <sprite name=\"BuildingMaterial\"/>");
        Text = Text.Replace("EnergyMaterial", " <sprite name=\"EnergyMaterial\"/>");
        Text = Text.Replace("ConductiveMaterial", " <sprite name=\"ConductiveMaterial\"/>");

        Text = Text.Replace("ResearchCredit", " <sprite name=\"ResearchCredit\"/>");
        Text = Text.Replace("StorageCapacity", " <sprite name=\"StorageCapacity\"/>");
        Text = Text.Replace("Population", " <sprite name=\"Population\"/>");
        Text = Text.Replace("SettlerMorale", " <sprite name=\"SettlerMorale\"/>");


        return Text;
    }
    void Update()
    {
        
    }
}
