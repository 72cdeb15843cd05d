// Stand-in for the host program's time-series output: files, their items and the grid points
// they cover.
using System;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumTimeSeriesFormat
    {
        Dfs0,
        AsciiFormat1,
        Other
    }

    public enum EnumTimeSeriesPeriod
    {
        Simulation,
        Limited
    }

    /// <summary>
    /// Which grid points a time-series output covers; the same numbers as the engine's
    /// <see cref="GridPointOutputType"/>.
    /// </summary>
    public enum EnumGridPointSelection
    {
        AllPoints,
        SelectedSpans
    }

    /// <summary>
    /// A quantity written to a time-series output.
    /// </summary>
    public class TimeSeriesItemPfs : GenericObjectBase
    {
        public TimeSeriesItemPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public TSOutputItemType Item { get; set; }

        public string ItemName { get; set; }

        /// <summary>
        /// Number of decimals written.
        /// </summary>
        public int NoDec { get; set; }
    }

    /// <summary>
    /// A span of a branch a time-series output covers.
    /// </summary>
    public class TimeSeriesGridPointPfs : GenericObjectBase
    {
        public TimeSeriesGridPointPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string TSBranchName { get; set; }

        /// <summary>
        /// The upstream chainage of the span.
        /// </summary>
        public double TSBranchUp { get; set; }

        /// <summary>
        /// The downstream chainage of the span.
        /// </summary>
        public double TSBranchDwn { get; set; }
    }

    /// <summary>
    /// A time-series output file: format, text settings, period, items and grid points.
    /// </summary>
    public class TimeSeriesOutputPfs : GenericObjectBase
    {
        public TimeSeriesOutputPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string TSFileName { get; set; }

        public EnumTimeSeriesFormat TSFormat { get; set; }

        /// <summary>
        /// Whether a text output writes the minimum.
        /// </summary>
        public bool Min { get; set; }

        /// <summary>
        /// Whether a text output writes the maximum.
        /// </summary>
        public bool Max { get; set; }

        /// <summary>
        /// Whether a text output writes the time of the minimum.
        /// </summary>
        public bool TimeMin { get; set; }

        /// <summary>
        /// Whether a text output writes the time of the maximum.
        /// </summary>
        public bool TimeMax { get; set; }

        public string Delimiter { get; set; }

        /// <summary>
        /// The column width of a text output.
        /// </summary>
        public int Width { get; set; }

        public EnumTimeSeriesPeriod Period { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        public MHydroListBase<TimeSeriesItemPfs> ItemList { get; } = new MHydroListBase<TimeSeriesItemPfs>();

        public EnumGridPointSelection Selection { get; set; }

        public MHydroListBase<TimeSeriesGridPointPfs> GridPointList { get; } = new MHydroListBase<TimeSeriesGridPointPfs>();
    }

    public class TimeSeriesOutputListPfs : MHydroListBase<TimeSeriesOutputPfs>
    {
        public TimeSeriesOutputListPfs(RootPfs rootPfs)
        {
        }
    }
}
