namespace MideVio.Neo.ModelData
{
    /// <summary>A block of model data, e.g. Customers.</summary>
    public class DataBlockElement
    {
        /// <summary>Name of the block.</summary>
        public string BlockName;

        /// <summary>A block of this name.</summary>
        public DataBlockElement(string blockName)
        {
            BlockName = blockName;
        }
    }
}
