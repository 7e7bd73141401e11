namespace MideVio.Neo.ModelData
{
    /// <summary>A resource that operations use.</summary>
    public class Resource
    {
        /// <summary>Resource id.</summary>
        public string ResourceId;
    }
}
