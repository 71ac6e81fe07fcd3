using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The packing desk's configuration tables; ConfigType names the table a config id belongs to.
/// </summary>
public class Configurator : ScriptableObject
{
    public enum ConfigType
    {
        UIText
    }

    public List<UIText> uiTexts;

    /// <summary>
    /// The UIText row of a config id; an id with no row throws.
    /// </summary>
    public string GetUIText(int configId)
    {
        return uiTexts.Find(uiText => uiText.Id == configId).Text;
    }
}
