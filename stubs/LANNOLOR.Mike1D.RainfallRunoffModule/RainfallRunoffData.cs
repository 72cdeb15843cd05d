// Stand-in for the 1D engine's rainfall-runoff data: the catchments, the hot starts and the time-step
// multiplier of the rainfall-runoff model.
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.RainfallRunoffModule
{
    /// <summary>
    /// The rainfall-runoff part of a setup.
    /// </summary>
    public class RainfallRunoffData
    {
        /// <summary>
        /// The rainfall-runoff file the setup names.
        /// </summary>
        public Connection Connection { get; set; }

        public RainfallRunoffParameters Parameters { get; set; } = new RainfallRunoffParameters();

        /// <summary>
        /// The rainfall-runoff time step as a multiple of the simulation's time step.
        /// </summary>
        public int TimeStepMultiplier { get; set; } = 1;

        /// <summary>
        /// The catchments in file order; each names its class in "$type".
        /// </summary>
        public List<ICatchment> Catchments { get; set; } = new List<ICatchment>();
    }

    /// <summary>
    /// Settings of the rainfall-runoff model.
    /// </summary>
    public class RainfallRunoffParameters
    {
        /// <summary>
        /// The hot-start files the rainfall-runoff model starts from.
        /// </summary>
        public List<HotstartInfo> HotstartInfos { get; set; } = new List<HotstartInfo>();
    }
}
