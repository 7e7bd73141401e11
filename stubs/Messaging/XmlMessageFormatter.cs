// Stand-in for System.Messaging (MSMQ, a Windows server): the types a queue reads bodies as.
using System;

namespace System.Messaging
{
    /// <summary>Names the types that message bodies are read as.</summary>
    public class XmlMessageFormatter
    {
        /// <summary>Body types, tried in order.</summary>
        public Type[] TargetTypes;

        /// <summary>A formatter for these body types.</summary>
        public XmlMessageFormatter(Type[] targetTypes)
        {
            TargetTypes = targetTypes;
        }
    }
}
