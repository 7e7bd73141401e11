using MideVio.Neo.DataAccess;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.ModelData
{
    /// <summary>
    /// Creates the plan data writer of the configured data source.
    /// </summary>
    public class PlanDataWriterFactory
    {
        /// <summary>
        /// An Xml or a Database plan data writer, by the DataSource setting.
        /// </summary>
        public static IPlanDataWriter CreatePlanDataWriter()
        {
            if (ProcessorConfigurationView.GetProcessorSettings().DataSource == DataSourceType.Database)
                return new DatabasePlanDataWriter();
            return new XmlPlanDataWriter();
        }
    }
}
