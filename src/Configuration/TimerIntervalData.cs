using System.Xml.Serialization;

namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// A named timer interval.
    /// </summary>
    public class TimerIntervalData
    {
        /// <summary>Setting name.</summary>
        [XmlAttribute("name")]
        public string Name;

        /// <summary>Interval in milliseconds.</summary>
        [XmlAttribute("interval")]
        public double Interval;
    }
}
