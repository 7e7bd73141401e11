namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// What the optimizer's search favours.
    /// </summary>
    public enum MipEmphasis
    {
        /// <summary>Balance feasibility and optimality.</summary>
        Balanced,
        /// <summary>Find feasible plans.</summary>
        Feasibility,
        /// <summary>Prove optimality.</summary>
        Optimality
    }
}
