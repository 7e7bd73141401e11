namespace MideVio.Neo.SharedLibrary.Configuration
{
    /// <summary>
    /// Parameters handed to the optimizer engine.
    /// </summary>
    public class CplexParameters
    {
        /// <summary>Folder of the engine's temporary files.</summary>
        public string TempFilePath;

        /// <summary>Compress temporary files.</summary>
        public bool UseTempFileCompression;

        /// <summary>Integrality tolerance.</summary>
        public double IntegralityTolerance;

        /// <summary>Memory limit in MB.</summary>
        public int MaxMemoryLimit;

        /// <summary>Number of CPUs to use.</summary>
        public int NumberOfCPUs;

        /// <summary>Search emphasis.</summary>
        public MipEmphasis MipEmphasis;
    }
}
