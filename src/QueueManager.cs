/*
 * Provides two static queue maintenance routines called by the request processor on its timer
 * ticks. CleanupQueue trims a queue to a maximum message count by removing the oldest messages by
 * arrival time. CleanupProcessQueue drains the process queue, where each message is a parked copy
 * of a request whose processing did not finish. For each copy it sends an error response carrying
 * the original request's correlation id to the response queue and writes a log entry.
 */
using System;
using System.Data;
using System.ServiceProcess;
using System.Xml.Serialization;
using System.Messaging;
using Microsoft.Practices.EnterpriseLibrary.Logging;
using MideVio.Neo.DataAccess;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;
using MideVio.Neo.QueueMessage;

namespace MideVio.Neo.PlanRequestProcessor
{
	public class QueueManager
	{
        /// <summary>
        /// Errors are logged and rethrown as ApplicationException, so the caller must catch them.
        /// </summary>
        public static void CleanupQueue(string queuePath, int maxMessageCount)
        {
            MessageQueue tempMq = null;

            try
            {
                tempMq = new MessageQueue(queuePath);
                // ArrivedTime is not read by default, so the filter must be set before
                // GetAllMessages for the sort below to have real times.
                tempMq.MessageReadPropertyFilter.ArrivedTime = true;

                // GetAllMessages reads a snapshot of the queue without removing anything.
                Message[] messages = tempMq.GetAllMessages();

                int msgCount = messages.Length;

                if (msgCount > 0)
                {
                    // A queue at or below the limit is left untouched.
                    if (msgCount > maxMessageCount)
                    {
                        // Compose data table
                        DataTable dt = new DataTable();
                        dt.Columns.Add("MessageID", Type.GetType("System.String"));
                        dt.Columns.Add("ArrivedTime", Type.GetType("System.DateTime"));

                        for (int i = 0; i < msgCount; i++)
                        {
                            DataRow dr = dt.NewRow();
                            dr["MessageID"] = messages[i].Id;
                            dr["ArrivedTime"] = messages[i].ArrivedTime;
                            dt.Rows.Add(dr);
                        }

                        // Sorting by ArrivedTime
                        DataView dtView = dt.DefaultView;
                        // Ascending order puts the oldest messages first, so the loop deletes from
                        // the front; with 120 messages and a limit of 100, iter runs from 0 to 19
                        // and the 20 oldest are received.
                        dtView.Sort = "ArrivedTime ASC";

                        // Deleting old messages
                        int count = msgCount;
                        int iter = 0;
                        while (count > maxMessageCount)
                        {
                            string messageID = dtView[iter]["MessageID"].ToString();
                            // Receiving by id with a zero timeout removes the message; if it is
                            // already gone, the exception ends the loop and goes to the catch.
                            ReceiveMessage(tempMq, messageID);

                            iter++;
                            count--;
                        }

                        if( iter > 0 )
                            Common.WriteLog(null, StringResources.NeoPlanRequestProcessor_QueueManager_CleanupCompleted(queuePath, iter), "NeoRequestProcessorLog", 0, 0, Severity.Information, string.Empty, null);
                    }

                    messages = null;
                }
            }
            catch (Exception ex)
            {
                string strException = StringResources.NeoPlanRequestProcessor_QueueManager_QueueCleanupError(queuePath, ex.Message);
                Common.WriteLog(null, strException, "NeoRequestProcessorLog", 0, 0, Severity.Error, string.Empty, null);
                throw new ApplicationException(strException);
            }
            finally
            {
                if (tempMq != null)
                    tempMq.Close();
            }
        }

        private static Message ReceiveMessage(MessageQueue mq, string msgId)
        {
            return mq.ReceiveById(msgId, TimeSpan.Zero);
        }

