// Stand-in for System.Messaging (MSMQ, a Windows server): the folder queues read every property.
namespace System.Messaging
{
    /// <summary>Which message properties a queue reads.</summary>
    public class MessagePropertyFilter
    {
        /// <summary>Read CorrelationId.</summary>
        public bool CorrelationId;

        /// <summary>Read ArrivedTime.</summary>
        public bool ArrivedTime;
    }
}
