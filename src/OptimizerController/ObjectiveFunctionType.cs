namespace MideVio.Neo.OptimizerController
{
    /// <summary>What the optimizer minimises.</summary>
    public enum ObjectiveFunctionType
    {
        /// <summary>Not given.</summary>
        NotSpecified,
        /// <summary>Total cost.</summary>
        TotalCost,
        /// <summary>Completion time.</summary>
        CompletionTime
    }
}
