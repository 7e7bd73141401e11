// Classes of the plan request message schema, in xsd.exe's style.
namespace MideVio.Neo.QueueMessage
{
    /// <summary>A plan request.</summary>
    public class NeoRequestMessage
    {
        /// <summary>Who asks for the plan.</summary>
        public RequestOwnerType RequestOwner;
        /// <summary>The planning operation the request refers to.</summary>
        public RefMessageType RefMessage;
        /// <summary>The model data file, relative to the Xml data source path.</summary>
        public DataFileType DataFile;
        /// <summary>How to plan.</summary>
        public PlanningParametersType PlanningParameters;
    }

    /// <summary>Who asks for a plan.</summary>
    public class RequestOwnerType
    {
        /// <summary>Owner name.</summary>
        public string name;
        /// <summary>Location name.</summary>
        public string locationName;
        /// <summary>Location number.</summary>
        public string locationNo;
    }

    /// <summary>A referenced message.</summary>
    public class RefMessageType
    {
        /// <summary>Its id.</summary>
        public string ID;
    }

    /// <summary>A data file.</summary>
    public class DataFileType
    {
        /// <summary>Its name.</summary>
        public string name;
    }

    /// <summary>How to plan.</summary>
    public class PlanningParametersType
    {
        /// <summary>Plan start, ddMMyyyyHHmm.</summary>
        public string StartTime;
        /// <summary>Run time limit.</summary>
        public RunTimeType RunTime;
        /// <summary>Trace customer orders.</summary>
        public bool CustOrderTrace;
        /// <summary>Keep fixed production orders.</summary>
        public bool FixProdOrder;
        /// <summary>Start from the current state.</summary>
        public bool UseCurrentState;
        /// <summary>What to optimise.</summary>
        public ObjectFunction ObjectiveFunction;
        /// <summary>Length of the detailed schedule.</summary>
        public DetailedScheduleDurationType DetailedScheduleDuration;
    }

    /// <summary>Run time limit.</summary>
    public class RunTimeType
    {
        /// <summary>Seconds at most.</summary>
        public string maxValue;
        /// <summary>When to stop.</summary>
        public completionType completion;
    }

    /// <summary>When the optimizer stops.</summary>
    public enum completionType
    {
        /// <summary>At an optimal plan.</summary>
        optimal,
        /// <summary>At a feasible plan.</summary>
        feasible
    }

    /// <summary>What to optimise.</summary>
    public class ObjectFunction
    {
        /// <summary>The objective.</summary>
        public ObjectFuncType type;
    }

    /// <summary>Objectives of a request.</summary>
    public enum ObjectFuncType
    {
        /// <summary>None given.</summary>
        NotSpecified,
        /// <summary>Least total cost.</summary>
        TotalCost,
        /// <summary>Earliest completion.</summary>
        CompletionTime
    }

    /// <summary>Length of the detailed schedule.</summary>
    public class DetailedScheduleDurationType
    {
        /// <summary>Days.</summary>
        public string value;
    }
}
