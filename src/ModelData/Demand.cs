using System;

namespace MideVio.Neo.ModelData
{
    /// <summary>A customer's demand for a material.</summary>
    public class Demand
    {
        /// <summary>Demand id.</summary>
        public string DemandId;

        /// <summary>Customer who demands.</summary>
        public string CustomerId;

        /// <summary>Material demanded.</summary>
        public string MaterialId;

        /// <summary>Quantity demanded.</summary>
        public double Quantity;

        /// <summary>When it is due.</summary>
        public DateTime DueDate;
    }
}
