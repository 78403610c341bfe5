namespace SafeArea
{
    /// <summary>
    /// A console safe area that SafeAreaGame shows.
    /// </summary>
    public class SafeAreaDefinition
    {
    }
}
