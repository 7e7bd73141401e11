/*
 * Builds a plan request for the data file named by the first argument and posts it to the
 * NeoPlanRequest private queue. It then polls the NeoPlanResponse queue for the reply whose
 * correlation id equals the sent message's id. The exit code is 0 for a successful response, 1 for
 * any other status or a reply without a body, and 2 when 300 one-second polls find nothing.
 */
using System;
using System.Messaging;
using System.Threading;
using MideVio.Neo.QueueMessage;

namespace MideVio.Neo.PlanClient
{
    /// <summary>
    /// Example planning client: sends a plan request for a data file and prints the response
    /// correlated to it. Usage: PlanClient.exe DATAFILE [PLANNING-OPERATION-ID]
    /// </summary>
    public class PlanClient
    {
        static int Main(string[] args)
        {
            NeoRequestMessage request = new NeoRequestMessage();
            request.RequestOwner = new RequestOwnerType();
            request.RequestOwner.name = Environment.UserName;
            request.RequestOwner.locationName = "Plant";
            request.RequestOwner.locationNo = "1";
            request.DataFile = new DataFileType();
            request.DataFile.name = args[0];
            request.RefMessage = new RefMessageType();
            // The optional second argument becomes the reference message id; without it "EXAMPLE"
            // is used.
            request.RefMessage.ID = args.Length > 1 ? args[1] : "EXAMPLE";
            request.PlanningParameters = new PlanningParametersType();
            request.PlanningParameters.StartTime = "040120270600";
            request.PlanningParameters.RunTime = new RunTimeType();
            request.PlanningParameters.RunTime.maxValue = "60";
            request.PlanningParameters.RunTime.completion = completionType.feasible;
            request.PlanningParameters.FixProdOrder = true;
            request.PlanningParameters.ObjectiveFunction = new ObjectFunction();
            request.PlanningParameters.ObjectiveFunction.type = ObjectFuncType.CompletionTime;
            request.PlanningParameters.DetailedScheduleDuration = new DetailedScheduleDurationType();
            request.PlanningParameters.DetailedScheduleDuration.value = "7";

            // The Message constructor serializes the request with the default XmlMessageFormatter;
            // its Id is read after Send so that it can be matched against replies.
            Message message = new Message(request);
            new MessageQueue(@".\private$\NeoPlanRequest").Send(message, "NEO-Plan Request");
            Console.WriteLine("Request {0} sent; waiting for its response...", message.Id);

            MessageQueue responseQueue = new MessageQueue(@".\private$\NeoPlanResponse");
            // The formatter must list NeoResponseMessage so that Body can be deserialized into
            // that type.
            responseQueue.Formatter = new XmlMessageFormatter(new Type[] { typeof(NeoResponseMessage) });
            for (int i = 0; i < 300; i++)
            {
                // GetAllMessages peeks a snapshot without removing anything, so replies to other
                // requests stay queued.
                foreach (Message response in responseQueue.GetAllMessages())
                {
                    if (response.CorrelationId != message.Id)
                        continue;
                    // Takes the matched reply off the queue; the body is then read from the peeked
                    // copy.
                    responseQueue.ReceiveById(response.Id, TimeSpan.Zero);
                    NeoResponseMessage body = response.Body as NeoResponseMessage;
                    if (body == null)
                    {
                        Console.WriteLine("Response with no body: the request failed before a response was built (see the service's logs).");
                        return 1;
                    }
                    Console.WriteLine("Status:      {0}", body.ResponseStatus.value);
                    Console.WriteLine("Description: {0}", body.Description.text);
                    Console.WriteLine("Data file:   {0}", body.DataFile == null ? null : body.DataFile.name);
                    Console.WriteLine("Input file:  {0}", body.InputDataFile == null ? null : body.InputDataFile.name);
                    Console.WriteLine("Log file:    {0}", body.LogFile.name);
                    // Only a successful status gives 0; any other status gives 1.
                    return body.ResponseStatus.value == ResponseType.successful ? 0 : 1;
                }
                // With 300 passes and a one-second sleep in each, the wait lasts at least 300
                // seconds, which is the five minutes printed below.
                Thread.Sleep(1000);
            }
            Console.WriteLine("No response within 5 minutes.");
            return 2;
        }
    }
}
