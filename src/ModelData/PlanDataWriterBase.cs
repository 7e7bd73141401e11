using System.Collections;
using System.Data;
using MideVio.Neo.SharedLibrary;

namespace MideVio.Neo.ModelData
{
    /// <summary>
    /// The plan's tables and the write's outcome, shared by the data sources.
    /// </summary>
    public abstract class PlanDataWriterBase : IPlanDataWriter
    {
        /// <summary>The request's context.</summary>
        public InstanceContextInfo ProcessorContextInfo { get; set; }

        /// <summary>Operation runs.</summary>
        public DataTable ScheduleData { get; set; }

        /// <summary>Bought material receipts.</summary>
        public DataTable MaterialRequirementData { get; set; }

        /// <summary>Stock of each material over time.</summary>
        public DataTable StockForecastData { get; set; }

        /// <summary>Late demands.</summary>
        public DataTable PlanAlertData { get; set; }

        /// <summary>Plan figures.</summary>
        public DataTable PlanPerformanceData { get; set; }

        /// <summary>Demand shipments.</summary>
        public DataTable DemandShipmentData { get; set; }

        /// <summary>Data integrity alerts.</summary>
        public DataTable DataIntegrityAlertData { get; set; }

        /// <summary>How the write completed.</summary>
        public ProcessCompletionType Status { get; protected set; }

        /// <summary>What failed, when anything did.</summary>
        public string StatusDescription { get; protected set; }

        /// <summary>Where the plan was written.</summary>
        public string SourceName { get; protected set; }

        /// <summary>Writes the tables that are set for the record.</summary>
        public abstract void Write(object recordId);

        /// <summary>The tables that are set.</summary>
        protected DataTable[] GetTables()
        {
            ArrayList tables = new ArrayList();
            foreach (DataTable table in new DataTable[] { ScheduleData, MaterialRequirementData, StockForecastData, PlanAlertData, PlanPerformanceData, DemandShipmentData, DataIntegrityAlertData })
                if (table != null)
                    tables.Add(table);
            return (DataTable[])tables.ToArray(typeof(DataTable));
        }
    }
}
