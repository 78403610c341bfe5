namespace SRDebugger
{
    /// <summary>
    /// Alignment of the debug panel pin
    /// </summary>
    public enum PinAlignment
    {
        /// <summary>
        /// TopLeft is 0 and the default; the order runs along the top row, then the bottom row.
        /// </summary>
        TopLeft,
        TopRight,
        BottomLeft,
        BottomRight
    }
}
