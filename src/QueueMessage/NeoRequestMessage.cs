// Classes of the plan request message schema, in xsd.exe's style.
namespace MideVio.Neo.QueueMessage
{
    /// <summary>A plan request.</summary>
    public class NeoRequestMessage
    {
        public RequestOwnerType RequestOwner;
        public RefMessageType RefMessage;
        public DataFileType DataFile;
        public PlanningParametersType PlanningParameters;
    }

    /// <summary>Who asks for a plan.</summary>
    public class RequestOwnerType
    {
        public string name;
        public string locationName;
        public string locationNo;
    }

    /// <summary>A referenced message.</summary>
    public class RefMessageType
    {
        public string ID;
    }

    /// <summary>A data file.</summary>
    public class DataFileType
    {
        public string name;
    }

    /// <summary>How to plan.</summary>
    public class PlanningParametersType
    {
        public string StartTime;
        public RunTimeType RunTime;
        public bool CustOrderTrace;
        public bool FixProdOrder;
        public bool UseCurrentState;
        public ObjectFunction ObjectiveFunction;
        public DetailedScheduleDurationType DetailedScheduleDuration;
    }

    /// <summary>Run time limit.</summary>
    public class RunTimeType
    {
        public string maxValue;
        public completionType completion;
    }

    /// <summary>When the optimizer stops.</summary>
    public enum completionType
    {
        optimal,
        feasible
    }

    /// <summary>What to optimise.</summary>
    public class ObjectFunction
    {
        public ObjectFuncType type;
    }

    /// <summary>Objectives of a request.</summary>
    public enum ObjectFuncType
    {
        NotSpecified,
        TotalCost,
        CompletionTime
    }

    /// <summary>Length of the detailed schedule.</summary>
    public class DetailedScheduleDurationType
    {
        public string value;
    }
}
