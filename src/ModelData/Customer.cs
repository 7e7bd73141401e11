namespace MideVio.Neo.ModelData
{
    /// <summary>A customer of demands.</summary>
    public class Customer
    {
        /// <summary>Customer id.</summary>
        public string CustomerId;
    }
}
