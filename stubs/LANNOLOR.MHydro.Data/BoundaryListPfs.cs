// Stand-in for the host program's boundaries: boundaries on branches with their rating tables and
// AD boundaries, the wind field and the bed resistance factors.
using System;
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumBoundaryType
    {
        None,
        WaterLevel,
        LateralInflow,
        Rating,
        NoConnection,
        RunoffInflow,
        Precipitation,
        Evaporation,
        Cq,
        Cq_CsHd
    }

    /// <summary>
    /// Where a boundary applies.
    /// </summary>
    public enum EnumLocationType
    {
        Point,
        Offset,
        Distributed,
        All
    }

    public enum EnumTemporalType
    {
        Constant,
        TimeSeries,
        EquidistantCalendarTimeSeriesDfs0
    }

    public enum EnumRunoffFlowType
    {
        TotalRunoff,
        OverlandFlow,
        InterFlow,
        Baseflow,
        NetRainfall
    }

    public enum EnumADComponentType
    {
        Regular,
        EcoLab
    }

    public enum EnumADBoundaryType
    {
        Transport
    }

    /// <summary>
    /// One row of a rating table.
    /// </summary>
    public class QHBoundaryPfs : LannolorSePfsBase
    {
        public QHBoundaryPfs(RootPfs rootPfs)
        {
        }

        public double H { get; set; }

        public double Q { get; set; }
    }

    /// <summary>
    /// The input of one AD component at a boundary.
    /// </summary>
    public class ADBoundaryPfs : GenericObjectBase
    {
        public ADBoundaryPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// The ObjectID of the boundary this belongs to.
        /// </summary>
        public Guid BoundaryID { get; set; }

        public string BoundaryName { get; set; }

        public EnumADComponentType ComponentType { get; set; }

        /// <summary>
        /// The ObjectID of the AD component; Guid.Empty for none.
        /// </summary>
        public Guid ADComponentID { get; set; }

        /// <summary>
        /// The water-quality component's number, counted from one.
        /// </summary>
        public int WQComponentID { get; set; }

        public EnumADBoundaryType ADBoundaryType { get; set; }

        public EnumTemporalType ADInputType { get; set; }

        public double ADScale { get; set; } = 1;

        public double ADConstant { get; set; }

        public LannolorSeDfsSelection ADTS { get; set; } = new LannolorSeDfsSelection();
    }

    /// <summary>
    /// A boundary at a point of a branch, along a span of it, or on the whole network.
    /// </summary>
    public class BoundaryPfs : MapObjectLineSpanBase
    {
        public BoundaryPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EnumBoundaryType BoundaryType { get; set; }

        public EnumLocationType LocationType { get; set; }

        /// <summary>
        /// The catchment of a runoff boundary.
        /// </summary>
        public string CatchmentName { get; set; }

        public EnumRunoffFlowType RunoffFlowType { get; set; }

        public MHydroListBase<QHBoundaryPfs> QHBoundaryList { get; } = new MHydroListBase<QHBoundaryPfs>();

        public bool UseMixing { get; set; }

        /// <summary>
        /// The mixing halving time in hours.
        /// </summary>
        public double MixingCoef { get; set; }

        public bool HDInclude { get; set; }

        public EnumTemporalType HDInputType { get; set; }

        public double HDScale { get; set; } = 1;

        public double HDConstant { get; set; }

        public LannolorSeDfsSelection HDTS { get; set; } = new LannolorSeDfsSelection();

        public bool ADInclude { get; set; }

        public MHydroListBase<ADBoundaryPfs> ADBoundaryList { get; } = new MHydroListBase<ADBoundaryPfs>();

        /// <summary>
        /// Draws the boundary along its span, or at its chainage when it is not distributed (its
        /// span then ends at its chainage).
        /// </summary>
        public override void ReCalculateShape()
        {
            if (LocationType != EnumLocationType.Distributed)
                ToChainage = Chainage;
            base.ReCalculateShape();
        }
    }

    public class BoundaryListPfs : MHydroListBase<BoundaryPfs>
    {
        public BoundaryListPfs(RootPfs rootPfs)
        {
        }
    }

    /// <summary>
    /// The wind velocity along a span of a branch.
    /// </summary>
    public class HDWindVelocityPfs : MapObjectLineSpanBase
    {
        public HDWindVelocityPfs(RootPfs rootPfs) : base(rootPfs)
        {
            Name = rootPfs.HDWindField.VelocityList.GetNextObjectName();
        }

        /// <summary>
        /// The item's name, given when it is made.
        /// </summary>
        public string ID
        {
            get { return Name; }
        }

        public EnumTemporalType VelocityType { get; set; }

        public double VelocityValue { get; set; }

        public LannolorSeDfsSelection VelocityTS { get; set; } = new LannolorSeDfsSelection();
    }

    /// <summary>
    /// The wind direction along a span of a branch.
    /// </summary>
    public class HDWindDirectionPfs : MapObjectLineSpanBase
    {
        public HDWindDirectionPfs(RootPfs rootPfs) : base(rootPfs)
        {
            Name = rootPfs.HDWindField.DirectionList.GetNextObjectName();
        }

        /// <summary>
        /// The item's name, given when it is made.
        /// </summary>
        public string ID
        {
            get { return Name; }
        }

        public EnumTemporalType DirectionType { get; set; }

        public double DirectionValue { get; set; }

        public LannolorSeDfsSelection DirectionTS { get; set; } = new LannolorSeDfsSelection();
    }

    /// <summary>
    /// The wind on the whole network, with local velocities and directions.
    /// </summary>
    public class HDWindFieldPfs : LannolorSePfsBase
    {
        public HDWindFieldPfs(RootPfs rootPfs)
        {
        }

        public bool IncludeWindShearStress { get; set; }

        public EnumTemporalType WindVelocityType { get; set; }

        public double WindVelocityValue { get; set; }

        public LannolorSeDfsSelection WindVelocityTS { get; set; } = new LannolorSeDfsSelection();

        public EnumTemporalType WindDirectionType { get; set; }

        public double WindDirectionValue { get; set; }

        public LannolorSeDfsSelection WindDirectionTS { get; set; } = new LannolorSeDfsSelection();

        public MHydroListBase<HDWindVelocityPfs> VelocityList { get; } = new MHydroListBase<HDWindVelocityPfs>();

        public MHydroListBase<HDWindDirectionPfs> DirectionList { get; } = new MHydroListBase<HDWindDirectionPfs>();
    }

    /// <summary>
    /// A bed resistance factor along a span of a branch.
    /// </summary>
    public class HDBedResistanceFactorPfs : MapObjectLineSpanBase
    {
        public HDBedResistanceFactorPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EnumTemporalType FactorType { get; set; }

        public double FactorValue { get; set; }

        public LannolorSeDfsSelection FactorTS { get; set; } = new LannolorSeDfsSelection();
    }

    /// <summary>
    /// The bed resistance factor of the whole network and its local values.
    /// </summary>
    public class HDBedResistanceFactorListPfs : MHydroListBase<HDBedResistanceFactorPfs>
    {
        public HDBedResistanceFactorListPfs(RootPfs rootPfs)
        {
        }

        public bool IncludeBedResistanceFactor { get; set; }

        public EnumTemporalType FactorType { get; set; }

        public double FactorValue { get; set; }

        public LannolorSeDfsSelection FactorTS { get; set; } = new LannolorSeDfsSelection();
    }
}
