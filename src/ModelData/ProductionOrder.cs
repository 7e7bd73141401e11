using System;

namespace MideVio.Neo.ModelData
{
    /// <summary>A fixed production order.</summary>
    public class ProductionOrder
    {
        /// <summary>Order id.</summary>
        public string OrderId;

        /// <summary>Material made.</summary>
        public string MaterialId;

        /// <summary>Workstation it holds.</summary>
        public string WorkstationId;

        /// <summary>Start.</summary>
        public DateTime StartTime;

        /// <summary>End.</summary>
        public DateTime EndTime;
    }
}
