namespace MideVio.Neo.ModelData
{
    /// <summary>A transport link between two locations.</summary>
    public class LocationLink
    {
        /// <summary>From location.</summary>
        public string FromLocation;

        /// <summary>To location.</summary>
        public string ToLocation;

        /// <summary>Transport time in hours.</summary>
        public double TransportTime;
    }
}
