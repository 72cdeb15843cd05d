// Stand-in for the host program's network parts besides branches: connections, grid spacing,
// link channels, storages, routing, coupling links to a groundwater model and river links of
// catchments.
using System;
using LANNOLOR.Generic;
using LANNOLOR.MikeBasin.Common;
using LANNOLOR.SetupEditorEx.Data;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// Which end of its branch a connection starts from.
    /// </summary>
    public enum StartingPoint
    {
        Start,
        End
    }

    public enum LinkChannelType
    {
        None,
        InputDefinition
    }

    public enum BedResistanceType
    {
        Manning
    }

    public enum EnumConductance
    {
        Low,
        High,
        ComputedByMSHE
    }

    public enum EnumLinearReservoirExchange
    {
        Allow,
        Prohibited
    }

    public enum EnumFloodArea
    {
        FreeCouplingNotAllow,
        FreeCouplingAccumulate,
        FreeCouplingSkip
    }

    public enum EnumBedTopography
    {
        BedTopographyNone,
        BedTopographyActive
    }

    public enum EnumBedLeakage
    {
        BedLeakageActive,
        BedLeakageNone
    }

    public enum EnumLinkedAreaType
    {
        RiverAndCatchmentItself
    }

    public enum EnumRiverLinkType
    {
        CatchmentToRiver
    }

    /// <summary>
    /// A line from one end of a branch to a river node on another branch.
    /// </summary>
    public class ConnectionPfs : MapObjectBase
    {
        public ConnectionPfs(LineShape shape, RootPfs rootPfs) : base(rootPfs)
        {
            Shape = shape;
        }

        public LineShape Shape { get; set; }

        public Guid StartBranchID { get; set; }

        public StartingPoint StartPoint { get; set; }

        public Guid RiverNodeID { get; set; }
    }

    /// <summary>
    /// The largest grid spacing of a branch.
    /// </summary>
    public class GridSpacePfs : GenericObjectBase
    {
        public GridSpacePfs(Guid branchId, double maxDx, RootPfs rootPfs) : base(rootPfs)
        {
            BranchID = branchId;
            MaxDx = maxDx;
        }

        public Guid BranchID { get; set; }

        public double MaxDx { get; set; }
    }

    /// <summary>
    /// A depth and the width at it of a link channel's section.
    /// </summary>
    public class DepthWidth
    {
        public double Depth { get; set; }

        public double Width { get; set; }
    }

    /// <summary>
    /// One depth y of a link channel's hydraulic table: area, radius, conveyance, critical
    /// discharge Qc, and the levels and flow types up- and downstream.
    /// </summary>
    public class LinkChannelQHRelations
    {
        public double y { get; set; }

        public double Area { get; set; }

        public double Radius { get; set; }

        public double Conveyance { get; set; }

        public double Qc { get; set; }

        public double hUS { get; set; }

        public double hDS { get; set; }

        public CulvertQHRelationType USType { get; set; }

        public CulvertQHRelationType DSType { get; set; }
    }

    /// <summary>
    /// The link-channel settings of a branch; None for a branch that is no link channel.
    /// </summary>
    public class LinkChannelPfs
    {
        public LinkChannelPfs(RootPfs rootPfs)
        {
        }

        public LinkChannelType Type { get; set; }

        public double Datum { get; set; }

        public double USInvert { get; set; }

        public double DSInvert { get; set; }

        /// <summary>
        /// Where the link channel's cross section is taken from.
        /// </summary>
        public string BranchName_XSect { get; set; }

        public string TopoID_XSect { get; set; }

        public double Chainage_XSect { get; set; }

        public BedResistanceType ResisType { get; set; }

        public double ResisValue { get; set; }

        /// <summary>
        /// Head-loss coefficients: Pos(itive)/Neg(ative) flow, In(flow), Out(flow),
        /// F(ree)O(verflow), Add(itional, e.g. bends).
        /// </summary>
        public double HLPosIn { get; set; }

        public double HLPosOut { get; set; }

        public double HLPosFO { get; set; }

        public double HLPosAdd { get; set; }

        public double HLNegIn { get; set; }

        public double HLNegOut { get; set; }

        public double HLNegFO { get; set; }

        public double HLNegAdd { get; set; }

        /// <summary>
        /// Whether the hydraulic table is recalculated from the section.
        /// </summary>
        public bool AllowRecalc { get; set; }

        /// <summary>
        /// Number of rows of the hydraulic table.
        /// </summary>
        public int NoQh { get; set; }

        public MHydroListBase<DepthWidth> DepthWidthList { get; } = new MHydroListBase<DepthWidth>();

        public MHydroListBase<LinkChannelQHRelations> LinkChannelQHRelationsList { get; } = new MHydroListBase<LinkChannelQHRelations>();
    }

    /// <summary>
    /// A storage (reservoir) on the map that branch ends can connect to.
    /// </summary>
    public class StoragePfs : MapObjectBase
    {
        public StoragePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public PointShape Shape { get; set; }

        public ReservoirStoragePfs ReservoirStorage { get; } = new ReservoirStoragePfs();
    }

    /// <summary>
    /// A routing element at a chainage of a routing branch.
    /// </summary>
    public class KinematicRoutingMethodPfs : GenericObjectBase
    {
        public KinematicRoutingMethodPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// A discharge and the water level (elevation) at it.
        /// </summary>
        public class QHRelation : LannolorSePfsBase
        {
            public QHRelation(RootPfs rootPfs)
            {
            }

            public double Elevation { get; set; }

            public double Discharge { get; set; }
        }

        public Guid BranchID { get; set; }

        public double RnChainage { get; set; }

        public string RoutingID { get; set; }

        public RoutingType FlowRoutingMethod { get; set; }

        /// <summary>
        /// Muskingum K.
        /// </summary>
        public double DelayK { get; set; }

        /// <summary>
        /// Muskingum X.
        /// </summary>
        public double ShapeX { get; set; }

        public WaterLevelMethods WaterLevelMethod { get; set; }

        public MHydroListBase<QHRelation> QHRelations { get; } = new MHydroListBase<QHRelation>();
    }

    /// <summary>
    /// A stretch of a branch (found by BranchName) coupled to a groundwater model, and how it
    /// exchanges water.
    /// </summary>
    public class MSheLinkPfs : MapObjectLineSpanBase
    {
        public MSheLinkPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EnumConductance Conductance { get; set; }

        public double LeakageCoef { get; set; }

        public EnumLinearReservoirExchange LineResExc { get; set; }

        public double WeirCoef { get; set; }

        public double WeirExpCoef { get; set; }

        public double MinHeight { get; set; }

        /// <summary>
        /// Whether spilling over the bank is allowed.
        /// </summary>
        public bool OverbankSpill { get; set; }

        public double MinFlowArea { get; set; }

        public EnumFloodArea FloodArea { get; set; }

        public double FloodCode { get; set; }

        public EnumBedTopography BedTopo { get; set; }

        public EnumBedLeakage BedLeakage { get; set; }
    }

    public class MSheLinkListPfs : MHydroListBase<MSheLinkPfs>
    {
        public MSheLinkListPfs(RootPfs rootPfs)
        {
        }

        /// <summary>
        /// Whether the simulation couples to the groundwater model.
        /// </summary>
        public bool IncludeMSheCoupling { get; set; }
    }

    /// <summary>
    /// A link from a catchment to the stretch of a branch it drains to.
    /// </summary>
    public class RiverLinkPfs : MapObjectLineSpanBase
    {
        public RiverLinkPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public Guid CatchmentID { get; set; }

        public EnumLinkedAreaType AreaType { get; set; }

        /// <summary>
        /// Area that drains to the branch, in km².
        /// </summary>
        public double Area { get; set; }

        public EnumRiverLinkType LinkType { get; set; }
    }

    public class RiverLinkListPfs : MHydroListBase<RiverLinkPfs>
    {
        private readonly RootPfs _rootPfs;

        public RiverLinkListPfs(RootPfs rootPfs)
        {
            _rootPfs = rootPfs;
        }

        /// <summary>
        /// Adds a link from a catchment to a branch between two chainages, its shape running along
        /// the branch. A null catchment or branch leaves its id empty (and, for the branch, the
        /// shape empty).
        /// </summary>
        public RiverLinkPfs AddRiverLink(CatchmentPfs catchment, BranchPfs branch, double startChainage, double endChainage)
        {
            var riverLink = new RiverLinkPfs(_rootPfs)
            {
                Name = GetNextObjectName(),
                CatchmentID = catchment == null ? Guid.Empty : catchment.ObjectID,
                BranchID = branch == null ? Guid.Empty : branch.ObjectID,
                Chainage = startChainage,
                ToChainage = endChainage,
                Shape = new LineShape()
            };
            riverLink.ReCalculateShape();
            Add(riverLink);
            return riverLink;
        }
    }
}
