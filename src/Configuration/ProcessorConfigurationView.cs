using System;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;

namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// The processor's configuration section of App.config, read with XmlSerializer.
    /// </summary>
    [XmlRoot("neoProcessorConfiguration")]
    public class ProcessorConfigurationView : IConfigurationSectionHandler
    {
        /// <summary>The processor settings.</summary>
        public ProcessorSettings ProcessorSettings;

        /// <summary>The message queues.</summary>
        [XmlArrayItem("queue")]
        public MsmqData[] Queues;

        /// <summary>The timer intervals.</summary>
        [XmlArrayItem("timer")]
        public TimerIntervalData[] TimerIntervals;

        /// <summary>
        /// Reads the section.
        /// </summary>
        public object Create(object parent, object configContext, XmlNode section)
        {
            return new XmlSerializer(typeof(ProcessorConfigurationView)).Deserialize(new XmlNodeReader(section));
        }

        private static ProcessorConfigurationView view;

        // Read once, as .NET caches a section; Mono reads it anew on every call.
        private static ProcessorConfigurationView GetView()
        {
            if (view == null)
                view = (ProcessorConfigurationView)ConfigurationManager.GetSection("neoProcessorConfiguration");
            return view;
        }

        /// <summary>
        /// Gets the processor settings.
        /// </summary>
        public static ProcessorSettings GetProcessorSettings()
        {
            return GetView().ProcessorSettings;
        }

        /// <summary>
        /// Gets the queue of this name; a missing name throws.
        /// </summary>
        public static MsmqData GetMsmqData(string name)
        {
            foreach (MsmqData data in GetView().Queues)
                if (data.Name == name)
                    return data;
            throw new ConfigurationErrorsException(string.Format("Queue {0} is not configured.", name));
        }

        /// <summary>
        /// Gets the timer interval of this name; a missing name throws.
        /// </summary>
        public static TimerIntervalData GetTimerIntervalData(string name)
        {
            foreach (TimerIntervalData data in GetView().TimerIntervals)
                if (data.Name == name)
                    return data;
            throw new ConfigurationErrorsException(string.Format("Timer interval {0} is not configured.", name));
        }
    }
}
