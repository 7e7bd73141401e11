using MideVio.Neo.DataAccess;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.ModelData
{
    /// <summary>
    /// Creates the model data builder of the configured data source.
    /// </summary>
    public class ModelDataBuilderFactory
    {
        /// <summary>
        /// An Xml or a Database model data builder, by the DataSource setting.
        /// </summary>
        public static IModelDataBuilder CreateModelDataBuilder()
        {
            if (ProcessorConfigurationView.GetProcessorSettings().DataSource == DataSourceType.Database)
                return new DatabaseModelDataBuilder();
            return new XmlModelDataBuilder();
        }
    }
}
