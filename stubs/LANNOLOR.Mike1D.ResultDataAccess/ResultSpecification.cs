// Stand-in for the 1D engine's result specifications: which result file is written, and how often.
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ResultDataAccess
{
    public enum StoringFrequencyUnitTypes
    {
        TimeSteps,
        Seconds,
        Minutes,
        Hours,
        Days
    }

    /// <summary>
    /// One result file of the simulation.
    /// </summary>
    public class ResultSpecification
    {
        /// <summary>
        /// The kind of result, e.g. "DefaultHDResults".
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// The result file.
        /// </summary>
        public Connection Connection { get; set; }

        /// <summary>
        /// Results are stored every this many units of <see cref="StoringFrequencyType"/>.
        /// </summary>
        public int StoringFrequency { get; set; }

        public StoringFrequencyUnitTypes StoringFrequencyType { get; set; }
    }
}
