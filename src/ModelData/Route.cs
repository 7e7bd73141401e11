namespace MideVio.Neo.ModelData
{
    /// <summary>A step of a material's route.</summary>
    public class Route
    {
        /// <summary>Material made.</summary>
        public string MaterialId;

        /// <summary>Order of the step.</summary>
        public int Sequence;

        /// <summary>Operation of the step.</summary>
        public string OperationId;
    }
}
