using System.Collections;

namespace MideVio.Neo.ModelData
{
    /// <summary>A material: bought from its supplier, or made in house by its route.</summary>
    public class Material
    {
        /// <summary>Material id.</summary>
        public string MaterialId;

        /// <summary>Supplier id; empty when made in house.</summary>
        public string SupplierId;

        /// <summary>The supplier named by SupplierId, if it exists.</summary>
        public Supplier Supplier;

        /// <summary>The demands for the material.</summary>
        public ArrayList Demands = new ArrayList();
    }
}
