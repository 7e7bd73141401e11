using System;

namespace MideVio.Neo.ModelData
{
    /// <summary>A time a workstation does not work.</summary>
    public class OffTimeCalendar
    {
        /// <summary>The workstation.</summary>
        public string WorkstationId;

        /// <summary>Start of the off time.</summary>
        public DateTime StartTime;

        /// <summary>End of the off time.</summary>
        public DateTime EndTime;
    }
}
