namespace MideVio.Neo.ModelData
{
    /// <summary>A supplier of bought materials.</summary>
    public class Supplier
    {
        /// <summary>Supplier id.</summary>
        public string SupplierId;

        /// <summary>Lead time in days.</summary>
        public double LeadTime;
    }
}
