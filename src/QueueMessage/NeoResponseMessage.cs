// Classes of the plan response message schema, in xsd.exe's style.
namespace MideVio.Neo.QueueMessage
{
    /// <summary>The answer to a plan request.</summary>
    public class NeoResponseMessage
    {
        /// <summary>Processor version.</summary>
        public string Version;
        /// <summary>Where the plan was written.</summary>
        public DataFileType DataFile;
        /// <summary>The model data file read.</summary>
        public DataFileType InputDataFile;
        /// <summary>The request's log file.</summary>
        public LogFileType LogFile;
        /// <summary>Who asked.</summary>
        public RequestOwnerType RequestOwner;
        /// <summary>Kind of message.</summary>
        public MessageInfoType MessageInfo;
        /// <summary>Outcome.</summary>
        public ResponseTypes ResponseStatus;
        /// <summary>The request's referenced message.</summary>
        public RefMessageType RefMessage;
        /// <summary>What happened.</summary>
        public DecsType Description;
    }

    /// <summary>A log file.</summary>
    public class LogFileType
    {
        /// <summary>Its name.</summary>
        public string name;
    }

    /// <summary>Kind of message.</summary>
    public class MessageInfoType
    {
        /// <summary>The kind.</summary>
        public MessageType type;
        /// <summary>Whether type is written.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool typeSpecified;
    }

    /// <summary>Kinds of message.</summary>
    public enum MessageType
    {
        /// <summary>No kind.</summary>
        None,
        /// <summary>A response.</summary>
        response
    }

    /// <summary>Outcome of a request.</summary>
    public class ResponseTypes
    {
        /// <summary>The outcome.</summary>
        public ResponseType value;
        /// <summary>Whether value is written.</summary>
        [System.Xml.Serialization.XmlIgnore]
        public bool valueSpecified;
    }

    /// <summary>Outcomes; Error first, kept when processing threw.</summary>
    public enum ResponseType
    {
        /// <summary>Processing failed with an error.</summary>
        Error,
        /// <summary>Plan written.</summary>
        successful,
        /// <summary>No plan.</summary>
        failed,
        /// <summary>No feasible plan.</summary>
        infeasible
    }

    /// <summary>A description.</summary>
    public class DecsType
    {
        /// <summary>Its text.</summary>
        public string text;
    }
}
