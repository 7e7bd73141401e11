// Stand-in for System.Messaging (MSMQ, a Windows server): a queue is a folder of message files.
using System;
using System.IO;
using System.Threading;

namespace System.Messaging
{
    /// <summary>
    /// A queue kept as a folder under MSMQ_ROOT (else "msmq" in the temp folder), named by the
    /// path's last "\" segment. "path;JOURNAL" is the folder "journal" inside it; messages received
    /// from a queue go to its journal when that folder exists.
    /// </summary>
    public class MessageQueue
    {
        private static readonly string processGuid = Guid.NewGuid().ToString();
        private static int lastNumber = 0;
        private string folder;
        private string journalFolder;

        /// <summary>Formatter whose target types read the bodies of received messages.</summary>
        public XmlMessageFormatter Formatter;

        /// <summary>Properties to read; every property is always read here.</summary>
        public MessagePropertyFilter MessageReadPropertyFilter = new MessagePropertyFilter();

        /// <summary>Opens the queue, creating its folder unless it is a journal.</summary>
        public MessageQueue(string path)
        {
            string root = Environment.GetEnvironmentVariable("MSMQ_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(Path.GetTempPath(), "msmq");
            string name = path.Substring(path.LastIndexOf('\\') + 1);
            int journalMark = name.IndexOf(";JOURNAL", StringComparison.OrdinalIgnoreCase);
            if (journalMark >= 0)
            {
                folder = Path.Combine(Path.Combine(root, name.Substring(0, journalMark)), "journal");
            }
            else
            {
                folder = Path.Combine(root, name);
                journalFolder = Path.Combine(folder, "journal");
                Directory.CreateDirectory(folder);
            }
        }

        /// <summary>Sends a message, or an object as the body of a new message.</summary>
        public void Send(object obj)
        {
            Send(obj, string.Empty);
        }

        /// <summary>Sends with a label; assigns the message its Id and ArrivedTime.</summary>
        public void Send(object obj, string label)
        {
            Message message = obj as Message;
            if (message == null)
                message = new Message(obj);
            message.Id = string.Format("{0}\\{1}", processGuid, Interlocked.Increment(ref lastNumber));
            message.ArrivedTime = DateTime.Now;
            string fileName = Path.Combine(folder, string.Format("{0:D20}_{1}.msg", message.ArrivedTime.Ticks, message.Id.Replace("\\", "#")));
            File.WriteAllText(fileName + ".tmp", string.Join("\n", new string[] { message.Id, message.CorrelationId, label, message.ArrivedTime.Ticks.ToString(), message.BodyXml() }));
            File.Move(fileName + ".tmp", fileName);
        }

        /// <summary>Receives the oldest message, waiting up to the timeout.</summary>
        public Message Receive(TimeSpan timeout)
        {
            return Take(null, timeout);
        }

        /// <summary>Receives the message with this Id, waiting up to the timeout.</summary>
        public Message ReceiveById(string id, TimeSpan timeout)
        {
            return Take(id, timeout);
        }

        /// <summary>A snapshot of the messages in the queue, oldest first.</summary>
        public Message[] GetAllMessages()
        {
            string[] files = MessageFiles(null);
            Message[] messages = new Message[files.Length];
            for (int i = 0; i < files.Length; i++)
                messages[i] = Read(files[i]);
            return messages;
        }

        /// <summary>Releases the queue; nothing is held open here.</summary>
        public void Close()
        {
        }

        private string[] MessageFiles(string id)
        {
            if (!Directory.Exists(folder))
                return new string[0];
            string[] files = Directory.GetFiles(folder, id == null ? "*.msg" : "*_" + id.Replace("\\", "#") + ".msg");
            Array.Sort(files, StringComparer.Ordinal);
            return files;
        }

        private Message Take(string id, TimeSpan timeout)
        {
            DateTime deadline = DateTime.Now + timeout;
            while (true)
            {
                foreach (string file in MessageFiles(id))
                {
                    // Moving the file claims it; another reader that got it first makes this fail.
                    bool journal = Directory.Exists(journalFolder);
                    string claimed = journal ? Path.Combine(journalFolder, Path.GetFileName(file)) : file + ".taken";
                    try
                    {
                        File.Move(file, claimed);
                    }
                    catch (IOException)
                    {
                        continue;
                    }
                    Message message = Read(claimed);
                    if (!journal)
                        File.Delete(claimed);
                    return message;
                }
                if (DateTime.Now >= deadline)
                    throw new MessageQueueException(MessageQueueErrorCode.IOTimeout);
                Thread.Sleep(100);
            }
        }

        private Message Read(string file)
        {
            string[] parts = File.ReadAllText(file).Split(new char[] { '\n' }, 5);
            return new Message(parts[0], parts[1], new DateTime(long.Parse(parts[3])), parts[4], Formatter);
        }
    }
}
