namespace SRDebugger
{
    /// <summary>
    /// Callback for when an action has completed.
    /// </summary>
    /// <param name="success">Action result, true for success.</param>
    public delegate void ActionCompleteCallback(bool success);
}
