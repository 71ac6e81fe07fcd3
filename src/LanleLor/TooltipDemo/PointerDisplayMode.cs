namespace LanleLor.TooltipDemo
{
    /// <summary>
    /// Which cursor image the pointer shows: its "Normal" or its "Holding" child.
    /// </summary>
    public enum PointerDisplayMode
    {
        Normal,
        Holding
    }
}
