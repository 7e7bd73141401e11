namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// Settings of the plan request processor.
    /// </summary>
    public class ProcessorSettings
    {
        /// <summary>Where model data is read from.</summary>
        public DataSourceType DataSource;

        /// <summary>Folder of the Xml data files.</summary>
        public string XmlDataSourcePath;

        /// <summary>Prefix of the log files: the file name is appended to it.</summary>
        public string LogFilePath;

        /// <summary>Minutes between process journal queue cleanups.</summary>
        public int QueueCleanupInterval;

        /// <summary>Messages kept in the process journal queue.</summary>
        public int MaxNumberOfMessagesToKeepInQueue;

        /// <summary>Version named in responses.</summary>
        public string VersionInfo;

        /// <summary>Optimizer engine parameters.</summary>
        public CplexParameters CplexParameters;

        /// <summary>Setup group of idle workstations.</summary>
        public string IdleSetupGroupId;

        /// <summary>The planning company.</summary>
        public CompanyInfo CompanyInfo;

        /// <summary>Order id of make-to-stock production.</summary>
        public string OrderIdForMakeToStock;
    }
}
