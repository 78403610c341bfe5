namespace Apex.WorldGeometry
{
    /// <summary>
    /// The portal type.
    /// </summary>
    public enum PortalType
    {
        /// <summary>
        /// Shortcut is 0 and the default; reordering changes the stored numeric values.
        /// </summary>
        Shortcut,
        Connector,
        Basic
    }
}
