// Stand-in for the 1D engine's time stepping settings: constant, adaptive with its checks, or
// tabulated in a time-series file.
using System;

namespace LANNOLOR.Mike1D.Mike1DDataAccess
{
    public enum TimeSteppingType
    {
        Constant,
        Adaptive,
        Tabular
    }

    /// <summary>
    /// How the simulation steps through time.
    /// </summary>
    public class TimeStepping
    {
        public TimeSteppingType Type { get; set; }

        /// <summary>
        /// The time step of constant stepping.
        /// </summary>
        public TimeSpan InitialTimeStep { get; set; }

        /// <summary>
        /// The smallest time step of adaptive stepping.
        /// </summary>
        public TimeSpan DtMin { get; set; }

        /// <summary>
        /// The largest time step of adaptive stepping.
        /// </summary>
        public TimeSpan DtMax { get; set; }

        /// <summary>
        /// The time-series file holding the time steps of tabular stepping.
        /// </summary>
        public string TabulatedTSFilename { get; set; }

        /// <summary>
        /// The item of <see cref="TabulatedTSFilename"/> holding the time steps, counted from one.
        /// </summary>
        public int ItemNo { get; set; }

        public bool PerformBoundaryCheck { get; set; }

        public double BoundaryMaxRelativeChange { get; set; }

        public double BoundaryMaxRelativeChangeLimit { get; set; }

        public bool PerformDischargeCheck { get; set; }

        public double DischargeMaxChange { get; set; }

        public bool PerformDischargeRelativeCheck { get; set; }

        public double DischargeMaxRelativeChange { get; set; }

        public double DischargeMaxRelativeChangeLimit { get; set; }

        public bool PerformWaterLevelCheck { get; set; }

        public double WaterLevelMaxChange { get; set; }

        public bool PerformWaterLevelRelativeCheck { get; set; }

        public double WaterLevelMaxRelativeChange { get; set; }

        public double WaterLevelMaxRelativeChangeLimit { get; set; }

        public bool PerformCourantHDCheck { get; set; }

        public double CourantHDMax { get; set; }

        public bool PerformCourantADCheck { get; set; }

        public double CourantADMax { get; set; }
    }
}
