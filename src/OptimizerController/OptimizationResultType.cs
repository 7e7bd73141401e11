namespace MideVio.Neo.OptimizerController
{
    /// <summary>Outcome of an optimizer run.</summary>
    public enum OptimizationResultType
    {
        /// <summary>A proven optimal plan.</summary>
        Optimal,
        /// <summary>A feasible plan.</summary>
        Feasible,
        /// <summary>No feasible plan exists.</summary>
        Infeasible,
        /// <summary>The run failed.</summary>
        Error
    }
}
