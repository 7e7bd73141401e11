// Stand-in for Microsoft.Practices.EnterpriseLibrary.Logging: only the Severity enum.
namespace Microsoft.Practices.EnterpriseLibrary.Logging
{
    /// <summary>How serious a log entry is.</summary>
    public enum Severity
    {
        /// <summary>An error.</summary>
        Error,
        /// <summary>A warning.</summary>
        Warning,
        /// <summary>Information.</summary>
        Information
    }
}
