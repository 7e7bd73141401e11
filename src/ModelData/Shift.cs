using System;

namespace MideVio.Neo.ModelData
{
    /// <summary>A working shift.</summary>
    public class Shift
    {
        /// <summary>Shift id.</summary>
        public string ShiftId;

        /// <summary>Start of the shift.</summary>
        public DateTime StartTime;

        /// <summary>End of the shift.</summary>
        public DateTime EndTime;
    }
}
