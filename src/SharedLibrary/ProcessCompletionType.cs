namespace MideVio.Neo.SharedLibrary
{
    /// <summary>
    /// How a step of the process completed.
    /// </summary>
    public enum ProcessCompletionType
    {
        /// <summary>All done.</summary>
        Successful,
        /// <summary>Partly done.</summary>
        Warning,
        /// <summary>Nothing done.</summary>
        Failed
    }
}
