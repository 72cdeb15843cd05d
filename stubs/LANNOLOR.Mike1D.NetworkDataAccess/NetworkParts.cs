// Stand-in for the 1D engine's network parts: digitized points, routing and structure reaches,
// catchment connections and the coupling table to a groundwater model.
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.NetworkDataAccess
{
    /// <summary>
    /// A digitized point of a reach; M is its chainage.
    /// </summary>
    public class DigiPoint : ICoordinate
    {
        public double X { get; set; }

        public double Y { get; set; }

        public double M { get; set; }

        /// <summary>
        /// Whether the user fixed the chainage M at this point.
        /// </summary>
        public bool FixedChainage { get; set; }
    }

    /// <summary>
    /// One routing element of a routing reach: where it lies and how it routes the flow.
    /// </summary>
    public class RoutingElement
    {
        public Location Location { get; set; }

        public string Description { get; set; }

        public RoutingMethod RoutingMethod { get; set; }

        public double MuskingumK { get; set; }

        public double MuskingumX { get; set; }

        public RoutingElevationMethod RoutingElevation { get; set; }

        /// <summary>
        /// Water level (X) and discharge (Y) of the QH-table elevation method.
        /// </summary>
        public XYTable QhTable { get; set; }
    }

    public interface IRoutingReach : IReach
    {
        List<RoutingElement> RoutingElements { get; }
    }

    /// <summary>
    /// A reach whose flow is routed rather than computed hydrodynamically.
    /// </summary>
    public class RoutingReach : Reach, IRoutingReach
    {
        public List<RoutingElement> RoutingElements { get; set; } = new List<RoutingElement>();
    }

    public interface IStructureReach : IReach
    {
    }

    /// <summary>
    /// A reach that is one structure, e.g. a link channel (a culvert with the reach's ID).
    /// </summary>
    public class StructureReach : Reach, IStructureReach
    {
        public bool IsLinkChannel { get; set; }

        /// <summary>
        /// Whether the link channel's upstream end uses the additional storage of its cross section.
        /// </summary>
        public bool UseAdditionalStorageUpstream { get; set; }

        /// <summary>
        /// Whether the link channel's downstream end uses the additional storage of its cross section.
        /// </summary>
        public bool UseAdditionalStorageDownstream { get; set; }
    }

    /// <summary>
    /// The part of a reach that a catchment drains to.
    /// </summary>
    public interface ICatchmentConnection
    {
        string CatchmentId { get; }

        string ReachId { get; }

        double StartChainage { get; }

        double EndChainage { get; }

        /// <summary>
        /// Area of the catchment that drains here, in m².
        /// </summary>
        double Area { get; }
    }

    public class CatchmentConnection : ICatchmentConnection
    {
        public string CatchmentId { get; set; }

        public string ReachId { get; set; }

        public double StartChainage { get; set; }

        public double EndChainage { get; set; }

        public double Area { get; set; }
    }

    /// <summary>
    /// One row of the coupling table: a stretch of a branch and how it exchanges water with the
    /// groundwater model. The options are integer codes.
    /// </summary>
    public class MSheCouplingData
    {
        public string BranchName { get; set; }

        public double UpstreamChainage { get; set; }

        public double DownStreamChainage { get; set; }

        /// <summary>
        /// 0 low, 1 high, 2 computed by the groundwater model.
        /// </summary>
        public int Conductance { get; set; }

        public double LeakageCoeff { get; set; }

        /// <summary>
        /// 0 allowed, 1 prohibited.
        /// </summary>
        public int LinearReservExchange { get; set; }

        public double WeirCoeff { get; set; }

        public double HeadExpon { get; set; }

        public double MinUpHeight { get; set; }

        /// <summary>
        /// Non-zero when spilling over the bank is allowed.
        /// </summary>
        public int AllowOverBankSpilling { get; set; }

        public double MinFlowArea { get; set; }

        /// <summary>
        /// 0 no free coupling, 1 accumulate, 2 skip.
        /// </summary>
        public int FlowAreaOpt { get; set; }

        public int FloodCode { get; set; }

        /// <summary>
        /// 0 none, 1 active.
        /// </summary>
        public int BedTopography { get; set; }

        /// <summary>
        /// 0 active, 1 none.
        /// </summary>
        public int BedLeakage { get; set; }
    }

    /// <summary>
    /// The rows of the coupling table.
    /// </summary>
    public class MSheCouplingDataSet : List<MSheCouplingData>
    {
    }
}
