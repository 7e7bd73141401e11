using System.Collections;

namespace MideVio.Neo.ModelData
{
    /// <summary>
    /// Joins model data read from separate blocks.
    /// </summary>
    public class DataProcessor
    {
        /// <summary>
        /// Hangs each demand on its material; does nothing when either is null.
        /// </summary>
        public static void AddDemandsToMaterials(Demand[] demands, Hashtable materials)
        {
            if (demands == null || materials == null)
                return;
            foreach (Demand demand in demands)
            {
                Material material = (Material)materials[demand.MaterialId];
                if (material != null)
                    material.Demands.Add(demand);
            }
        }
    }
}
