// Stand-in for System.Messaging (MSMQ, a Windows server): a message of the folder queues.
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace System.Messaging
{
    /// <summary>
    /// A queue message; its body is written with XmlSerializer and read with the receiving
    /// queue's formatter types.
    /// </summary>
    public class Message
    {
        /// <summary>Id given by Send, "&lt;guid&gt;\&lt;number&gt;".</summary>
        public string Id = string.Empty;

        /// <summary>Id of the message this one answers.</summary>
        public string CorrelationId = string.Empty;

        /// <summary>The message content.</summary>
        public object Body;

        /// <summary>When Send put the message in its queue.</summary>
        public DateTime ArrivedTime;

        /// <summary>A message with this body.</summary>
        public Message(object body)
        {
            Body = body;
        }

        /// <summary>A message with this body; the body is always written as XML.</summary>
        public Message(object body, XmlMessageFormatter formatter)
        {
            Body = body;
        }

        internal Message(string id, string correlationId, DateTime arrivedTime, string bodyXml, XmlMessageFormatter formatter)
        {
            Id = id;
            CorrelationId = correlationId;
            ArrivedTime = arrivedTime;
            if (formatter == null || bodyXml.Length == 0)
                return;
            foreach (Type type in formatter.TargetTypes)
            {
                XmlSerializer serializer = new XmlSerializer(type);
                if (serializer.CanDeserialize(XmlReader.Create(new StringReader(bodyXml))))
                    Body = serializer.Deserialize(new StringReader(bodyXml));
            }
        }

        internal string BodyXml()
        {
            if (Body == null)
                return string.Empty;
            StringWriter writer = new StringWriter();
            new XmlSerializer(Body.GetType()).Serialize(writer, Body);
            return writer.ToString();
        }
    }
}
