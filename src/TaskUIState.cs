namespace PelvaNia.Framework
{
    /// <summary>
    /// The state of a task view; Normal is the default.
    /// </summary>
    public enum TaskUIState
    {
        Normal,
        ErrorAtStart,
        ErrorDuringProgress
    }
}
