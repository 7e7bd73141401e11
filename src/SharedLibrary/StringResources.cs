/*
 * Builds the fixed English texts that the services write to their logs and put into responses.
 * Texts without values are read-only properties that return a literal. Texts with values are
 * methods that pass their arguments, in parameter order, to string.Format. No state is kept, so
 * every call builds a new string from its arguments alone.
 */
namespace MideVio.Neo.SharedLibrary
{
    /// <summary>
    /// Texts of the log entries and responses.
    /// </summary>
    public class StringResources
    {
        /// <summary>Service started.</summary>
        public static string NeoProcessors_Service_OnStart(string serviceName)
        {
            // For example, "Svc1" gives "Service Svc1 is starting.". A null argument is formatted
            // as an empty string.
            return string.Format("Service {0} is starting.", serviceName);
        }

        /// <summary>Service stopped.</summary>
        public static string NeoProcessors_Service_OnStop(string serviceName)
        {
            // Same shape as the start text, so "Svc1" gives "Service Svc1 is stopping.".
            return string.Format("Service {0} is stopping.", serviceName);
        }

        /// <summary>Timer interval setting unreadable.</summary>
        public static string NeoProcessors_Service_InvalidConfigDataTimerInterval(string settingName, string defaultInterval)
        {
            // The default interval arrives already as a string and the text appends "ms", so it
            // should be a millisecond count. For example, ("Interval", "60000") gives "... could
            // not be read; 60000 ms is used.".
            return string.Format("Timer interval setting {0} could not be read; {1} ms is used.", settingName, defaultInterval);
        }

        /// <summary>Request received.</summary>
        public static string NeoPlanRequestProcessor_RequestProcessor_ReqMsgReceived
        {
            // Properties need no arguments and return the same literal on every get.
            get { return "Plan request message received."; }
        }

        /// <summary>Request processing begins.</summary>
        public static string NeoPlanRequestProcessor_RequestProcessor_ReqProcessBegins
        {
            get { return "Plan request processing begins."; }
        }

        /// <summary>Request processing completed.</summary>
        public static string NeoPlanRequestProcessor_RequestProcessor_ReqProcessCompleted(string description)
        {
            // The description follows the colon as passed. An empty description leaves the text
            // ending in "completed: ".
            return string.Format("Plan request processing completed: {0}", description);
        }

        /// <summary>Response sent.</summary>
        public static string NeoPlanRequestProcessor_RequestProcessor_ResMsgSent(string messageId)
        {
            return string.Format("Response message {0} sent.", messageId);
        }

        /// <summary>Queue error.</summary>
        public static string NeoPlanRequestProcessor_RequestProcessor_MsgQueueError(string error)
        {
            // The error text is appended unchanged after "Message queue error: ".
            return string.Format("Message queue error: {0}", error);
        }

        /// <summary>Request processing error.</summary>
        public static string NeoPlanRequestProcessor_RequestProcessor_ReqProcessError(string error)
        {
            // Same pattern as the queue error, with a different prefix.
            return string.Format("Plan request processing error: {0}", error);
        }

        /// <summary>Journal queue trimmed.</summary>
        public static string NeoPlanRequestProcessor_QueueManager_CleanupCompleted(string queuePath, int count)
        {
            // The count is formatted without digit grouping, and the text always uses the plural.
            // For example, ("q1", 1) gives "Queue q1 cleaned up: 1 old messages removed.".
            return string.Format("Queue {0} cleaned up: {1} old messages removed.", queuePath, count);
        }

        /// <summary>Queue cleanup failed.</summary>
        public static string NeoPlanRequestProcessor_QueueManager_QueueCleanupError(string queuePath, string error)
        {
            return string.Format("Queue {0} could not be cleaned up: {1}", queuePath, error);
        }

        /// <summary>Unfinished request answered with an error.</summary>
        public static string NeoPlanRequestProcessor_QueueManager_UnfinishedProcessMessageDeleted(string requestId)
        {
            // The request id is inserted between "Plan request" and "did not finish".
            return string.Format("Plan request {0} did not finish; its recovery copy was deleted.", requestId);
        }

