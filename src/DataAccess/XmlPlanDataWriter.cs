using System;
using System.Data;
using System.IO;
using MideVio.Neo.ModelData;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.DataAccess
{
    /// <summary>
    /// Writes the plan's tables to one XML file in the Xml data source path, named by the record
    /// id with "\" as "#".
    /// </summary>
    public class XmlPlanDataWriter : PlanDataWriterBase
    {
        /// <summary>Writes the tables that are set; the file's path is the SourceName.</summary>
        public override void Write(object recordId)
        {
            SourceName = Path.Combine(ProcessorConfigurationView.GetProcessorSettings().XmlDataSourcePath, recordId.ToString().Replace("\\", "#") + ".xml");
            try
            {
                DataSet plan = new DataSet("Plan");
                foreach (DataTable table in GetTables())
                    plan.Tables.Add(table.Copy());
                plan.WriteXml(SourceName, XmlWriteMode.WriteSchema);
                Status = ProcessCompletionType.Successful;
            }
            catch (Exception ex)
            {
                Status = ProcessCompletionType.Failed;
                StatusDescription = ex.Message;
                Common.WriteLog(ProcessorContextInfo, string.Format("Plan file {0} could not be written: {1}", SourceName, ex.Message));
            }
        }
    }
}
