// Stand-in for System.Messaging (MSMQ, a Windows server): a failed queue operation.
using System;

namespace System.Messaging
{
    /// <summary>A queue operation failed, e.g. a receive timed out.</summary>
    public class MessageQueueException : Exception
    {
        /// <summary>What went wrong.</summary>
        public readonly MessageQueueErrorCode MessageQueueErrorCode;

        /// <summary>An exception with this error code.</summary>
        public MessageQueueException(MessageQueueErrorCode errorCode) : base(errorCode.ToString())
        {
            MessageQueueErrorCode = errorCode;
        }
    }
}