        /// <summary>
        /// Every message on the process queue is removed and answered with an error response.
        /// Failures are logged and not rethrown; messages answered before a failure stay answered,
        /// and those not yet reached stay on the queue for the next call.
        /// </summary>
        public static void CleanupProcessQueue( string processQueuePath, string responseQueuePath )
        {
            MessageQueue processMQ = null;
            MessageQueue resMQ = null;

            try
            {
                processMQ = new MessageQueue(processQueuePath);
                processMQ.Formatter = new System.Messaging.XmlMessageFormatter(new Type[] { typeof(MideVio.Neo.QueueMessage.NeoRequestMessage) });
                // CorrelationId must be read because it carries the original request id that the
                // response and the log file name are built from.
                processMQ.MessageReadPropertyFilter.CorrelationId = true;

                NeoRequestMessage neoRequestMsg = null;

                Message[] processMessages = processMQ.GetAllMessages();

                // Settings are loaded and the response queue is opened only when there is
                // something to answer.
                if (processMessages.Length > 0)
                {
                    MideVio.Neo.SharedLibrary.Configuration.ProcessorSettings processorSettings = ProcessorConfigurationView.GetProcessorSettings();
                    string logFilePath = null;
                    string neoVersion = processorSettings.VersionInfo;

                    resMQ = new MessageQueue(responseQueuePath);

                    foreach(Message processMessage in processMessages) 
                    {
                        // The copy is removed from the queue before its response is built.
                        processMQ.ReceiveById(processMessage.Id, TimeSpan.Zero);

                        neoRequestMsg = (NeoRequestMessage)processMessage.Body;

                        // Same naming as in ProcessMessage, the request id with backslashes
                        // replaced by '#', so these entries land in the request's own log file.
                        logFilePath = processorSettings.LogFilePath + processMessage.CorrelationId.Replace("\\", "#") + ".log";

                        NeoResponseMessage responseMessage = new NeoResponseMessage();

                        // Populate DescriptionType.text field
                        responseMessage.Description = new DescriptionType();
                        responseMessage.Description.text = StringResources.NeoPlanRequestProcessor_QueueManager_UnfinishedProcessMessageDeleted(processMessage.CorrelationId);

                        // Populate LogFileType.name field
                        responseMessage.LogFile = new LogFileType();
                        responseMessage.LogFile.name = logFilePath;

                        // Populate MessageInfoType.type field
                        responseMessage.MessageInfo = new MessageInfoType();
                        responseMessage.MessageInfo.type = MessageType.None;
                        responseMessage.MessageInfo.typeSpecified = true;

                        // Populate RequestOwnerType.name, RequestOwnerType.locationName, RequestOwnerType.locationNo fields                
                        responseMessage.RequestOwner = new RequestOwnerType();
                        responseMessage.RequestOwner.name = neoRequestMsg.RequestOwner.name;
                        responseMessage.RequestOwner.locationName = neoRequestMsg.RequestOwner.locationName;
                        responseMessage.RequestOwner.locationNo = neoRequestMsg.RequestOwner.locationNo;

                        // Populate ResponseStatus.value field
                        responseMessage.ResponseStatus = new ResponseTypes();
                        // The response reports Error with MessageType.None, marking the request as
                        // unfinished; the valueSpecified and typeSpecified flags make the XML
                        // serializer write these fields.
                        responseMessage.ResponseStatus.value = ResponseType.Error;
                        responseMessage.ResponseStatus.valueSpecified = true;

                        // Populate Version field
                        responseMessage.Version = neoVersion;

                        // Populate RefMessage fields
                        responseMessage.RefMessage = new RefMessageType();
                        // RefMessage.ID is copied only when the request carried one; otherwise the
                        // response has an empty RefMessage.
                        if (neoRequestMsg.RefMessage != null && neoRequestMsg.RefMessage.ID != null)
                            responseMessage.RefMessage.ID = neoRequestMsg.RefMessage.ID;
                        
                        Message msg = new Message(responseMessage);
                        // Setting CorrelationId to the original request id lets the requester
                        // match this response to its request.
                        msg.CorrelationId = processMessage.CorrelationId;
                        resMQ.Send(msg, "NEO-Unfinished Planning Response");

                        //Write to a log file
                        InstanceContextInfo contextInfo = new InstanceContextInfo(logFilePath, processMessage.CorrelationId, responseMessage.RequestOwner.name, responseMessage.RequestOwner.locationName, responseMessage.RequestOwner.locationNo);
                        Common.WriteLog(contextInfo, responseMessage.Description.text, "NeoRequestProcessorLog", 0, 0, Severity.Information, "Unfinished Plan Request", null);
                    }
                }
            }
            catch (Exception ex)
            {
                Common.WriteLog(null, StringResources.NeoPlanRequestProcessor_QueueManager_QueueCleanupError(processQueuePath, ex.ToString()), "NeoRequestProcessorLog", 0, 0, Severity.Error, string.Empty, null);
            }
            finally
            {
                if (processMQ != null)
                    processMQ.Close();
                processMQ = null;

                if (resMQ != null)
                    resMQ.Close();
                resMQ = null;
            }
        }
    }
}
