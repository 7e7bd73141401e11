namespace MideVio.Neo.ModelData
{
    /// <summary>A workstation.</summary>
    public class Workstation
    {
        /// <summary>Workstation id.</summary>
        public string WorkstationId;

        /// <summary>Shift it works.</summary>
        public string ShiftId;
    }
}
