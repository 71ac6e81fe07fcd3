using System;

/// <summary>
/// A row of the packing desk's UIText table: the text shown for a config id.
/// </summary>
[Serializable]
public class UIText
{
    public int Id;
    public string Text;
}
