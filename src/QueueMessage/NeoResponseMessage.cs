// Classes of the plan response message schema, in xsd.exe's style.
namespace MideVio.Neo.QueueMessage
{
    /// <summary>The answer to a plan request.</summary>
    public class NeoResponseMessage
    {
        public string Version;
        public DataFileType DataFile;
        public DataFileType InputDataFile;
        public LogFileType LogFile;
        public RequestOwnerType RequestOwner;
        public MessageInfoType MessageInfo;
        public ResponseTypes ResponseStatus;
        public RefMessageType RefMessage;
        public DescriptionType Description;
    }

    /// <summary>A log file.</summary>
    public class LogFileType
    {
        public string name;
    }

    /// <summary>Kind of message.</summary>
    public class MessageInfoType
    {
        public MessageType type;
        [System.Xml.Serialization.XmlIgnore]
        public bool typeSpecified;
    }

    /// <summary>Kinds of message.</summary>
    public enum MessageType
    {
        None,
        response
    }

    /// <summary>Outcome of a request.</summary>
    public class ResponseTypes
    {
        public ResponseType value;
        [System.Xml.Serialization.XmlIgnore]
        public bool valueSpecified;
    }

    /// <summary>Outcomes; Error when processing threw or did not finish.</summary>
    public enum ResponseType
    {
        Error,
        successful,
        failed,
        infeasible
    }

    /// <summary>A description.</summary>
    public class DescriptionType
    {
        public string text;
    }
}
