using System;
using MideVio.Neo.SharedLibrary;
using MideVio.Neo.SharedLibrary.Configuration;

namespace MideVio.Neo.OptimizerController
{
    /// <summary>
    /// The parameters of an optimizer run.
    /// </summary>
    public class Model
    {
        /// <summary>Location planned.</summary>
        public string LocationId;

        /// <summary>Start of the plan; unset when the request gives none.</summary>
        public DateTime PlanStartDate;

        /// <summary>Run time limit in seconds.</summary>
        public int MaxRunTime;

        /// <summary>When to stop.</summary>
        public OptimizationCompletionType CompletionType;

        /// <summary>Length of the detailed schedule.</summary>
        public int DetailedScheduleDuration;

        /// <summary>Trace customer orders.</summary>
        public bool IsCustomerBasedSchedule;

        /// <summary>What to minimise.</summary>
        public ObjectiveFunctionType ObjectiveFunction;

        /// <summary>Fixed production orders hold their workstations.</summary>
        public bool FixProductionOrder;

        /// <summary>Start from the current state.</summary>
        public bool UseCurrentState;

        /// <summary>Setup group of idle workstations.</summary>
        public string IdleSetupGroupId;

        /// <summary>The request's context.</summary>
        public InstanceContextInfo ContextInfo;

        /// <summary>Engine parameters.</summary>
        public CplexParameters CplexParameters;

        /// <summary>The planning company.</summary>
        public string CompanyCode;

        /// <summary>Order id of make-to-stock production.</summary>
        public string OrderIdForMakeToStock;
    }
}
