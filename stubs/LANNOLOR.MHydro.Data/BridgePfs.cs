// Stand-in for the host program's bridges: a bridge at a chainage with its sub-bridges (openings),
// their options, free-surface flow, submergence/overflow, cross sections and coefficient tables.
using System;
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumBridgeSpurDykesType
    {
        Emerged,
        Submerged
    }

    public enum EnumBridgePierPilesWsproType
    {
        WSPRO,
        USBPR
    }

    /// <summary>
    /// Whether discharge coefficients are absolute or given by degree of submergence.
    /// </summary>
    public enum EnumSurfaceFlowRatio
    {
        Absolute,
        Submergence_Degree
    }

    public enum EnumResistanceType
    {
        Manning,
        Chezy
    }

    public enum EnumSurfaceFlowMethod
    {
        USBPR,
        USBPRCulvert,
        FHWA,
        USBPRArch,
        USBPRPressureWeir,
        USBPRBriesMount,
        Yarnell
    }

    public enum EnumBridgeOpeningType
    {
        None,
        Bridge,
        Combined,
        Culvert
    }

    public enum EnumBridgeGeometryTable1Type
    {
        KM,
        RWA
    }

    public enum EnumSubmergenceOverflowInclude
    {
        Overflow,
        Submergence,
        Both
    }

    public enum EnumSubmergenceMethod
    {
        None,
        CulvertFlow,
        Culvert
    }

    public enum EnumSoffitDeckType
    {
        Constant
    }

    public enum EnumOverflowMethod
    {
        Formula,
        Table,
        Weir
    }

    public enum EnumDownStreamCrossSectionType
    {
        CrossSection,
        Slope
    }

    public enum EnumBridgeCrossSectionMarker
    {
        None,
        Left,
        Right,
        Bed,
        Water
    }

    /// <summary>
    /// A coefficient table: values by row (LeftCol) and, for two-way tables, by column (TopRow).
    /// </summary>
    public class BridgeTablePfs
    {
        public double[] LeftCol { get; set; } = new double[0];

        public double[] TopRow { get; set; } = new double[0];

        public double[,] Value { get; set; } = new double[0, 0];

        /// <summary>
        /// Makes the table the given size, filled with zeros.
        /// </summary>
        public void SetValueSize(int rows, int cols)
        {
            LeftCol = new double[rows];
            TopRow = new double[cols];
            Value = new double[rows, cols];
        }
    }

    /// <summary>
    /// The spur dykes of each side (L, R).
    /// </summary>
    public class BridgeDykesPfs
    {
        public EnumBridgeSpurDykesType TypeSpurL { get; set; }

        public EnumBridgeSpurDykesType TypeSpurR { get; set; }

        public double LengthSpurL { get; set; }

        public double LengthSpurR { get; set; }

        public double OffsetSpurL { get; set; }

        public double OffsetSpurR { get; set; }

        public double AngleSpurL { get; set; }

        public double AngleSpurR { get; set; }

        public BridgeTablePfs TableL { get; } = new BridgeTablePfs();

        public BridgeTablePfs TableR { get; } = new BridgeTablePfs();
    }

    public class BridgePiersPfs
    {
        /// <summary>
        /// Width blocked by piers.
        /// </summary>
        public double WBlockedPiers { get; set; }

        public EnumBridgePierPilesWsproType TypePiers { get; set; }

        public BridgeTablePfs PiersTable { get; } = new BridgeTablePfs();
    }

    public class BridgePiersUSBPRPfs
    {
        public double WBlockedPiers { get; set; }

        public BridgeTablePfs Table { get; } = new BridgeTablePfs();
    }

    /// <summary>
    /// What a sub-bridge includes (asymmetry, dykes, eccentricity, piers, skewness) and their tables.
    /// </summary>
    public class BridgeOptionPfs
    {
        public bool IncludeAsymmetry { get; set; }

        public bool IncludeDykes { get; set; }

        public bool IncludeEccentricity { get; set; }

        public bool IncludePiers { get; set; }

        public bool IncludeSkewness { get; set; }

        /// <summary>
        /// Skewness angle.
        /// </summary>
        public double Angle { get; set; }

        public BridgeDykesPfs DykesTable { get; } = new BridgeDykesPfs();

        public BridgeTablePfs EccentTable { get; } = new BridgeTablePfs();

        public BridgePiersPfs PiersTable { get; } = new BridgePiersPfs();

        public BridgeTablePfs SkewTable { get; } = new BridgeTablePfs();

        public BridgeTablePfs EccentTableUSBPR { get; } = new BridgeTablePfs();

        public BridgePiersUSBPRPfs PiersTableUSBPR { get; } = new BridgePiersUSBPRPfs();
    }

    /// <summary>
    /// The FHWA opening geometry of each side (L, R): entrance, embankment and coefficient tables
    /// per opening type (I none, II bridge, III combined, IV culvert). A flag set means the default
    /// coefficients are used instead of the table.
    /// </summary>
    public class BridgeTableGeometryPfs
    {
        public EnumBridgeGeometryTable1Type TypeTypeIEditL { get; set; }

        public EnumBridgeGeometryTable1Type TypeTypeIEditR { get; set; }

        public double RadTypeIEditL { get; set; }

        public double RadTypeIEditR { get; set; }

        public double WidthTypeIEditL { get; set; }

        public double WidthTypeIEditR { get; set; }

        public double AngleTypeIEditL { get; set; }

        public double AngleTypeIEditR { get; set; }

        public double EmbankmentL { get; set; }

        public double EmbankmentR { get; set; }

        public bool AverageDepthL { get; set; } = true;

        public bool AverageDepthR { get; set; } = true;

        public bool AbutmentL { get; set; } = true;

        public bool AbutmentR { get; set; } = true;

        public bool WingwallsL { get; set; } = true;

        public bool WingwallsR { get; set; } = true;

        public bool BaseCoefL { get; set; } = true;

        public bool BaseCoefR { get; set; } = true;

        public BridgeTablePfs EntranceTableL { get; } = new BridgeTablePfs();

        public BridgeTablePfs EntranceTableR { get; } = new BridgeTablePfs();

        public BridgeTablePfs FroudeTableL { get; } = new BridgeTablePfs();

        public BridgeTablePfs FroudeTableR { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableL_I { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableR_I { get; } = new BridgeTablePfs();

        public BridgeTablePfs AvarageDepthTableL { get; } = new BridgeTablePfs();

        public BridgeTablePfs AvarageDepthTableR { get; } = new BridgeTablePfs();

        public BridgeTablePfs AbutmentTableL { get; } = new BridgeTablePfs();

        public BridgeTablePfs AbutmentTableR { get; } = new BridgeTablePfs();

        public BridgeTablePfs WingwallsTableL { get; } = new BridgeTablePfs();

        public BridgeTablePfs WingwallsTableR { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableL_II { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableL_III { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableL_IV { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableR_II { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableR_III { get; } = new BridgeTablePfs();

        public BridgeTablePfs BasecoefTableR_IV { get; } = new BridgeTablePfs();
    }

    public class BridgeUSBPRTablePfs
    {
        public BridgeTablePfs BaseCoefTable { get; } = new BridgeTablePfs();

        public BridgeTablePfs VeloDistribTable { get; } = new BridgeTablePfs();
    }

    /// <summary>
    /// The free-surface flow through a sub-bridge: method, resistance, waterway, arches and the
    /// method's tables.
    /// </summary>
    public class BridgeFreeSurfaceFlowPfs
    {
        public EnumSurfaceFlowMethod Method { get; set; }

        public EnumSurfaceFlowRatio Ratio { get; set; }

        public EnumResistanceType ResistType { get; set; }

        public double ResistValue { get; set; }

        /// <summary>
        /// Waterway length (left side; LengthRight for the right side).
        /// </summary>
        public double Length { get; set; }

        public double LengthRight { get; set; }

        /// <summary>
        /// Waterway level (left side; LevelRight for the right side).
        /// </summary>
        public double Level { get; set; }

        public double LevelRight { get; set; }

        public EnumBridgeOpeningType OpeningType { get; set; }

        public EnumBridgeOpeningType OpeningTypeRight { get; set; }

        public int NoArches { get; set; }

        public double BottomArchLevel { get; set; }

        public double TopArchLevel { get; set; }

        public double OpeningWidth { get; set; }

        public double ArcRadius { get; set; }

        public double ContractionLoss { get; set; }

        public double ExpansionLoss { get; set; }

        public BridgeTableGeometryPfs TableGeometry { get; } = new BridgeTableGeometryPfs();

        public BridgeTablePfs TableHydraArch { get; } = new BridgeTablePfs();

        public BridgeTablePfs TableNagler { get; } = new BridgeTablePfs();

        public BridgeTablePfs TableBieryArch { get; } = new BridgeTablePfs();

        public BridgeUSBPRTablePfs TableUSBPR { get; } = new BridgeUSBPRTablePfs();

        public BridgeTablePfs TableYarnell { get; } = new BridgeTablePfs();
    }

    /// <summary>
    /// Submerged flow under and overflow over a sub-bridge, with soffit and deck levels.
    /// </summary>
    public class BridgeSubmergenceOverflowPfs
    {
        public EnumSubmergenceOverflowInclude Include { get; set; }

        public EnumSubmergenceMethod MethodSub { get; set; }

        public double ContractionSub { get; set; }

        public double ExpansionSub { get; set; }

        public double DischargeCoefSub { get; set; }

        public BridgeTablePfs SubmergenceTable { get; } = new BridgeTablePfs();

        /// <summary>
        /// The culvert that carries submerged flow; Guid.Empty for none.
        /// </summary>
        public Guid CulvertID { get; set; }

        public EnumSoffitDeckType SoffitType { get; set; }

        public double SoffitLevel { get; set; }

        public EnumOverflowMethod MethodOver { get; set; }

        /// <summary>
        /// Length of the overflowed road.
        /// </summary>
        public double LengthOver { get; set; }

        public BridgeTablePfs CoefDischarge1Table { get; } = new BridgeTablePfs();

        public BridgeTablePfs CoefDischarge2Table { get; } = new BridgeTablePfs();

        public BridgeTablePfs SubFactorTable { get; } = new BridgeTablePfs();

        /// <summary>
        /// The weir that carries overflow; Guid.Empty for none.
        /// </summary>
        public Guid WeirID { get; set; }

        public EnumSoffitDeckType DeckType { get; set; }

        public double DeckLevel { get; set; }
    }

    /// <summary>
    /// A point of a bridge cross section: offset S, level Z, relative resistance and marker.
    /// </summary>
    public class BridgeCrossSectionRawPfs : LannolorSePfsBase
    {
        public BridgeCrossSectionRawPfs(RootPfs rootPfs)
        {
        }

        public double S { get; set; }

        public double Z { get; set; }

        public double Resist { get; set; }

        public EnumBridgeCrossSectionMarker Marker { get; set; }
    }

    public class BridgeCrossSectionRawListPfs : MHydroListBase<BridgeCrossSectionRawPfs>
    {
    }

    /// <summary>
    /// The cross sections upstream (US) and downstream (DS) of a sub-bridge, with datums and
    /// stagnation points (From/To S).
    /// </summary>
    public class BridgeCrossSectionPfs
    {
        public double USDatum { get; set; }

        public double DSDatum { get; set; }

        public bool USDefaultSections { get; set; }

        public bool DSDefaultSections { get; set; }

        public double USFromS { get; set; }

        public double USToS { get; set; }

        public double DSFromS { get; set; }

        public double DSToS { get; set; }

        public EnumDownStreamCrossSectionType Xsec { get; set; }

        public double Slope { get; set; }

        public BridgeCrossSectionRawListPfs UpStreamCrossSection { get; } = new BridgeCrossSectionRawListPfs();

        public BridgeCrossSectionRawListPfs DownStreamCrossSection { get; } = new BridgeCrossSectionRawListPfs();
    }

    /// <summary>
    /// One opening of a bridge.
    /// </summary>
    public class SubBridgePfs : GenericObjectBase
    {
        public SubBridgePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public BridgeOptionPfs Option { get; } = new BridgeOptionPfs();

        public BridgeFreeSurfaceFlowPfs FreeSurfaceFlow { get; } = new BridgeFreeSurfaceFlowPfs();

        public BridgeSubmergenceOverflowPfs SubmergenceOverflow { get; } = new BridgeSubmergenceOverflowPfs();

        public BridgeCrossSectionPfs CrossSection { get; } = new BridgeCrossSectionPfs();
    }

    /// <summary>
    /// A bridge at a chainage of a branch, made of sub-bridges.
    /// </summary>
    public class BridgePfs : StructureBasePfs
    {
        public BridgePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public MHydroListBase<SubBridgePfs> SubBridges { get; } = new MHydroListBase<SubBridgePfs>();
    }
}
