using System;

namespace MideVio.Neo.SharedLibrary
{
    /// <summary>
    /// What one plan request is handled with: its log file, message and owner.
    /// </summary>
    public class InstanceContextInfo
    {
        /// <summary>The request's log file.</summary>
        public string LogFileName;

        /// <summary>Id of the request message.</summary>
        public string MessageId;

        /// <summary>Name of the request's owner.</summary>
        public string OwnerName;

        /// <summary>Owner's location name.</summary>
        public string LocationName;

        /// <summary>Owner's location number.</summary>
        public string LocationNo;

        /// <summary>Planning operation whose rows are read, with the Database data source.</summary>
        public string PlanningOperationId;

        /// <summary>
        /// Creates the context of one request.
        /// </summary>
        public InstanceContextInfo(string logFileName, string messageId, string ownerName, string locationName, string locationNo)
        {
            LogFileName = logFileName;
            MessageId = messageId;
            OwnerName = ownerName;
            LocationName = locationName;
            LocationNo = locationNo;
        }
    }
}
