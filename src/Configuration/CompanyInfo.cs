namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// The company that plans.
    /// </summary>
    public class CompanyInfo
    {
        /// <summary>Company code.</summary>
        public string CompanyCode;
    }
}
