// Stand-in for System.Messaging (MSMQ, a Windows server): queue error codes.
namespace System.Messaging
{
    /// <summary>Queue error codes.</summary>
    public enum MessageQueueErrorCode
    {
        /// <summary>No message came within the timeout.</summary>
        IOTimeout
    }
}
