namespace MideVio.Neo.OptimizerController
{
    /// <summary>When the optimizer stops.</summary>
    public enum OptimizationCompletionType
    {
        /// <summary>Not given.</summary>
        NotSpecified,
        /// <summary>At an optimal schedule.</summary>
        OptimalSchedule,
        /// <summary>At a feasible schedule.</summary>
        FeasibleSchedule
    }
}
