/*
 * Runs the plan request service's jobs against queues kept as folders, each test in a new temp
 * folder that becomes the current directory and holds the queue root, so queues, data files and
 * logs start empty. Requests built by CreateRequest reach the service in one of two ways: through
 * the request queue and the non-public ProcessMessage, called by reflection, or handed to
 * RequestProcessManager.ProcessPlanRequest by Process. The tests change fields of the settings
 * object from ProcessorConfigurationView and expect the code under test to act on those changes.
 * Parallel runs are disabled because every test resets the process-wide environment variable and
 * current directory.
 */
using System;
using System.Data.Common;
using System.IO;
using System.Messaging;
using System.Reflection;
using MideVio.Neo.DataAccess;
using MideVio.Neo.PlanRequestProcessor;
using MideVio.Neo.QueueMessage;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace MideVio.Neo.PlanRequestProcessor.Tests
{
    /// <summary>
    /// The service's jobs, run in a folder of their own with the settings of src/App.config.
    /// </summary>
    public class PlanRequestProcessorTests
    {
        /// <summary>
        /// Each queue opens the folder named after the last backslash segment under MSMQ_ROOT, such
        /// as NeoPlanProcess; the journal test builds that folder path by hand.
        /// </summary>
        private const string requestQueuePath = @".\private$\NeoPlanRequest";
        private const string processQueuePath = @".\private$\NeoPlanProcess";
        private const string responseQueuePath = @".\private$\NeoPlanResponse";
        /// <summary>
        /// Read through an absolute path from the build output, so the per-test change of current
        /// directory does not affect it; the theory cases make faulty data by replacing text in it.
        /// </summary>
        private static readonly string sample = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.xml"));
        /// <summary>
        /// Field initializers run before the constructor body, so the constructor's overrides apply
        /// to this object.
        /// </summary>
        private ProcessorSettings settings = ProcessorConfigurationView.GetProcessorSettings();

        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets a folder of its own.
        /// </summary>
        public PlanRequestProcessorTests()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            // MessageQueue reads MSMQ_ROOT in its constructor, so this must be set before any
            // queue is opened.
            Environment.SetEnvironmentVariable("MSMQ_ROOT", Path.Combine(folder, "msmq"));
            Directory.CreateDirectory(Path.Combine(folder, "data"));
            // Relative paths such as data/plan.xml and request.log resolve inside the new folder
            // from here on.
            Environment.CurrentDirectory = folder;
            settings.DataSource = DataSourceType.Xml;
            settings.MaxNumberOfMessagesToKeepInQueue = 100;
        }

        /// <summary>
        /// A null maxRunTime leaves RunTime unset; one theory row relies on this to get the message
        /// for a run time of 0 seconds.
        /// </summary>
        private static NeoRequestMessage CreateRequest(string dataFile, string maxRunTime, string refMessageId)
        {
            NeoRequestMessage request = new NeoRequestMessage();
            request.RequestOwner = new RequestOwnerType();
            request.RequestOwner.name = "Planner";
            request.RefMessage = new RefMessageType();
            request.RefMessage.ID = refMessageId;
            request.DataFile = new DataFileType();
            request.DataFile.name = dataFile;
            request.PlanningParameters = new PlanningParametersType();
            request.PlanningParameters.StartTime = "040120270600";
            if (maxRunTime != null)
            {
                request.PlanningParameters.RunTime = new RunTimeType();
                request.PlanningParameters.RunTime.maxValue = maxRunTime;
            }
            request.PlanningParameters.DetailedScheduleDuration = new DetailedScheduleDurationType();
            return request;
        }

        private static NeoResponseMessage Process(NeoRequestMessage request, string planningOperationId)
        {
            // No queue send happens here, so the Id is given the same "guid\number" form that Send
            // would assign.
            Message message = new Message(request);
            message.Id = Guid.NewGuid() + "\\1";
            // Logs go to request.log in the current folder, which the test for outside data files
            // reads back.
            InstanceContextInfo contextInfo = new InstanceContextInfo("request.log", message.Id, "Planner", null, null);
            contextInfo.PlanningOperationId = planningOperationId;
            Message response = RequestProcessManager.ProcessPlanRequest(message, contextInfo);
            Assert.Equal(message.Id, response.CorrelationId);
            return (NeoResponseMessage)response.Body;
        }

        private static object Invoke(NeoPlanRequestProcessor service, string method, params object[] args)
        {
            // GetMethod gives null for a missing name, which fails here as a
            // NullReferenceException; exceptions thrown by the method arrive wrapped in
            // TargetInvocationException.
            return typeof(NeoPlanRequestProcessor).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, args);
        }

        private static MessageQueue OpenQueue(string path)
        {
            MessageQueue queue = new MessageQueue(path);
            // Received bodies are tried against both types in order, so request and response
            // messages both come back typed.
            queue.Formatter = new XmlMessageFormatter(new Type[] { typeof(NeoRequestMessage), typeof(NeoResponseMessage) });
            return queue;
        }

        [Fact]
        public void StartTakesTheIntervalFromSettingsAndCleansInProcess()
        {
            Directory.CreateDirectory("data/InProcess");
            File.WriteAllText("data/InProcess/left.xml", sample);
            NeoPlanRequestProcessor service = new NeoPlanRequestProcessor();
            // The string array is wrapped in an object array because, passed directly to params
            // object[], it would itself be taken as the argument list and OnStart would get no
            // arguments.
            Invoke(service, "OnStart", new object[] { new string[0] });
            // The timer is read after start and checked after stop, so the checks show both the
            // interval taken from settings and that stopping disables the timer.
            System.Timers.Timer timer = (System.Timers.Timer)typeof(NeoPlanRequestProcessor).GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(service);
            Invoke(service, "OnStop");
            Assert.Equal(5000d, timer.Interval);
            Assert.False(timer.Enabled);
            Assert.Empty(Directory.GetFiles("data/InProcess"));
        }

        [Fact]
        public void GoodXmlRequestIsPlannedAndAnsweredOnTheResponseQueue()
        {
            File.WriteAllText("data/plan.xml", sample);
            Message request = new Message(CreateRequest("plan.xml", "60", "R1"));
            // Send assigns Id to this same Message object, so request.Id can be compared with the
            // response's CorrelationId below.
            OpenQueue(requestQueuePath).Send(request);

            Invoke(new NeoPlanRequestProcessor(), "ProcessMessage");

            // A zero timeout checks the queue once and throws if it is empty, so ProcessMessage
            // must already have sent the response.
            Message response = OpenQueue(responseQueuePath).Receive(TimeSpan.Zero);
            NeoResponseMessage body = (NeoResponseMessage)response.Body;
            Assert.Equal(request.Id, response.CorrelationId);
            Assert.Equal(ResponseType.successful, body.ResponseStatus.value);
            Assert.Equal(Path.Combine("data", "InProcess", "plan.xml"), body.InputDataFile.name);
            Assert.Equal("1.0", body.Version);
            Assert.Equal("Planner", body.RequestOwner.name);
            Assert.Equal("R1", body.RefMessage.ID);
            string plan = File.ReadAllText(body.DataFile.name);
            Assert.Contains("<OperationId>ASSEMBLE</OperationId>", plan);
            Assert.Contains("Customer C2 is not used.", plan);
            // The process queue holds a working copy only while the request is in progress; it
            // must be empty once the response is sent.
            Assert.Empty(OpenQueue(processQueuePath).GetAllMessages());
            Assert.Empty(Directory.GetFiles("data/InProcess"));
            // The input file moves from InProcess to Processed, renamed with a 12-digit suffix.
            Assert.Matches(@"plan_\d{12}\.xml$", Directory.GetFiles("data/Processed")[0]);
            Assert.Contains("Optimizer completed: Feasible.", File.ReadAllText(body.LogFile.name));
        }

        /// <summary>
        /// Each row replaces text in the sample, or keeps the sample unchanged when the text is
        /// empty. The "0" and null run times reach PlanEngine.Plan's throw for a non-positive
        /// MaxRunTime. Removing "&lt;/Customers&gt;" breaks the XML, and that case is expected to
        /// give Error rather than failed.
        /// </summary>
        [Theory]
        [InlineData("Quantity=\"10\"", "Quantity=\"ten\"", "60", ResponseType.failed, "invalid data")]
        [InlineData("LeadTime=\"2\"", "", "60", ResponseType.failed, "invalid data")]
        [InlineData("DemandId=\"D1\" CustomerId=\"C1\"", "DemandId=\"D1\" CustomerId=\"C9\"", "60", ResponseType.failed, "inconsistent")]
        [InlineData("MaterialId=\"WOOD\" SupplierId=\"S1\"", "MaterialId=\"WOOD\" SupplierId=\"\"", "60", ResponseType.infeasible, "No feasible plan")]
        [InlineData("", "", "0", ResponseType.failed, "OptimizationResultType: Error, Description: No plan was found")]
        [InlineData("", "", null, ResponseType.failed, "No plan was found within the run time of 0 seconds")]
        [InlineData("</Customers>", "", "60", ResponseType.Error, "Plan request message processing error")]
        public void DataOrOptimizerFaultsGiveTheirResponse(string text, string replacement, string maxRunTime, ResponseType status, string description)
        {
            File.WriteAllText("data/plan.xml", text.Length == 0 ? sample : sample.Replace(text, replacement));
            NeoResponseMessage response = Process(CreateRequest("plan.xml", maxRunTime, null), null);
            Assert.Equal(status, response.ResponseStatus.value);
            Assert.Contains(description, response.Description.text);
            // On these outcomes no plan file is named, and a null name is allowed.
            Assert.Empty(response.DataFile.name ?? string.Empty);
        }

        [Fact]
        public void DataFileOutsideTheDataSourcePathIsLoggedAndAnsweredWithoutBody()
        {
            File.WriteAllText("outside.xml", sample);
            // "../" leads out of the data folder, and the request is answered with no body.
            Assert.Null(Process(CreateRequest("../outside.xml", "60", null), null));
            Assert.Contains("must be located within the xml data source path", File.ReadAllText("request.log"));
        }

        [Fact]
        public void UnfinishedRequestBecomesAnErrorResponseToTheOriginalRequest()
        {
            Message copy = new Message(CreateRequest("plan.xml", "60", "R7"));
            // The copy carries the original request's Id as its CorrelationId; cleanup is expected
            // to answer that Id, not the copy's.
            copy.CorrelationId = "request\\7";
            OpenQueue(processQueuePath).Send(copy);

            QueueManager.CleanupProcessQueue(processQueuePath, responseQueuePath);

            Message response = OpenQueue(responseQueuePath).Receive(TimeSpan.Zero);
            Assert.Equal("request\\7", response.CorrelationId);
            Assert.Equal(ResponseType.Error, ((NeoResponseMessage)response.Body).ResponseStatus.value);
            Assert.Equal("R7", ((NeoResponseMessage)response.Body).RefMessage.ID);
            Assert.Empty(OpenQueue(processQueuePath).GetAllMessages());
        }

        [Fact]
        public void JournalIsTrimmedToTheNewestMessagesOncePerInterval()
        {
            MessageQueue processQueue = OpenQueue(processQueuePath);
            // When the journal folder exists, a received message is moved into it instead of
            // deleted, so all five receives below fill the journal.
            Directory.CreateDirectory(Path.Combine(Environment.GetEnvironmentVariable("MSMQ_ROOT"), "NeoPlanProcess", "journal"));
            Message[] messages = new Message[5];
            for (int i = 0; i < messages.Length; i++)
            {
                messages[i] = new Message(null);
                processQueue.Send(messages[i]);
                processQueue.ReceiveById(messages[i].Id, TimeSpan.Zero);
            }
            settings.MaxNumberOfMessagesToKeepInQueue = 2;
            NeoPlanRequestProcessor service = new NeoPlanRequestProcessor();

            // The first cleanup trims the five messages to the newest two, messages[3] and
            // messages[4]. One more receive then makes three. The second cleanup, still within the
            // same interval, trims nothing, so three remain.
            Invoke(service, "CleanupProcessJournalQueue");
            processQueue.Send(new Message(null));
            processQueue.Receive(TimeSpan.Zero);
            Invoke(service, "CleanupProcessJournalQueue");

            // Message file names start with the send time in ticks, so journal[0] is the oldest
            // message kept.
            Message[] journal = new MessageQueue(processQueuePath + ";JOURNAL").GetAllMessages();
            Assert.Equal(3, journal.Length);
            Assert.Equal(messages[3].Id, journal[0].Id);
        }

        [Fact]
        public void DatabasePlanningOperationIsPlannedAndItsPlanReplaced()
        {
            settings.DataSource = DataSourceType.Database;
            using (DbConnection connection = NeoDatabase.OpenConnection())
            {
                NeoDatabase.CreateCommand(connection, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "sample.sql")), new object[0]).ExecuteNonQuery();
                // Operation BAD gets only a single route, material M1 on CUT, and is expected to
                // fail.
                NeoDatabase.CreateCommand(connection, "DELETE FROM Routes WHERE PlanningOperationId = @p0; INSERT INTO Routes VALUES (@p0, 'M1', 1, 'CUT')", new object[] { "BAD" }).ExecuteNonQuery();

                Assert.Equal(ResponseType.successful, Process(CreateRequest(null, "60", "PLAN1"), "PLAN1").ResponseStatus.value);
                // Planning PLAN1 a second time replaces its schedule instead of adding to it, so
                // the count below stays at 2.
                NeoResponseMessage again = Process(CreateRequest(null, "60", "PLAN1"), "PLAN1");
                NeoResponseMessage bad = Process(CreateRequest(null, "60", "BAD"), "BAD");

                Assert.Equal("neo", again.DataFile.name);
                Assert.Equal(2L, NeoDatabase.CreateCommand(connection, "SELECT count(*) FROM Schedule WHERE PlanningOperationId = @p0", new object[] { "PLAN1" }).ExecuteScalar());
                Assert.Equal(ResponseType.failed, bad.ResponseStatus.value);
                // The failed BAD request must leave no integrity alert rows behind.
                Assert.Equal(0L, NeoDatabase.CreateCommand(connection, "SELECT count(*) FROM DataIntegrityAlerts WHERE PlanningOperationId = @p0", new object[] { "BAD" }).ExecuteScalar());
            }
        }
    }
}
