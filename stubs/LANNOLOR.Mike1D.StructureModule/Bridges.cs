// Stand-in for the 1D engine's bridges: the bridge structure, its geometries (cross-section,
// FHWA and arch/pier) and its coefficient tables.
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.StructureModule
{
    /// <summary>
    /// The method a bridge's free-surface flow is computed with.
    /// </summary>
    public enum BridgeType
    {
        Opening,
        CulvertOpening,
        FHWA,
        HydraulicArches,
        BriesArchBridge,
        NaglerWeir,
        Yarnell
    }

    /// <summary>
    /// The kind of a bridge opening side in the FHWA method.
    /// </summary>
    public enum FHWAMode
    {
        NoData,
        Bridge,
        Combined,
        Culvert
    }

    public enum SpurType
    {
        Emerged,
        Submerged
    }

    public enum EntranceType
    {
        KM,
        RWA
    }

    /// <summary>
    /// Whether discharge coefficients are absolute or given by degree of submergence.
    /// </summary>
    public enum DisCoefType
    {
        Absolute,
        SubmergenceDegree
    }

    public enum SubmergenceType
    {
        None,
        CulvertFlow,
        UsbprCulvertInsertListed
    }

    public enum OverflowType
    {
        Formula,
        Tabulated,
        Weir
    }

    public interface IBridgeStructure : IStructure
    {
    }

    /// <summary>
    /// The geometry of a bridge; its class says which kind.
    /// </summary>
    public abstract class BridgeGeometryBase
    {
    }

    /// <summary>
    /// A bridge opening given by the cross sections upstream and downstream of it, with their
    /// markers (indices into the points), stagnation points and resistance.
    /// </summary>
    public class CrossSectionBridgeGeometry : BridgeGeometryBase
    {
        public double skewnessAngle { get; set; }

        /// <summary>
        /// Width blocked by piers.
        /// </summary>
        public double pierBp { get; set; }

        public ResistanceFormulation resistType { get; set; }

        public double resistValue { get; set; }

        public double WaterWayLengthLeft { get; set; }

        public double WaterWayLengthRight { get; set; }

        public double Datum { get; set; }

        public double DatumDownstream { get; set; }

        public bool UseDefaultStagnationPoints { get; set; }

        public double StagnationPointUpStreamLeft { get; set; }

        public double StagnationPointUpStreamRight { get; set; }

        public double StagnationPointDownStreamLeft { get; set; }

        public double StagnationPointDownStreamRight { get; set; }

        /// <summary>
        /// Whether the downstream section is given by a slope instead of a cross section.
        /// </summary>
        public bool UseSlope { get; set; }

        public double Slope { get; set; }

        public double[] dataX_up { get; set; } = new double[0];

        public double[] dataZ_up { get; set; } = new double[0];

        public double[] relRes_up { get; set; } = new double[0];

        public int xm1_up { get; set; }

        public int xm3_up { get; set; }

        public int xm4_up { get; set; }

        public int xm5_up { get; set; }

        public double[] dataX_do { get; set; } = new double[0];

        public double[] dataZ_do { get; set; } = new double[0];

        public double[] relRes_do { get; set; } = new double[0];

        public int xm1_do { get; set; }

        public int xm3_do { get; set; }

        public int xm4_do { get; set; }

        public int xm5_do { get; set; }
    }

    /// <summary>
    /// The FHWA bridge geometry: the cross sections plus each side's opening, entrance, spur dykes
    /// and embankment.
    /// </summary>
    public class FHWABridgeGeometry : CrossSectionBridgeGeometry
    {
        public FHWAMode ModeLeft { get; set; }

        public FHWAMode ModeRight { get; set; }

        public double WaterWayLevelLeft { get; set; }

        public double WaterWayLevelRight { get; set; }

        public EntranceType EntranceTypeLeft { get; set; }

        public EntranceType EntranceTypeRight { get; set; }

        public double EntranceRadiusLeft { get; set; }

        public double EntranceRadiusRight { get; set; }

        public double EntranceWidthLeft { get; set; }

        public double EntranceWidthRight { get; set; }

        public double EntranceAngleLeft { get; set; }

        public double EntranceAngleRight { get; set; }

        public double SlopeLeft { get; set; }

        public double SlopeRight { get; set; }

        public SpurType spurDykesTypeLeft { get; set; }

        public SpurType spurDykesTypeRight { get; set; }

        public double SpurDykesLengthLeft { get; set; }

        public double SpurDykesLengthRight { get; set; }

        public double SpurDykesOffsetLeft { get; set; }

        public double SpurDykesOffsetRight { get; set; }

        public double SpurDykesAngleLeft { get; set; }

        public double SpurDykesAngleRight { get; set; }
    }

    /// <summary>
    /// The arches of an arch bridge or the piers of a pier bridge.
    /// </summary>
    public class ArchPierBridgeGeometry : BridgeGeometryBase
    {
        public int nArches { get; set; }

        public double bottomCurvature { get; set; }

        public double topCurvature { get; set; }

        public double radiusCurvature { get; set; }

        public double openWidth { get; set; }

        /// <summary>
        /// Opening width below the arches' spring line.
        /// </summary>
        public double openWidthSub { get; set; }
    }

    /// <summary>
    /// How flow under a submerged bridge deck is computed.
    /// </summary>
    public class BridgeSubmergence
    {
        public SubmergenceType Method { get; set; }

        public double ContractionLoss { get; set; }

        public double ExpansionLoss { get; set; }

        public double CoefficientDischarge { get; set; }
    }

    /// <summary>
    /// How flow over a bridge's road is computed.
    /// </summary>
    public class BridgeOverflow
    {
        public OverflowType Method { get; set; }

        /// <summary>
        /// Length of the overflowed road.
        /// </summary>
        public double Length { get; set; }
    }

    /// <summary>
    /// A bridge (or one opening of a bridge). Each coefficient table holds one table per side
    /// (left, then right for an asymmetric bridge); null when not given.
    /// </summary>
    public class BridgeBase : AbstractStructure, IBridgeStructure
    {
        public BridgeType Method { get; set; }

        public BridgeGeometryBase BridgeGeometry { get; set; }

        public bool UsePreProcessedBridgeTable { get; set; }

        public bool IsAsymmetric { get; set; }

        public bool UseSpurDykes { get; set; }

        public bool UseEccentricity { get; set; }

        public bool UsePiers { get; set; }

        /// <summary>
        /// Whether piers are pile bents.
        /// </summary>
        public bool UsePiersPiles { get; set; }

        public bool UseSkewness { get; set; }

        public bool UseSubmergence { get; set; }

        public bool UseOverflow { get; set; }

        public DisCoefType DisCoefType { get; set; }

        /// <summary>
        /// Level of the bridge soffit.
        /// </summary>
        public double Bottomlevel { get; set; }

        /// <summary>
        /// Level of the bridge deck.
        /// </summary>
        public double Toplevel { get; set; }

        public BridgeSubmergence BridgeSubmergence { get; set; }

        public BridgeOverflow BridgeOverflow { get; set; }

        /// <summary>
        /// The culvert that carries submerged flow, by id.
        /// </summary>
        public string CulvertID { get; set; }

        /// <summary>
        /// The weir that carries overflow, by id.
        /// </summary>
        public string WeirID { get; set; }

        public double[][,] BaseCoef { get; set; }

        public double[][,] Entrance { get; set; }

        public double[][,] Froude { get; set; }

        public double[][,] Eccentricity { get; set; }

        public double[][,] Skew { get; set; }

        public double[][,] Piers { get; set; }

        public double[][,] Dykes1 { get; set; }

        public double[][,] Dykes2 { get; set; }

        public double[][,] Beta { get; set; }

        public double[][,] Theta { get; set; }

        public double[][,] Submerged { get; set; }

        public double[][,] Road1 { get; set; }

        public double[][,] Road2 { get; set; }

        public double[][,] SubFac { get; set; }
    }
}
