using System.Data;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelData
{
    /// <summary>
    /// Writes a plan's tables to the data source.
    /// </summary>
    public interface IPlanDataWriter
    {
        /// <summary>The request's context.</summary>
        InstanceContextInfo ProcessorContextInfo { get; set; }

        /// <summary>Operation runs.</summary>
        DataTable ScheduleData { get; set; }

        /// <summary>Bought material receipts.</summary>
        DataTable MaterialRequirementData { get; set; }

        /// <summary>Stock of each material over time.</summary>
        DataTable StockForecastData { get; set; }

        /// <summary>Late demands.</summary>
        DataTable PlanAlertData { get; set; }

        /// <summary>Plan figures.</summary>
        DataTable PlanPerformanceData { get; set; }

        /// <summary>Demand shipments.</summary>
        DataTable DemandShipmentData { get; set; }

        /// <summary>Data integrity alerts.</summary>
        DataTable DataIntegrityAlertData { get; set; }

        /// <summary>Writes the tables that are set for the record.</summary>
        void Write(object recordId);

        /// <summary>How the write completed.</summary>
        ProcessCompletionType Status { get; }

        /// <summary>What failed, when anything did.</summary>
        string StatusDescription { get; }

        /// <summary>Where the plan was written.</summary>
        string SourceName { get; }
    }
}
