namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// Where model data is read from and plans are written to.
    /// </summary>
    public enum DataSourceType
    {
        /// <summary>Xml data files.</summary>
        Xml,
        /// <summary>The database.</summary>
        Database
    }
}
