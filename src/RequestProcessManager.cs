/*
 * Handles one plan request taken from a message queue and builds the reply message.
 * ProcessPlanRequest reads the request body and loads the model data blocks, either from a file or
 * from a source keyed by the request's reference ID. It passes the built objects to an optimizer,
 * hands the results to a plan writer, and fills in a response whose status reflects each stage. In
 * Xml mode the input file is first copied into an InProcess subfolder and worked on there.
 * Whatever the outcome, the finally block then moves that copy into a Processed subfolder under a
 * timestamped name. CleanInProcessFolder clears copies left in InProcess, because a leftover with
 * the same name makes the next copy fail.
 */
using System;
using System.IO;
using System.Messaging;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MideVio.Neo.QueueMessage;
using MideVio.Neo.ModelData;
using MideVio.Neo.OptimizerController;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.PlanRequestProcessor
{
    /// <summary>
    /// Manages plan request.
    /// </summary>
    public class RequestProcessManager
    {          
        /// <summary>
        /// Both names are joined onto the Xml data source path. InProcess holds the working copy
        /// while a request runs, and Processed receives it afterwards.
        /// </summary>
        private const string INPROCESS_DIRECTORY_NAME = "InProcess";
        private const string PROCESSED_DIRECTORY_NAME = "Processed";

        /// <summary>
        /// Copies plan request input file into InProcess folder in Xml data source path.
        /// </summary>
        /// <param name="sourceFileName">Input file name.</param>
        /// <param name="xmlDataSourcePath">Xml data source path.</param>
        /// <returns>InProcess file path.</returns>
        private static string MoveInputFileToInProcessFolder(string sourceFileName, string xmlDataSourcePath)
        {
            // Only the file-name part of sourceFileName is used for the destination, so
            // "sub\plan.xml" is copied to "InProcess\plan.xml" and any subfolder is dropped.
            string inProcessFolder = Path.Combine(xmlDataSourcePath, INPROCESS_DIRECTORY_NAME);
            string destFileName = Path.Combine(inProcessFolder, Path.GetFileName(sourceFileName));            

            if (!Directory.Exists(inProcessFolder))
                Directory.CreateDirectory(inProcessFolder);

            // The source is resolved and checked by GetPathInsideFolder, so a name that points
            // outside the data source path throws before anything is copied. File.Copy without an
            // overwrite flag throws if the destination already exists. That is why leftovers in
            // InProcess must be cleared first. The original file is left where it is; only the
            // copy takes part in the rest of the request.
            File.Copy(GetPathInsideFolder(xmlDataSourcePath, sourceFileName), destFileName);
            return destFileName;
        }    

        /// <summary>
        /// Resolves a file name against a folder and makes sure the result lies within that folder.
        /// </summary>
        /// <param name="folder">Base folder.</param>
        /// <param name="fileName">File name relative to the base folder.</param>
        /// <returns>Full file path.</returns>
        private static string GetPathInsideFolder(string folder, string fileName)
        {
            // An empty or null folder falls back to the current directory. GetFullPath also
            // resolves "." and ".." segments, so the later prefix test compares real locations
            // rather than raw text.
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            // Path.Combine returns fileName itself when it is rooted, so an absolute name is not
            // forced under the folder. It is caught instead by the prefix test below.
            string fullPath = Path.GetFullPath(Path.Combine(basePath, fileName));
            // The trailing separator stops a sibling such as "C:\data2\x.xml" from passing as
            // inside "C:\data". Without it, the text "C:\data" would be a plain prefix of the
            // sibling's path.
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString()) ? basePath : basePath + Path.DirectorySeparatorChar;

            // For folder "C:\data": the name "req.xml" gives "C:\data\req.xml", which passes. The
            // name "..\other\req.xml" gives "C:\other\req.xml", which fails the test and throws
            // ArgumentException. The comparison ignores case.
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Input file must be located within the xml data source path.", "fileName");

            return fullPath;
        }
        
        /// <summary>
        /// Moves plan request input file into Processed folder in Xml data source path.
        /// </summary>
        /// <param name="sourceFileName">Input file name.</param>
        /// <param name="xmlDataSourcePath">Xml data source path.</param>
        /// <returns>Processed file path.</returns>
        private static string MoveInputFileToProcessedFolder(string sourceFileName, string xmlDataSourcePath)
        {            
            // The folder is created on first use, so the data source path needs no set-up
            // beforehand.
            string processedFolder = Path.Combine(xmlDataSourcePath, PROCESSED_DIRECTORY_NAME);

            if (!Directory.Exists(processedFolder))
                Directory.CreateDirectory(processedFolder);

            // The format gives twelve digits: two each for year, month, day, hour, minute and
            // second. For example, "plan.xml" becomes "plan_" plus those twelve digits plus
            // ".xml". Two files with the same name moved within the same second get the same
            // target.
            string timeStamp = System.DateTime.Now.ToString("yyMMddHHmmss");
            string fileNameWithinTimeStamp = string.Format("{0}_{1}{2}", Path.GetFileNameWithoutExtension(sourceFileName), timeStamp, Path.GetExtension(sourceFileName));
            string timedFileNamePath = Path.Combine(processedFolder, fileNameWithinTimeStamp);

            // sourceFileName is moved as given, without the containment check used on the input
            // side. Here it is the InProcess path that MoveInputFileToInProcessFolder returned.
            // File.Move throws if the target already exists.
            File.Move(sourceFileName, timedFileNamePath);            
            return timedFileNamePath;
        }

        /// <summary>
        /// Cleans left in input files in InProcess folder.
        /// </summary>
        /// <param name="xmlDataSourcePath">Xml data source path.</param>
        public static void CleanInProcessFolder(string xmlDataSourcePath)
        {
            // Every exception is swallowed. A delete that fails ends the loop, leaves the
            // remaining files in place and writes no log entry.
            try
            {
                string inProcessFolder = Path.Combine(xmlDataSourcePath, INPROCESS_DIRECTORY_NAME);

                if (Directory.Exists(inProcessFolder))
                {
                    string[] fileNames = Directory.GetFiles(inProcessFolder);

                    // The log entry is written only when at least one file was found and every
                    // delete succeeded. It reports the count and the folder.
                    if (fileNames != null && fileNames.Length > 0)
                    {
                        for (int i = 0; i < fileNames.Length; i++)
                            File.Delete(fileNames[i]);

                        Common.WriteLog(null, StringResources.NeoPlanRequestProcessor_ReqProcessManager_InProcessFolderCleaned(fileNames.Length, inProcessFolder));
                    }
                }
            }
            catch
            {
            }
        }
 
        /// <summary>
        /// Process plan request.
        /// </summary>
        /// <param name="requestQueueMessage">Plan request message.</param>
        /// <param name="contextInfo">Instance context object.</param>
        /// <returns>Plan response message.</returns>
        public static Message ProcessPlanRequest(Message requestQueueMessage, InstanceContextInfo contextInfo)
        {
            // These are declared before the try so the catch and finally blocks can see them.
            // moduleStartInputFilePath stays empty unless the Xml copy succeeds.
            NeoResponseMessage resultUiMessage = null;
            Message resultQueueMessage = null;
            string moduleStartInputFilePath = string.Empty;
            object recordId;
            ProcessorSettings settings = null;

            try
            {
                // A body of another type throws InvalidCastException here. The catch then finds no
                // response to update, because resultUiMessage is still null.
                NeoRequestMessage requestUiMessage = (NeoRequestMessage)requestQueueMessage.Body;
                string requestQueueMessageId = requestQueueMessage.Id;
                // Settings are read inside the try, so the finally block checks them for null
                // before deciding whether a file has to be moved.
                settings = ProcessorConfigurationView.GetProcessorSettings();
                IModelDataBuilder dataLoader = ModelDataBuilderFactory.CreateModelDataBuilder();

                // In Xml mode the loader reads the InProcess copy, and results are written under
                // the queue message ID. Otherwise the request's reference ID, possibly null,
                // serves as both the data source name and the record key.
                if (settings.DataSource == DataSourceType.Xml)
                {
                    moduleStartInputFilePath = MoveInputFileToInProcessFolder(requestUiMessage.DataFile.name, settings.XmlDataSourcePath);
                    dataLoader.DataSourceName = moduleStartInputFilePath;
                    recordId = requestQueueMessageId;
                }
                else
                {
                    dataLoader.DataSourceName = requestUiMessage.RefMessage == null ? null : requestUiMessage.RefMessage.ID;
                    recordId = dataLoader.DataSourceName;
                }

                // The response is created before any data loading. This lets a later exception
                // mark an existing response as Error instead of leaving nothing to report.
                resultUiMessage = new NeoResponseMessage();
                resultUiMessage.Version = settings.VersionInfo;
                resultUiMessage.DataFile = new DataFileType();
                resultUiMessage.LogFile = new LogFileType();
                resultUiMessage.RequestOwner = new RequestOwnerType();
                resultUiMessage.RequestOwner.locationName = requestUiMessage.RequestOwner.locationName;
                resultUiMessage.RequestOwner.locationNo = requestUiMessage.RequestOwner.locationNo;
                resultUiMessage.RequestOwner.name = requestUiMessage.RequestOwner.name;

                resultUiMessage.MessageInfo = new MessageInfoType();
                resultUiMessage.MessageInfo.type = MessageType.response;
                resultUiMessage.ResponseStatus = new ResponseTypes();
                // Setting valueSpecified makes the XML serializer emit ResponseStatus.value;
                // XmlSerializer omits a value whose matching Specified flag is false.
                resultUiMessage.ResponseStatus.valueSpecified = true;
                resultUiMessage.InputDataFile = new DataFileType();
                // In non-Xml mode this is the empty string.
                resultUiMessage.InputDataFile.name = moduleStartInputFilePath;
                resultUiMessage.RefMessage = new RefMessageType();
                
                if (requestUiMessage.RefMessage != null && requestUiMessage.RefMessage.ID != null)
                    resultUiMessage.RefMessage.ID = requestUiMessage.RefMessage.ID;

                resultUiMessage.Description = new DescriptionType();

                Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_PlanRequestParameters(requestUiMessage.DataFile.name,
                                                                                                                             requestUiMessage.RequestOwner.name,
                                                                                                                             requestUiMessage.RequestOwner.locationNo,
                                                                                                                             requestUiMessage.RequestOwner.locationName,
                                                                                                                             requestUiMessage.PlanningParameters.StartTime,
                                                                                                                             requestUiMessage.PlanningParameters.RunTime == null ? null : requestUiMessage.PlanningParameters.RunTime.maxValue,
                                                                                                                             requestUiMessage.PlanningParameters.RunTime == null ? string.Empty : requestUiMessage.PlanningParameters.RunTime.completion.ToString(),
                                                                                                                             requestUiMessage.PlanningParameters.CustOrderTrace,
                                                                                                                             requestUiMessage.PlanningParameters.FixProdOrder,
                                                                                                                             requestUiMessage.PlanningParameters.UseCurrentState,                                                                                                                            
                                                                                                                             requestUiMessage.PlanningParameters.ObjectiveFunction == null ? string.Empty : requestUiMessage.PlanningParameters.ObjectiveFunction.type.ToString(),
                                                                                                                             requestUiMessage.PlanningParameters.DetailedScheduleDuration.value,
                                                                                                                             requestUiMessage.RefMessage == null ? null : requestUiMessage.RefMessage.ID));

                Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_CplexParameters(settings.CplexParameters.TempFilePath,
                                                                                                                        settings.CplexParameters.UseTempFileCompression,
                                                                                                                        settings.CplexParameters.IntegralityTolerance,
                                                                                                                        settings.CplexParameters.MaxMemoryLimit,
                                                                                                                        settings.CplexParameters.NumberOfCPUs,
                                                                                                                        settings.CplexParameters.MipEmphasis.ToString()));

                Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_ReqMsgProcessStarted);
                // The response names the log file taken from the context, so the requester can
                // find the run's log.
                resultUiMessage.LogFile.name = contextInfo.LogFileName;
                dataLoader.ProcessorContextInfo = contextInfo;
                // The data source must be initiated before its block list is read. The loop below
                // depends on this call having run first.
                dataLoader.InitiateDataSource();
                bool isInvalidData = false;

                OptimizerCaller optimizerCaller = new OptimizerCaller();
                optimizerCaller.ProcessorContextInfo = contextInfo;

                Demand[] demands = null;
                System.Collections.Hashtable materials = null;

                // Blocks are handled in the order the loader lists them. Materials uses
                // optimizerCaller.Suppliers, so it gets whatever Suppliers holds when its block is
                // reached. Demands are kept aside and only merged into materials after the loop.
                for (int i = 0; i < dataLoader.GetDataBlockElements().Length; i++)
                {
                    object dataBlock = dataLoader.GetData((dataLoader.GetDataBlockElements()[i].BlockName));

                    // After the first invalid block, isInvalidData stays true. Every later block
                    // is still fetched and checked, but none is built. The optimizer's objects are
                    // cleared for each invalid block.
                    if (!dataLoader.IsDataValid)
                    {
                        isInvalidData = true;
                        optimizerCaller.ClearObjects();
                    }

                    if (!isInvalidData)
                    {
                        string blockName = dataLoader.GetDataBlockElements()[i].BlockName;

                        // Names are matched exactly and case-sensitively, and a block with any
                        // other name is read but ignored.
                        if (blockName.Equals("Customers"))
                            optimizerCaller.Customers = dataLoader.CreateCustomers(dataBlock);
                        else if (blockName.Equals("Demands"))
                            demands = dataLoader.CreateDemands(dataBlock);
                        else if (blockName.Equals("InterlocationLinks"))
                            optimizerCaller.LocationLinks = dataLoader.CreateLocationLinks(dataBlock);
                        else if (blockName.Equals("OffTimeCalendars"))
                            optimizerCaller.Calendars = dataLoader.CreateOffTimeCalendars(dataBlock);
                        else if (blockName.Equals("Suppliers"))
                            optimizerCaller.Suppliers = dataLoader.CreateSuppliers(dataBlock);
                        else if (blockName.Equals("Materials"))
                            materials = dataLoader.CreateMaterials(dataBlock, optimizerCaller.Suppliers);
                        else if (blockName.Equals("Resources"))
                            optimizerCaller.Resources = dataLoader.CreateResources(dataBlock);
                        else if (blockName.Equals("Operations"))
                            optimizerCaller.Operations = dataLoader.CreateOperations(dataBlock);
                        else if (blockName.Equals("Routes"))
                            optimizerCaller.Routes = dataLoader.CreateRoutes(dataBlock);
                        else if (blockName.Equals("Shifts"))
                            optimizerCaller.Shifts = dataLoader.CreateShifts(dataBlock);
                        else if (blockName.Equals("Workstations"))
                            optimizerCaller.Workstations = dataLoader.CreateWorkstations(dataBlock);
                        else if (blockName.Equals("FixedProdOrders"))
                            optimizerCaller.ProductionOrders = requestUiMessage.PlanningParameters.FixProdOrder ? dataLoader.CreatePlannedProductionOrders(dataBlock) : null;
                    }               
                }

                // This runs even when the data was invalid. Either argument is still null if its
                // block was never built.
                DataProcessor.AddDemandsToMaterials(demands, materials);
                optimizerCaller.Materials = materials;

                // Invalid data ends the request as failed without a consistency check or an
                // optimizer run.
                if (isInvalidData)
                {                    
                    resultUiMessage.ResponseStatus.value = ResponseType.failed;
                    resultUiMessage.Description.text = StringResources.NeoPlanRequestProcessor_ReqProcessManager_InvalidDataExists;
                }
                else
                {
                    Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_ModelDataValidated);

                    if (optimizerCaller.CheckConsistency())
                    {
                        Model optimizationModel = new Model();
                        optimizationModel.LocationId = requestUiMessage.RequestOwner.locationNo;

                        // A null StartTime becomes "" so the length test below can run.
                        // Surrounding spaces are trimmed first.
                        string planStartTime = requestUiMessage.PlanningParameters.StartTime == null ? "" : requestUiMessage.PlanningParameters.StartTime.Trim();

                        // Only a twelve-character value is parsed: two digits for day, two for
                        // month, four for year, two for hour and two for minute. Any other length
                        // leaves PlanStartDate unset. Twelve non-digit characters make ParseExact
                        // throw, which the catch turns into an Error response.
                        if (planStartTime.Length == 12)
                            optimizationModel.PlanStartDate = DateTime.ParseExact(planStartTime, "ddMMyyyyHHmm", null);

                        // A missing RunTime passes null, and Convert.ToInt32 returns 0 for null.
                        optimizationModel.MaxRunTime = Convert.ToInt32(requestUiMessage.PlanningParameters.RunTime == null ? null : requestUiMessage.PlanningParameters.RunTime.maxValue);

                        // The first else pairs with the inner if, so any completion other than
                        // optimal gives FeasibleSchedule. The second else pairs with the outer if
                        // and applies only when RunTime is missing.
                        if (requestUiMessage.PlanningParameters.RunTime != null)
                            if (requestUiMessage.PlanningParameters.RunTime.completion == completionType.optimal)
                                optimizationModel.CompletionType = OptimizationCompletionType.OptimalSchedule;
                            else
                                optimizationModel.CompletionType = OptimizationCompletionType.FeasibleSchedule;
                        else
                            optimizationModel.CompletionType = OptimizationCompletionType.NotSpecified;

                        optimizationModel.DetailedScheduleDuration = Convert.ToInt32(requestUiMessage.PlanningParameters.DetailedScheduleDuration.value);
                        optimizationModel.IsCustomerBasedSchedule = requestUiMessage.PlanningParameters.CustOrderTrace;

                        // Both a missing objective function and an unlisted value map to
                        // NotSpecified.
                        if (requestUiMessage.PlanningParameters.ObjectiveFunction != null)
                            switch (requestUiMessage.PlanningParameters.ObjectiveFunction.type)
                            {
                                case ObjectFuncType.NotSpecified:
                                    optimizationModel.ObjectiveFunction = ObjectiveFunctionType.NotSpecified;
                                    break;
                                case ObjectFuncType.TotalCost:
                                    optimizationModel.ObjectiveFunction = ObjectiveFunctionType.TotalCost;
                                    break;
                                case ObjectFuncType.CompletionTime:
                                    optimizationModel.ObjectiveFunction = ObjectiveFunctionType.CompletionTime;
                                    break;
                                default:
                                    optimizationModel.ObjectiveFunction = ObjectiveFunctionType.NotSpecified;
                                    break;
                            }
                        else
                            optimizationModel.ObjectiveFunction = ObjectiveFunctionType.NotSpecified;

                        optimizationModel.FixProductionOrder = requestUiMessage.PlanningParameters.FixProdOrder;
                        optimizationModel.UseCurrentState = requestUiMessage.PlanningParameters.UseCurrentState;
                        // These four values come from processor configuration, not from the
                        // request.
                        optimizationModel.IdleSetupGroupId = settings.IdleSetupGroupId;
                        optimizationModel.ContextInfo = contextInfo;
                        optimizationModel.CplexParameters = settings.CplexParameters;
                        optimizationModel.CompanyCode = settings.CompanyInfo.CompanyCode;
                        optimizationModel.OrderIdForMakeToStock = settings.OrderIdForMakeToStock;

                        Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_OptimizerStarting);
                        OptimizationResultType optimizationResultType = optimizerCaller.RunOptimizer(optimizationModel);
                        Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_OptimizerCompleted(optimizationResultType.ToString()));

                        IPlanDataWriter planDataWriter = PlanDataWriterFactory.CreatePlanDataWriter();
                        planDataWriter.ProcessorContextInfo = contextInfo;

                        // Schedule, material, stock, alert, performance and shipment data are
                        // collected only for an Optimal or Feasible result. For any other result
                        // the writer gets only the data-integrity alerts.
                        if (optimizationResultType == OptimizationResultType.Optimal || optimizationResultType == OptimizationResultType.Feasible)
                        {
                            planDataWriter.ScheduleData = optimizerCaller.GetScheduleData();
                            planDataWriter.MaterialRequirementData = optimizerCaller.GetMaterialRequirementData();
                            planDataWriter.StockForecastData = optimizerCaller.GetStockForecastData();
                            planDataWriter.PlanAlertData = optimizerCaller.GetPlanAlertData();
                            planDataWriter.PlanPerformanceData = optimizerCaller.GetPlanPerformanceData();
                            planDataWriter.DemandShipmentData = optimizerCaller.GetDemandShipmentData();
                        }

                        planDataWriter.DataIntegrityAlertData = optimizerCaller.GetDataIntegrityAlertData();
                        // Write runs for every optimizer result once the consistency check has
                        // passed. recordId is the queue message ID in Xml mode and the reference
                        // ID otherwise.
                        planDataWriter.Write(recordId);

                        ProcessCompletionType planDataWriterStatus = planDataWriter.Status;

                        // Once a schedule exists, the response also depends on the writer.
                        // Successful gives success, while Warning and any other writer status give
                        // failed. All three branches report the writer's SourceName as the data
                        // file.
                        if (optimizationResultType == OptimizationResultType.Optimal || optimizationResultType == OptimizationResultType.Feasible)
                        {
                            if (planDataWriterStatus.Equals(ProcessCompletionType.Successful))
                            {
                                resultUiMessage.ResponseStatus.value = ResponseType.successful;
                                resultUiMessage.DataFile.name = planDataWriter.SourceName;
                                resultUiMessage.Description.text = StringResources.NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgProcessSuccessful;
                            }
                            else if (planDataWriterStatus.Equals(ProcessCompletionType.Warning))
                            {
                                resultUiMessage.ResponseStatus.value = ResponseType.failed;
                                resultUiMessage.DataFile.name = planDataWriter.SourceName;
                                resultUiMessage.Description.text = planDataWriter.StatusDescription;
                            }
                            else
                            {
                                resultUiMessage.ResponseStatus.value = ResponseType.failed;
                                resultUiMessage.DataFile.name = planDataWriter.SourceName;
                                resultUiMessage.Description.text = StringResources.NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgProcessFailed;
                            }
                        }
                        else if (optimizationResultType == OptimizationResultType.Infeasible)
                        {
                            resultUiMessage.ResponseStatus.value = ResponseType.infeasible;
                            resultUiMessage.Description.text = StringResources.NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgInfeasibleSolution;
                        }
                        else
                        {
                            // For example, the description reads "OptimizationResultType: "
                            // followed by the result name, then ", Description: " and the
                            // optimizer's error text.
                            resultUiMessage.ResponseStatus.value = ResponseType.failed;
                            resultUiMessage.Description.text = string.Format("OptimizationResultType: {0}, Description: {1}", optimizationResultType.ToString(), optimizerCaller.ErrorDescription);
                        }
                    }
                    else
                    {
                        resultUiMessage.ResponseStatus.value = ResponseType.failed;
                        resultUiMessage.Description.text = StringResources.NeoPlanRequestProcessor_ReqProcessManager_ModelDataInconsistent;
                    }
                }

                // This completion entry is skipped when an exception escapes the steps above.
                Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_ReqMsgProcessCompleted);
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so the caller always gets a response
                // message back from this method. A response already built says Error, with the
                // failure as its description.
                Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_ReqMsgProcessError(ex.ToString()), "NeoRequestProcessorLog", 0, 0, Severity.Error, string.Empty, null);

                // Description is created after ResponseStatus, so a non-null Description
                // guarantees ResponseStatus is set as well. An exception raised after the response
                // exists but before its Description leaves the status untouched.
                if (resultUiMessage != null && resultUiMessage.Description != null)
                {
                    resultUiMessage.ResponseStatus.value = ResponseType.Error;
                    resultUiMessage.Description.text = StringResources.NeoPlanRequestProcessor_ReqProcessManager_ReqMsgProcessError(ex.Message);
                }
            }
            finally
            {
                // The move happens after success, failure and error alike, so the InProcess folder
                // is emptied after each request. If the copy never happened, the path is still
                // empty and the move throws. That exception is caught and only logged.
                if (settings != null && settings.DataSource == DataSourceType.Xml)
                {
                    try
                    {
                        MoveInputFileToProcessedFolder(moduleStartInputFilePath, settings.XmlDataSourcePath);
                    }
                    catch (Exception ex)
                    {
                        Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_ProcessedFileMoveError(moduleStartInputFilePath, ex.Message), "NeoRequestProcessorLog", 0, 0, Severity.Error, string.Empty, null);
                    }
                }

                // This is reached when the body cast, settings, loader creation or the input copy
                // threw before the response was built.
                if (resultUiMessage == null)
                    Common.WriteLog(contextInfo, StringResources.NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgNotCreated, "NeoRequestProcessorLog", 0, 0, Severity.Error, string.Empty, null);

                // XmlMessageFormatter serializes the response as XML for the NeoResponseMessage
                // type. Setting CorrelationId to the request's ID lets the receiver match each
                // reply to its request.
                resultQueueMessage = new Message(resultUiMessage, new XmlMessageFormatter(new Type[] { typeof(NeoResponseMessage) }));
                resultQueueMessage.CorrelationId = requestQueueMessage.Id;
            }

            return resultQueueMessage;
        }        
    }    
}
