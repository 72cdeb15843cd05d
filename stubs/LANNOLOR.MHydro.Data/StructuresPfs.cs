// Stand-in for the host program's structures: weirs, culverts, pumps, gates, tabulated, energy-loss,
// dam-break and direct-discharge structures on branches, their lists and their reservoirs.
using System;
using System.Linq;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.SetupEditorEx.Data;
using Newtonsoft.Json;

namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// How a structure sits in the network; same order as the engine's structure types.
    /// </summary>
    public enum StructType
    {
        Regular,
        SideStructure,
        SideStructureReservoir,
        Regime
    }

    /// <summary>
    /// How a reservoir's storage is given; None for no reservoir.
    /// </summary>
    public enum StorageType
    {
        None,
        HAS_Function,
        RestrictedStorage
    }

    public enum WeirType
    {
        BroadCreste,
        Villemonte,
        Honma,
        ExtendedHonma
    }

    public enum WeirGeometryType
    {
        GeometryDefinedByUser,
        GeometryDefinedFromCrossSections
    }

    public enum GeoType
    {
        Standard,
        Circular,
        Rectangular,
        EggShape,
        Tabulated
    }

    public enum IrregularType
    {
        Table,
        Irregular
    }

    public enum SectionType
    {
        Closed,
        Open
    }

    public enum CulvertQHRelationType
    {
        Minimum,
        Maximum,
        Free,
        Submerged,
        PartSubmerge
    }

    public enum EnumPumpType
    {
        AfterBarrel,
        PreBarrel
    }

    public enum GateType
    {
        Weir,
        UnderFlow,
        Radial,
        Sluice
    }

    /// <summary>
    /// What a tabulated structure's table gives; same order as the engine's calculation modes.
    /// </summary>
    public enum TabulatedCalculationMode
    {
        DischargeFromLevels,
        UpstreamLevelFromDischargeAndDownstreamLevel,
        DownstreamLevelFromDischargeAndUpstreamLevel
    }

    public enum EnumBreachFormula
    {
        Vischer,
        MacDonald
    }

    public enum EnumFailureMode
    {
        Top,
        Bottom,
        Side,
        Erosion,
        Piping
    }

    /// <summary>
    /// When a dam fails: hours after the start, at a date and time, or at a reservoir level.
    /// </summary>
    public enum EnumFailureMoment
    {
        Hours,
        Time,
        Level
    }

    /// <summary>
    /// A level of a reservoir and its storage (surface area).
    /// </summary>
    public class ElevationStorage : LannolorSePfsBase
    {
        public ElevationStorage(RootPfs rootPfs)
        {
        }

        public double Elevation { get; set; }

        public double Storage { get; set; }
    }

    /// <summary>
    /// The reservoir of a side structure or storage: how its storage is given, the table and where
    /// it lies.
    /// </summary>
    public class ReservoirStoragePfs
    {
        public StorageType StorageType { get; set; }

        public MHydroListBase<ElevationStorage> ReservoirList { get; } = new MHydroListBase<ElevationStorage>();

        /// <summary>
        /// Whether the reservoir is placed at StorageX, StorageY.
        /// </summary>
        public bool ApplyXY { get; set; }

        public double StorageX { get; set; }

        public double StorageY { get; set; }
    }

    /// <summary>
    /// A structure at a chainage of a branch. Its ID is its name.
    /// </summary>
    public class StructureBasePfs : MapObjectChainageBase
    {
        public StructureBasePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string ID
        {
            get { return Name; }
            set { Name = value; }
        }

        public StructType StructType { get; set; }

        public ReservoirStoragePfs ReservoirStorage { get; } = new ReservoirStoragePfs();

        /// <summary>
        /// The branch the structure lies on, or null.
        /// </summary>
        [JsonIgnore]
        public BranchPfs Branch
        {
            get { return FindBranch(BranchID); }
        }
    }

    #region Weirs

    /// <summary>
    /// A width at a height of a weir's crest.
    /// </summary>
    public class WeirGeometry : LannolorSePfsBase
    {
        public WeirGeometry(RootPfs rootPfs)
        {
        }

        public double W { get; set; }

        public double H { get; set; }
    }

    /// <summary>
    /// One level of a weir's QH relation.
    /// </summary>
    public class WeirQHRelations : LannolorSePfsBase
    {
        public WeirQHRelations(RootPfs rootPfs)
        {
        }

        public double HWeir { get; set; }

        public double Q { get; set; }

        public double Area { get; set; }

        public double Width { get; set; }

        public double HPos { get; set; }

        public double HNeg { get; set; }
    }

    /// <summary>
    /// Coefficients of the weir formulas (Honma and Villemonte).
    /// </summary>
    public class WeirFormula
    {
        public double WeirCoef1 { get; set; }

        public double WeirCoeff { get; set; }

        public double WeirExp { get; set; }

        public double InvertLevel { get; set; }
    }

    /// <summary>
    /// Coefficients of the extended Honma formula.
    /// </summary>
    public class ExtendHonmaFormula
    {
        public double HdHuP { get; set; }

        public double HdHuS { get; set; }

        public double A { get; set; }

        public double B { get; set; }

        public double P { get; set; }

        public double Q { get; set; }

        public double R { get; set; }

        public double Alpha { get; set; }

        public double Beta { get; set; }

        public double Gamma { get; set; }

        public double Delta { get; set; }
    }

    public class WeirPfs : StructureBasePfs
    {
        public WeirPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public WeirType AttributeType { get; set; }

        public ValveRegulation AttributeValve { get; set; }

        public double HorizOffset { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double CrestLevel { get; set; }

        public WeirGeometryType GeometryType { get; set; }

        public double GeometryDatum { get; set; }

        /// <summary>
        /// Where the geometry is taken from when it comes from cross sections.
        /// </summary>
        public string GeomRiverName { get; set; }

        public string GeomTopoID { get; set; }

        public double GeomChainage { get; set; }

        /// <summary>
        /// Head-loss coefficients: L, then P(ositive)/N(egative) flow, then I(nflow), O(utflow),
        /// F(ree overflow).
        /// </summary>
        public double LPI { get; set; }

        public double LPO { get; set; }

        public double LPF { get; set; }

        public double LNI { get; set; }

        public double LNO { get; set; }

        public double LNF { get; set; }

        /// <summary>
        /// Whether the QH relation is recalculated from the geometry.
        /// </summary>
        public bool AllowRecalculation { get; set; }

        public MHydroListBase<WeirGeometry> WeirGeometryList { get; } = new MHydroListBase<WeirGeometry>();

        public MHydroListBase<WeirQHRelations> WeirQHRelationsList { get; } = new MHydroListBase<WeirQHRelations>();

        public int NoQHRelations { get; set; }

        public WeirFormula WeirFormula { get; } = new WeirFormula();

        public ExtendHonmaFormula ExtendHonmaFormula { get; } = new ExtendHonmaFormula();
    }

    #endregion

    #region Culverts

    /// <summary>
    /// A width at a depth of an irregular culvert section.
    /// </summary>
    public class CulvertIrregular : LannolorSePfsBase
    {
        public CulvertIrregular(RootPfs rootPfs)
        {
        }

        public double Depth { get; set; }

        public double Width { get; set; }
    }

    /// <summary>
    /// Area, conveyance and hydraulic radius at a depth Y of a culvert.
    /// </summary>
    public class CulvertHydrPara : LannolorSePfsBase
    {
        public CulvertHydrPara(RootPfs rootPfs)
        {
        }

        public double Y { get; set; }

        public double Area { get; set; }

        public double Radius { get; set; }

        public double Conveyance { get; set; }
    }

    /// <summary>
    /// An orifice flow coefficient CO at a ratio YD of depth to culvert height.
    /// </summary>
    public class CulvertOrificeCoef : LannolorSePfsBase
    {
        public CulvertOrificeCoef(RootPfs rootPfs)
        {
        }

        public double YD { get; set; }

        public double CO { get; set; }
    }

    /// <summary>
    /// The critical discharge QC and flow type at a depth Y of a culvert.
    /// </summary>
    public class CulvertQHRelation : LannolorSePfsBase
    {
        public CulvertQHRelation(RootPfs rootPfs)
        {
        }

        public double Y { get; set; }

        public double QC { get; set; }

        public CulvertQHRelationType Type { get; set; }
    }

    public class CulvertPfs : StructureBasePfs
    {
        public CulvertPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public double HorizOffset { get; set; }

        public ValveRegulation ValveRegulation { get; set; }

        public double USInvert { get; set; }

        public double DSInvert { get; set; }

        public double Length { get; set; }

        public double Manning { get; set; }

        /// <summary>
        /// Number of culverts side by side.
        /// </summary>
        public int NoCulvert { get; set; }

        public SectionType SectionType { get; set; }

        public GeoType GeoType { get; set; }

        public IrregularType IrregularType { get; set; }

        public double GeoDiameter { get; set; }

        public double GeoWidth { get; set; }

        public double GeoHeight { get; set; }

        /// <summary>
        /// Where a standard geometry's cross section is taken from.
        /// </summary>
        public string GeomRiverName { get; set; }

        public string GeomTopoID { get; set; }

        public double GeomChainage { get; set; }

        /// <summary>
        /// Head-loss coefficients: L, then P(ositive)/N(egative) flow, then I(nflow), O(utflow),
        /// F(ree overflow), B(ends).
        /// </summary>
        public double LPI { get; set; }

        public double LPO { get; set; }

        public double LPF { get; set; }

        public double LPB { get; set; }

        public double LNI { get; set; }

        public double LNO { get; set; }

        public double LNF { get; set; }

        public double LNB { get; set; }

        public int NoQHRelations { get; set; }

        public MHydroListBase<CulvertIrregular> CulvertIrregularList { get; } = new MHydroListBase<CulvertIrregular>();

        public MHydroListBase<CulvertHydrPara> CulvertHydrParaList { get; } = new MHydroListBase<CulvertHydrPara>();

        public MHydroListBase<CulvertOrificeCoef> CulvertOrificeCoefPosList { get; } = new MHydroListBase<CulvertOrificeCoef>();

        public MHydroListBase<CulvertOrificeCoef> CulvertOrificeCoefNegList { get; } = new MHydroListBase<CulvertOrificeCoef>();

        /// <summary>
        /// QH relations of positive flow.
        /// </summary>
        public MHydroListBase<CulvertQHRelation> CulvertQHRelationList { get; } = new MHydroListBase<CulvertQHRelation>();

        public MHydroListBase<CulvertQHRelation> CulvertQHRelationNegList { get; } = new MHydroListBase<CulvertQHRelation>();
    }

    #endregion

    #region Pumps, gates, tabulated, energy loss, direct discharge

    /// <summary>
    /// A discharge Q at a head difference dH of a pump.
    /// </summary>
    public class PumpRelation : LannolorSePfsBase
    {
        public PumpRelation(RootPfs rootPfs)
        {
        }

        public double dH { get; set; }

        public double Q { get; set; }
    }

    public class PumpPfs : StructureBasePfs
    {
        public PumpPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EnumPumpType PumpType { get; set; }

        public double StartLevel { get; set; }

        public double StopLevel { get; set; }

        public double OutletLevel { get; set; }

        /// <summary>
        /// Constant discharge of a pump without relation.
        /// </summary>
        public double Discharge { get; set; }

        /// <summary>
        /// Start-up period, in hours.
        /// </summary>
        public double StartPeriod { get; set; }

        /// <summary>
        /// Shut-down period, in hours.
        /// </summary>
        public double ClosePeriod { get; set; }

        public MHydroListBase<PumpRelation> Relations { get; } = new MHydroListBase<PumpRelation>();
    }

    public class GatePfs : StructureBasePfs
    {
        public GatePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public GateType AttributeType { get; set; }

        public double HorizOffset { get; set; }

        public int GatesNo { get; set; }

        public double SillLevel { get; set; }

        public double GateWidth { get; set; }

        public double GateHeight { get; set; }

        public double InitialLevel { get; set; }

        public double MaxSpeed { get; set; }

        public double MaxLevel { get; set; }

        /// <summary>
        /// Head-loss coefficients of overflow and underflow gates.
        /// </summary>
        public double PosInflow { get; set; }

        public double PosOutflow { get; set; }

        public double PosFreeOverflow { get; set; }

        public double NegInflow { get; set; }

        public double NegOutflow { get; set; }

        public double NegFreeOverflow { get; set; }

        /// <summary>
        /// Contraction coefficient of an underflow gate.
        /// </summary>
        public double ContractionCoef { get; set; }

        /// <summary>
        /// Radial gate parameters.
        /// </summary>
        public double TuneFactor { get; set; }

        public double Radius { get; set; }

        public double Trunnion { get; set; }

        public double WeirCoeff { get; set; }

        public double WeirExp { get; set; }

        public double TranBottom { get; set; }

        public double TranDepth { get; set; }

        /// <summary>
        /// Sluice gate parameters: Con(trolled)/UC (uncontrolled), Sub(merged)/Free flow.
        /// </summary>
        public double ConSubHighLim { get; set; }

        public double ConSubLowLim { get; set; }

        public double ConFreeHighLim { get; set; }

        public double ConFreeLowLim { get; set; }

        public double UCSubHighLim { get; set; }

        public double UCSubLowLim { get; set; }

        public double ConSubCoef { get; set; }

        public double ConSubExp { get; set; }

        public double ConFreeCoef { get; set; }

        public double ConFreeExp { get; set; }

        public double UCSubCoef { get; set; }

        public double UCSubExp { get; set; }

        public double UCFreeCoef { get; set; }

        public double UCFreeExp { get; set; }
    }

    /// <summary>
    /// A structure given by a table of values, one row per row header and one column per column
    /// header.
    /// </summary>
    public class TabulatedPfs : StructureBasePfs
    {
        public TabulatedPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public TabulatedCalculationMode CalculationMode { get; set; }

        public double Datum { get; set; }

        public double DischargeFactor { get; set; }

        public double[] RowHeader { get; set; } = new double[0];

        public double[] ColumnHeader { get; set; } = new double[0];

        public double[][] DataTable { get; set; } = new double[0][];

        /// <summary>
        /// Makes the headers and the table the given size, filled with zeros.
        /// </summary>
        public void AllocateTable(int rows, int cols)
        {
            RowHeader = new double[rows];
            ColumnHeader = new double[cols];
            DataTable = Enumerable.Range(0, rows).Select(i => new double[cols]).ToArray();
        }
    }

    public class EnergyLossPfs : StructureBasePfs
    {
        public EnergyLossPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public bool UseUserDefined { get; set; }

        public double UserDefinedPosFlow { get; set; }

        public double UserDefinedNegFlow { get; set; }

        public bool UseContraction { get; set; }

        public double ContractionPosFlow { get; set; }

        public double ContractionNegFlow { get; set; }

        public bool UseExpansion { get; set; }

        public double ExpansionPosFlow { get; set; }

        public double ExpansionNegFlow { get; set; }

        public bool UseAbruptChange { get; set; }

        public double AbruptAlignChange { get; set; }

        public bool UseGradualChange { get; set; }

        public double GradualAlignChange { get; set; }

        public double GradualRoughCoef { get; set; }
    }

    /// <summary>
    /// A structure whose discharge is set directly.
    /// </summary>
    public class DirectDischargePfs : StructureBasePfs
    {
        public DirectDischargePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public double InitialDischarge { get; set; }

        public double MaxDischarge { get; set; }

        /// <summary>
        /// Largest change of discharge per second.
        /// </summary>
        public double MaxChange { get; set; }
    }

    #endregion

    #region Dam breaks

    public class DambreakPfs : StructureBasePfs
    {
        public DambreakPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EnumBreachFormula BreachFormula { get; set; }

        public EnumFailureMode FailureMode { get; set; }

        public double CrestLevel { get; set; }

        public double CrestLength { get; set; }

        /// <summary>
        /// Whether a cross section limits the breach.
        /// </summary>
        public bool ApplyLimitSection { get; set; }

        public string LimitBranchName { get; set; }

        public string LimitTopoID { get; set; }

        public double LimitChainage { get; set; }

        public double XCenterBreach { get; set; }

        public double MinBottomLevel { get; set; }

        public double MaxBottomWidth { get; set; }

        public double MaxBreachSlope { get; set; }

        public EnumFailureMoment FailureMoment { get; set; }

        public double HoursAfterStart { get; set; }

        public DateTime DateAndTime { get; set; }

        /// <summary>
        /// Reservoir water level at which the dam fails.
        /// </summary>
        public double ReservoirWL { get; set; }

        /// <summary>
        /// Head-loss coefficients: Pos(itive)/Neg(ative) flow, In(flow), Out(flow), F(ree)O(verflow).
        /// </summary>
        public double HLPosIn { get; set; }

        public double HLPosOut { get; set; }

        public double HLPosFO { get; set; }

        public double HLNegIn { get; set; }

        public double HLNegOut { get; set; }

        public double HLNegFO { get; set; }

        public double UpstreamSlope { get; set; }

        public double DownstreamSlope { get; set; }

        public double TopWidth { get; set; }

        public double GrainDiameter { get; set; }

        public double SpecificGravity { get; set; }

        public double Porosity { get; set; }

        public double CriticalShearStress { get; set; }

        public double SideErosionIndex { get; set; }

        public EnumFailureMode InitialFailureMode { get; set; }

        public double InitialLevel { get; set; }

        public double InitialWidth { get; set; }

        /// <summary>
        /// Level of the pipe at which piping starts.
        /// </summary>
        public double StartingLevel { get; set; }

        public double InitialDiameter { get; set; }

        public double Roughness { get; set; }

        public double CollapseRatio { get; set; }

        public double VolumeLossRatio { get; set; }

        public double CalibrationCoeff { get; set; }

        /// <summary>
        /// Breach level, breach width, breach slope and pipe level, each constant or a time series
        /// (set from the boundary file).
        /// </summary>
        public EnumTemporalType BreachLevelType { get; set; }

        public double BreachLevelValue { get; set; }

        public LannolorSeDfsSelection BreachLevelTS { get; } = new LannolorSeDfsSelection();

        public EnumTemporalType BreachWidthType { get; set; }

        public double BreachWidthValue { get; set; }

        public LannolorSeDfsSelection BreachWidthTS { get; } = new LannolorSeDfsSelection();

        public EnumTemporalType SlopeType { get; set; }

        public double SlopeValue { get; set; }

        public LannolorSeDfsSelection SlopeTS { get; } = new LannolorSeDfsSelection();

        public EnumTemporalType PipeLevelType { get; set; }

        public double PipeLevelValue { get; set; }

        public LannolorSeDfsSelection PipeLevelTS { get; } = new LannolorSeDfsSelection();
    }

    public class DambreakListPfs : MHydroListBase<DambreakPfs>
    {
        public DambreakListPfs(RootPfs rootPfs)
        {
        }
    }

    #endregion

    /// <summary>
    /// The structures of the setup, by kind.
    /// </summary>
    public class StructuresPfs
    {
        public StructuresPfs(RootPfs rootPfs)
        {
            DambreakList = new DambreakListPfs(rootPfs);
        }

        public MHydroListBase<WeirPfs> WeirList { get; } = new MHydroListBase<WeirPfs>();

        public MHydroListBase<CulvertPfs> CulvertList { get; } = new MHydroListBase<CulvertPfs>();

        public MHydroListBase<PumpPfs> PumpList { get; } = new MHydroListBase<PumpPfs>();

        public MHydroListBase<GatePfs> GateList { get; } = new MHydroListBase<GatePfs>();

        public MHydroListBase<TabulatedPfs> TabulatedList { get; } = new MHydroListBase<TabulatedPfs>();

        public MHydroListBase<EnergyLossPfs> EnergyLossList { get; } = new MHydroListBase<EnergyLossPfs>();

        public DambreakListPfs DambreakList { get; }

        public MHydroListBase<DirectDischargePfs> DischargeList { get; } = new MHydroListBase<DirectDischargePfs>();

        public MHydroListBase<BridgePfs> BridgeList { get; } = new MHydroListBase<BridgePfs>();

        /// <summary>
        /// The controllable structure (gate, pump or direct discharge) with that ID, compared
        /// without case; null when there is none.
        /// </summary>
        public StructureBasePfs GetContolStructureByID(string id)
        {
            return GateList.Cast<StructureBasePfs>()
                .Concat(PumpList)
                .Concat(DischargeList)
                .FirstOrDefault(s => string.Equals(s.ID, id, StringComparison.OrdinalIgnoreCase));
        }
    }
}
