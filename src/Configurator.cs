using UnityEngine;

/// <summary>
/// The packing desk's configuration tables; ConfigType names the table a config id belongs to.
/// </summary>
public class Configurator : MonoBehaviour
{
    public enum ConfigType
    {
        UIText
    }
}
