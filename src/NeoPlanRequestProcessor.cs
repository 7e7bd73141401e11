/*
 * Runs as a Windows service that polls a request queue on a timer and handles at most one plan
 * request per tick. Each tick first answers copies left on the process queue with error responses.
 * It then receives a request, parks a copy of it on the process queue, hands it to
 * RequestProcessManager, sends the result to the response queue and removes the copy. The process
 * journal queue is trimmed once a configured number of minutes has passed. The working flag keeps
 * ticks from overlapping, and stopEventSet with stopSignalTime let OnStop turn away ticks
 * signalled after the stop.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.ServiceProcess;
using System.IO;
using System.Xml.Serialization;
using System.Messaging;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MideVio.Neo.DataAccess;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;
using MideVio.Neo.QueueMessage;
using MideVio.Neo.OptimizerController;

namespace MideVio.Neo.PlanRequestProcessor
{
    public class NeoPlanRequestProcessor : System.ServiceProcess.ServiceBase
    {
        /// <summary>
        /// Serves both as the ServiceName and as the event log source for every event log entry
        /// WriteToLog makes.
        /// </summary>
        private const string eventSourceName = "NeoPlanRequestProcessor";

        /// <summary>
        /// Fallback tick interval in milliseconds, used by OnStart when the configured
        /// RequestProcessorTimerInterval cannot be read.
        /// </summary>
        private const double defaultTimerInterval = 20000d;

        private System.ComponentModel.Container components = null;

        private System.ServiceProcess.ServiceController serviceControllerRequestProcessor;

        private System.Timers.Timer timer;
        
        /// <summary>
        /// Set by OnStop; timer_Elapsed ignores ticks whose signal time is later than this.
        /// </summary>
        private DateTime stopSignalTime;

        /// <summary>
        /// Starts at DateTime.MinValue, so the first tick that reaches CleanupProcessJournalQueue
        /// trims the journal queue.
        /// </summary>
        private DateTime lastQueueCleanupTime;
        #region QueuePaths
        string requestQueuePath = null;
        string processQueuePath = null;
        string responseQueuePath = null;
        #endregion

        private bool stopEventSet = false;

        /// <summary>
        /// True while a tick is running; System.Timers.Timer can raise Elapsed again on another
        /// thread, and timer_Elapsed skips any tick that arrives while this is set.
        /// </summary>
        private bool working = false;
        
        private ProcessorSettings processorSettings = null;

        public NeoPlanRequestProcessor()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // Queue paths and processor settings are read once here and stay fixed for the life of
            // the service.
            getQueuePaths();
            processorSettings = ProcessorConfigurationView.GetProcessorSettings();
        }

        static void Main()
        {
            System.ServiceProcess.ServiceBase[] NeoRequestProcessor = new System.ServiceProcess.ServiceBase[] { new NeoPlanRequestProcessor() };
            System.ServiceProcess.ServiceBase.Run(NeoRequestProcessor);
        }

        private void InitializeComponent()
        {
            this.serviceControllerRequestProcessor = new System.ServiceProcess.ServiceController();
            this.timer = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.timer)).BeginInit();
            // 
            // serviceControllerRequestProcessor
            // 
            // Its ServiceName is not set: the setter throws NotImplementedException under Mono,
            // and nothing uses the controller.
            // 
            // timer
            // 
            this.timer.Enabled = false;
            this.timer.Interval = 10000; //miliseconds
            this.timer.Elapsed += new System.Timers.ElapsedEventHandler(this.timer_Elapsed);
            // 
            // NeoRequestProcessor
            // 
            this.ServiceName = eventSourceName;
            ((System.ComponentModel.ISupportInitialize)(this.timer)).EndInit();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        protected override void OnStart(string[] args)
        {
            // Passing !AutoLog writes to the event log only when ServiceBase is not already
            // logging start and stop itself.
            WriteToLog(StringResources.NeoProcessors_Service_OnStart(this.ServiceName), !this.AutoLog, null, Severity.Information);

            // Any failure reading the configured interval, including a missing entry, falls back
            // to defaultTimerInterval and is logged as a warning.
            try
            {
                timer.Interval = ProcessorConfigurationView.GetTimerIntervalData("RequestProcessorTimerInterval").Interval;
            }
            catch (Exception ex)
            {
                timer.Interval = defaultTimerInterval;
                WriteToLog(StringResources.NeoProcessors_Service_InvalidConfigDataTimerInterval("RequestProcessorTimerInterval", defaultTimerInterval.ToString()) + " - " + ex.Message, true, null, Severity.Warning);
            }

            // The timer stays disabled from InitializeComponent until here, so no tick runs before
            // the interval has been set.
            timer.Enabled = true;

            RequestProcessManager.CleanInProcessFolder(processorSettings.XmlDataSourcePath);
        }

        /// <summary>
        /// Fired when the service is stopped.
        /// </summary>
        protected override void OnStop()
        {
            WriteToLog(StringResources.NeoProcessors_Service_OnStop(this.ServiceName), !this.AutoLog, null, Severity.Information);

            // A tick that is already running is not interrupted; ProcessMessage checks this flag
            // after parking its copy and returns early, and CleanupProcessQueue later turns that
            // copy into an error response.
            stopEventSet = true;
            stopSignalTime = DateTime.Now;

            timer.Enabled = false;
        }

        /// <summary>
        /// It waits up to 30 seconds on the request queue, and an IOTimeout from an empty queue
        /// ends the call without logging. The copy sent to the process queue is a recovery record;
        /// it is removed only after the response has been sent, so a failure or stop in between
        /// leaves it for CleanupProcessQueue on a later tick.
        /// </summary>
        private void ProcessMessage()
        {
            InstanceContextInfo contextInfo = null;

            MessageQueue reqMQ = null;
            MessageQueue processMQ = null;
            MessageQueue resMQ = null;

            try
            {
                //Message Consuming:
                reqMQ = new MessageQueue(requestQueuePath);
                reqMQ.Formatter = new System.Messaging.XmlMessageFormatter(new Type[] { typeof(MideVio.Neo.QueueMessage.NeoRequestMessage) });
                Message reqMessage = reqMQ.Receive(new TimeSpan(0, 0, 30));
                NeoRequestMessage reqMsg = (NeoRequestMessage)reqMessage.Body;

                // Each backslash in the message id becomes '#' so the id can serve as a file name,
                // giving one log file per request; CleanupProcessQueue builds the same name from
                // the copy's CorrelationId.
                string logPath = processorSettings.LogFilePath + reqMessage.Id.Replace("\\", "#") + ".log";

                contextInfo = new InstanceContextInfo(logPath, reqMessage.Id, reqMsg.RequestOwner.name, reqMsg.RequestOwner.locationName, reqMsg.RequestOwner.locationNo);
                
                // Settings are read again here rather than taken from processorSettings; only the
                // database data source carries the planning operation id from RefMessage.
                if (ProcessorConfigurationView.GetProcessorSettings().DataSource == DataSourceType.Database)
                    contextInfo.PlanningOperationId = reqMsg.RefMessage.ID;

                WriteToLog(StringResources.NeoPlanRequestProcessor_RequestProcessor_ReqMsgReceived, true, contextInfo, Severity.Information);

                processMQ = new MessageQueue(processQueuePath); 
                processMQ.MessageReadPropertyFilter.CorrelationId = true;

                Message processMessage = new Message(reqMsg, new System.Messaging.XmlMessageFormatter(new Type[] { typeof(MideVio.Neo.QueueMessage.NeoRequestMessage) }));
                // The copy's CorrelationId holds the request's id so that CleanupProcessQueue can
                // address an error response to the original request.
                processMessage.CorrelationId = reqMessage.Id;

                processMQ.Send(processMessage);

                // The copy's id is kept so the copy can be removed from the process queue once the
                // response is sent.
                String pmID = processMessage.Id;
                
                processMQ.Close();
                reqMQ.Close();

                // On stop the request stays parked on the process queue instead of being
                // processed.
                if (stopEventSet)
                    return;

                //Message Processing:
                WriteToLog(StringResources.NeoPlanRequestProcessor_RequestProcessor_ReqProcessBegins, true, contextInfo, Severity.Information);

                Message resMessage = RequestProcessManager.ProcessPlanRequest(reqMessage, contextInfo);

                NeoResponseMessage responseMessage = resMessage.Body as NeoResponseMessage;
                // A response body that is not a NeoResponseMessage is logged with an empty
                // description.
                WriteToLog(StringResources.NeoPlanRequestProcessor_RequestProcessor_ReqProcessCompleted(responseMessage == null ? string.Empty : responseMessage.Description.text), true, contextInfo, Severity.Information);
                
                //Response Publishing
                resMQ = new MessageQueue(responseQueuePath);
                resMQ.MessageReadPropertyFilter.CorrelationId = true;
                resMQ.Send(resMessage);

                // After this entry the copy is received by its id with a 3-second wait, which
                // removes it from the process queue.
                WriteToLog(StringResources.NeoPlanRequestProcessor_RequestProcessor_ResMsgSent(resMessage == null ? string.Empty : resMessage.Id), true, contextInfo, Severity.Information);

                //Delete the message on the recovery queue
                processMQ.ReceiveById(pmID,new TimeSpan(0,0,3));
            }
            catch (MessageQueueException msgQueueEx)
            {
                // IOTimeout means no request arrived within 30 seconds, the normal idle case, so
                // it is not logged.
                if (msgQueueEx.MessageQueueErrorCode != MessageQueueErrorCode.IOTimeout)
                    WriteToLog(StringResources.NeoPlanRequestProcessor_RequestProcessor_MsgQueueError(msgQueueEx.ToString()), true, contextInfo, Severity.Error);
            }
            catch (Exception ex)
            {
                WriteToLog(StringResources.NeoPlanRequestProcessor_RequestProcessor_ReqProcessError(ex.Message), true, contextInfo, Severity.Error);
            }
            finally
            {
                if (reqMQ != null)
                    reqMQ.Close();
                reqMQ = null;

                if (processMQ != null)
                    processMQ.Close();
                processMQ = null;

                if (resMQ != null)
                    resMQ.Close();
                resMQ = null;

                contextInfo = null;
            }
        }

        private void getQueuePaths()
        {
            requestQueuePath = ProcessorConfigurationView.GetMsmqData("RequestQueuePath").Path;
            processQueuePath = ProcessorConfigurationView.GetMsmqData("ProcessQueuePath").Path;
            responseQueuePath = ProcessorConfigurationView.GetMsmqData("ResponseQueuePath").Path;
        }

        /// <summary>
        /// Writes to the event log only when asked, then to the shared log through Common.WriteLog;
        /// if that call throws, its message goes to the event log instead, so the exception does
        /// not reach the caller.
        /// </summary>
        private void WriteToLog(string msg, bool writeToEventLog, InstanceContextInfo contextInfo, Severity severity )
        {
            if (writeToEventLog)
                EventLog.WriteEntry(eventSourceName, msg);

            try
            {
                Common.WriteLog(contextInfo, msg, "NeoRequestProcessorLog", 0, 0, severity, string.Empty, null);
            }
            catch (Exception ex)
            {
                EventLog.WriteEntry(eventSourceName, ex.Message);
            }
        }

        private void CleanupProcessJournalQueue()
        {
            // Runs only once QueueCleanupInterval minutes have passed since the last successful
            // cleanup; with an interval of 60, a tick 59 minutes after the last cleanup does
            // nothing and one 61 minutes after trims the queue.
            if( lastQueueCleanupTime.AddMinutes( processorSettings.QueueCleanupInterval ).CompareTo( DateTime.Now ) < 0 )
            {
                try
                {
                    // The ;JOURNAL suffix addresses the journal of the process queue rather than
                    // the queue itself.
                    string processQueuePathWithJournal = this.processQueuePath + ";JOURNAL";

                    // Cleanup Process Journal Queue
                    QueueManager.CleanupQueue(
                        processQueuePathWithJournal,
                        processorSettings.MaxNumberOfMessagesToKeepInQueue
                        );

                    // Updated only on success, so a failed cleanup is tried again on the next
                    // tick.
                    lastQueueCleanupTime = DateTime.Now;
                }
                catch (Exception ex)
                {
                    WriteToLog(ex.Message, true, null, Severity.Error);
                }
            }
        }

        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (stopEventSet == true)
            {
                // Only ticks signalled after the stop are ignored; one signalled just before it
                // still runs.
                if (DateTime.Compare(stopSignalTime, e.SignalTime) < 0)
                {
                    return;
                }
            }

            if (working == false)
            {
                try
                {
                    this.working = true;
                    
                    // Each tick first answers any copies left on the process queue by earlier
                    // ticks, then handles one request, then trims the journal.
                    QueueManager.CleanupProcessQueue( processQueuePath, responseQueuePath );
                    ProcessMessage();
                    CleanupProcessJournalQueue();
                }
                finally
                {
                    this.working = false;
                }
            }
        }
    }
}
