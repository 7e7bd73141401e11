using System.Xml.Serialization;

namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// A named message queue path.
    /// </summary>
    public class MsmqData
    {
        /// <summary>Setting name.</summary>
        [XmlAttribute("name")]
        public string Name;

        /// <summary>Queue path.</summary>
        [XmlAttribute("path")]
        public string Path;
    }
}
