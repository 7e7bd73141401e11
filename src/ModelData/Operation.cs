namespace MideVio.Neo.ModelData
{
    /// <summary>An operation of a route.</summary>
    public class Operation
    {
        /// <summary>Operation id.</summary>
        public string OperationId;

        /// <summary>Workstation it runs on.</summary>
        public string WorkstationId;

        /// <summary>Resource it uses.</summary>
        public string ResourceId;

        /// <summary>Minutes per unit.</summary>
        public double UnitTime;
    }
}