        /// <summary>InProcess folder cleaned.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_InProcessFolderCleaned(int count, string folder)
        {
            // The count comes first and the folder second, matching the parameter order. For
            // example, (2, "InProcess") gives "2 files left in InProcess were deleted.".
            return string.Format("{0} files left in {1} were deleted.", count, folder);
        }

        /// <summary>The request's parameters.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_PlanRequestParameters(string dataFile, string ownerName, string locationNo, string locationName, string startTime, string maxRunTime, string completion, bool custOrderTrace, bool fixProdOrder, bool useCurrentState, string objectiveFunction, string detailedScheduleDuration, string refMessageId)
        {
            // The thirteen placeholders, {0} to {12}, follow the parameters one for one. The bool
            // flags print as True or False. The location number comes before the location name
            // both here and in the parameter list, so changing one order without the other would
            // mislabel the values.
            return string.Format("Plan request parameters: DataFile={0}, Owner={1}, LocationNo={2}, LocationName={3}, StartTime={4}, MaxRunTime={5}, Completion={6}, CustOrderTrace={7}, FixProdOrder={8}, UseCurrentState={9}, ObjectiveFunction={10}, DetailedScheduleDuration={11}, RefMessageId={12}",
                dataFile, ownerName, locationNo, locationName, startTime, maxRunTime, completion, custOrderTrace, fixProdOrder, useCurrentState, objectiveFunction, detailedScheduleDuration, refMessageId);
        }

        /// <summary>The optimizer parameters.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_CplexParameters(string tempFilePath, bool useTempFileCompression, double integralityTolerance, int maxMemoryLimit, int numberOfCPUs, string mipEmphasis)
        {
            // The double is formatted with the current culture's default format. For example,
            // 0.00001 prints as "1E-05", and some cultures use a comma as the decimal separator.
            return string.Format("Optimizer parameters: TempFilePath={0}, UseTempFileCompression={1}, IntegralityTolerance={2}, MaxMemoryLimit={3}, NumberOfCPUs={4}, MipEmphasis={5}",
                tempFilePath, useTempFileCompression, integralityTolerance, maxMemoryLimit, numberOfCPUs, mipEmphasis);
        }

        /// <summary>Processing started.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ReqMsgProcessStarted
        {
            get { return "Reading model data."; }
        }

        /// <summary>Model data valid.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ModelDataValidated
        {
            get { return "Model data read and validated."; }
        }

        /// <summary>Optimizer starting.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_OptimizerStarting
        {
            get { return "Optimizer starting."; }
        }

        /// <summary>Optimizer completed.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_OptimizerCompleted(string result)
        {
            // The result is followed by a period. For example, "Feasible" gives "Optimizer
            // completed: Feasible.".
            return string.Format("Optimizer completed: {0}.", result);
        }

        /// <summary>Plan written.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgProcessSuccessful
        {
            get { return "Plan created and written successfully."; }
        }

        /// <summary>Plan not written.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgProcessFailed
        {
            get { return "Plan could not be written."; }
        }

        /// <summary>No feasible plan.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgInfeasibleSolution
        {
            get { return "No feasible plan exists for the model data."; }
        }

        /// <summary>Model data inconsistent.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ModelDataInconsistent
        {
            // A fixed text with no record named; the individual missing references are logged
            // separately.
            get { return "Model data is inconsistent: a record refers to a missing record."; }
        }

        /// <summary>Model data invalid.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_InvalidDataExists
        {
            get { return "Model data has invalid data: a field is missing or does not parse."; }
        }

        /// <summary>Processing completed.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ReqMsgProcessCompleted
        {
            get { return "Plan request message processed."; }
        }

        /// <summary>Processing failed.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ReqMsgProcessError(string error)
        {
            // The error follows the colon, as in the other error texts.
            return string.Format("Plan request message processing error: {0}", error);
        }

        /// <summary>Input file not filed.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ProcessedFileMoveError(string fileName, string error)
        {
            // The file name is inserted before the folder phrase and the error after the colon.
            return string.Format("Input file {0} could not be moved to the Processed folder: {1}", fileName, error);
        }

        /// <summary>No response built.</summary>
        public static string NeoPlanRequestProcessor_ReqProcessManager_ResponseMsgNotCreated
        {
            // A fixed text that announces an empty response is being sent.
            get { return "Response message could not be created; an empty response is sent."; }
        }
    }
}
