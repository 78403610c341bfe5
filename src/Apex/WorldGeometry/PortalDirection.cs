namespace Apex.WorldGeometry
{
    /// <summary>
    /// The direction of a portal.
    /// </summary>
    public enum PortalDirection
    {
        /// <summary>
        /// Twoway is 0, so an unassigned PortalDirection reads as Twoway.
        /// </summary>
        Twoway,
        Oneway
    }
}
