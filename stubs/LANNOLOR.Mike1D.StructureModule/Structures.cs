// Stand-in for the 1D engine's structures: weirs, culverts, pumps, gates, tabulated, energy-loss,
// dam-break and discharge structures, their side-structure reservoirs and the structure collection.
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.StructureModule
{
    /// <summary>
    /// How a structure sits in the network. The host's structure types follow the same order,
    /// except that a general structure is a regime structure there.
    /// </summary>
    public enum StructureTypes
    {
        Regular,
        SideStructure,
        SideStructureReservoir,
        General
    }

    /// <summary>
    /// The flow directions a valve lets through.
    /// </summary>
    public enum ValveRegulation
    {
        None,
        OnlyPositiveFlow,
        OnlyNegativeFlow,
        NoFlow
    }

    public enum CulvertSectionTypes
    {
        Circular,
        Rectangular,
        RectangularWithWeir,
        Egg,
        Tabulated,
        Irregular
    }

    public enum CulvertFlowType
    {
        CulvertFlowUnknown,
        CulvertMultiFlow,
        CulvertFlowFree,
        CulvertFlowSubmerged,
        CulvertFlowPartlySubmerged
    }

    /// <summary>
    /// Where the pump takes its water: before the barrel, or (the default) after it.
    /// </summary>
    public enum PumpType
    {
        AfterBarrel,
        PreBarrel
    }

    /// <summary>
    /// What a tabulated structure's table gives; the host's calculation modes follow the same order.
    /// </summary>
    public enum TabulatedCalculationModes
    {
        DischargeFromLevels,
        UpstreamLevelFromDischargeAndDownstreamLevel,
        DownstreamLevelFromDischargeAndUpstreamLevel
    }

    public enum DamBreakFailureMode
    {
        FailureTop,
        FailureBottom,
        FailureSide,
        Erosion
    }

    public enum DamBreakFailureTrigger
    {
        FailureTimeAfterStart,
        FailureTimeDefault,
        FailureWaterLevel
    }

    public enum ErosionFailureModes
    {
        Breach,
        Pipe
    }

    /// <summary>
    /// The reservoir behind a side structure: its water level / surface area table and where it
    /// lies on the map.
    /// </summary>
    public class ReservoirData
    {
        public XYTable WaterLevelSurfaceAreaTable { get; set; }

        /// <summary>
        /// Map position of the reservoir; null when not given.
        /// </summary>
        public ICoordinate Coordinate { get; set; }
    }

    public interface IStructure
    {
        string ID { get; }

        string TopoID { get; }

        Location Location { get; }

        StructureTypes StructureType { get; }

        /// <summary>
        /// The reservoir of a side structure; null for other structures.
        /// </summary>
        ReservoirData SideStructureReservoir { get; }
    }

    /// <summary>
    /// A structure drawn beside its reach's marker.
    /// </summary>
    public interface IPlotableStructure : IStructure
    {
        double HorizontalOffSetFromMarker2 { get; }
    }

    /// <summary>
    /// A structure with head-loss coefficients for positive and negative flow.
    /// </summary>
    public interface IHeadLossStructure : IStructure
    {
        double HeadLossInflowPositiveFlow { get; }

        double HeadLossOutflowPositiveFlow { get; }

        double HeadLossFreeOverflowPositiveFlow { get; }

        double HeadLossInflowNegativeFlow { get; }

        double HeadLossOutflowNegativeFlow { get; }

        double HeadLossFreeOverflowNegativeFlow { get; }
    }

    /// <summary>
    /// What every structure has: id, place, type and side-structure reservoir.
    /// </summary>
    public abstract class AbstractStructure : IPlotableStructure
    {
        public string ID { get; set; }

        public string TopoID { get; set; }

        public Location Location { get; set; }

        public StructureTypes StructureType { get; set; }

        public ReservoirData SideStructureReservoir { get; set; }

        public double HorizontalOffSetFromMarker2 { get; set; }
    }

    /// <summary>
    /// A structure with head-loss coefficients.
    /// </summary>
    public abstract class HeadLossStructure : AbstractStructure, IHeadLossStructure
    {
        public double HeadLossInflowPositiveFlow { get; set; }

        public double HeadLossOutflowPositiveFlow { get; set; }

        public double HeadLossFreeOverflowPositiveFlow { get; set; }

        public double HeadLossInflowNegativeFlow { get; set; }

        public double HeadLossOutflowNegativeFlow { get; set; }

        public double HeadLossFreeOverflowNegativeFlow { get; set; }
    }

    /// <summary>
    /// The structures of a network and their shared solver parameters.
    /// </summary>
    public class StructureCollection
    {
        public List<IStructure> Structures { get; set; } = new List<IStructure>();

        public StructureParameters Parameters { get; set; } = new StructureParameters();
    }

    public class StructureParameters
    {
        /// <summary>
        /// Level increment used in the structure iterations.
        /// </summary>
        public double Delhs { get; set; }

        public double MinimumHeadloss { get; set; }

        public int MaximumIterationsInStructure { get; set; }
    }

    #region Weirs

    /// <summary>
    /// A level and the width at that level.
    /// </summary>
    public class LevelWidth
    {
        public double Level { get; set; }

        public double Width { get; set; }
    }

    public interface ILevelWidths
    {
        int Count { get; }

        LevelWidth this[int index] { get; }
    }

    public class LevelWidths : List<LevelWidth>, ILevelWidths
    {
    }

    /// <summary>
    /// One level of a weir's free-overflow QH relation.
    /// </summary>
    public interface IFreeOverFlowLevelData
    {
        double HWeir { get; }

        double Discharge { get; }

        double Area { get; }

        double Width { get; }

        double HPos { get; }

        double HNeg { get; }
    }

    public class FreeOverFlowLevelData : IFreeOverFlowLevelData
    {
        public double HWeir { get; set; }

        public double Discharge { get; set; }

        public double Area { get; set; }

        public double Width { get; set; }

        public double HPos { get; set; }

        public double HNeg { get; set; }
    }

    public interface IFreeOverFlowData
    {
        int Count { get; }

        IFreeOverFlowLevelData this[int index] { get; }
    }

    public class FreeOverFlowData : List<FreeOverFlowLevelData>, IFreeOverFlowData
    {
        IFreeOverFlowLevelData IFreeOverFlowData.this[int index]
        {
            get { return this[index]; }
        }
    }

    /// <summary>
    /// The geometry of a broad-crested weir: level-width pairs above a datum, or taken from the
    /// cross sections at the weir.
    /// </summary>
    public class BroadCrestedWeirGeometry
    {
        public double Datum { get; set; }

        public bool GeometryDataFromCrossSections { get; set; }

        public ILevelWidths LevelWidths { get; set; } = new LevelWidths();
    }

    public interface IBroadCrestedWeir : IStructure
    {
    }

    public interface IVillemonteWeir : IStructure
    {
    }

    public interface IHonmaWeir : IStructure
    {
    }

    public interface IExtendedHonmaWeir : IStructure
    {
    }

    public class BroadCrestedWeir : HeadLossStructure, IBroadCrestedWeir
    {
        public ValveRegulation Valve { get; set; }

        public BroadCrestedWeirGeometry WeirGeometry { get; set; } = new BroadCrestedWeirGeometry();

        /// <summary>
        /// Whether the weir's QH relation is given rather than computed from its geometry.
        /// </summary>
        public bool SpecialWeir { get; set; }

        public IFreeOverFlowData FreeOverFlowQHRelations { get; set; } = new FreeOverFlowData();
    }

    public class VillemonteWeir : AbstractStructure, IVillemonteWeir
    {
        public ValveRegulation Valve { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public double WeirCoefficient { get; set; }

        public double WeirExponent { get; set; }

        public double InvertLevel { get; set; }
    }

    public class HonmaWeir : AbstractStructure, IHonmaWeir
    {
        public ValveRegulation Valve { get; set; }

        public double CrestLevel { get; set; }

        public double CrestWidth { get; set; }

        public double WeirCoefficient { get; set; }
    }

    /// <summary>
    /// A Honma weir with the coefficients of the extended formula.
    /// </summary>
    public class ExtendedHonmaWeir : AbstractStructure, IExtendedHonmaWeir
    {
        public ValveRegulation Valve { get; set; }

        public double CrestLevel { get; set; }

        public double CrestWidth { get; set; }

        public double CrestHeight { get; set; }

        public double hdhu_P { get; set; }

        public double hdhu_S { get; set; }

        public double CoefficientA { get; set; }

        public double CoefficientB { get; set; }

        public double CoefficientP { get; set; }

        public double CoefficientQ { get; set; }

        public double CoefficientR { get; set; }

        public double Alpha { get; set; }

        public double Beta { get; set; }

        public double Gamma { get; set; }

        public double Delta { get; set; }
    }

    #endregion

    #region Culverts

    /// <summary>
    /// The cross section of a culvert: a standard shape or level-width pairs.
    /// </summary>
    public class CulvertGeometry
    {
        public CulvertSectionTypes GeometryType { get; set; }

        public bool Closed { get; set; }

        public double Diameter { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// Level-width pairs of a tabulated or irregular section.
        /// </summary>
        public LevelWidths Data { get; set; }
    }

    /// <summary>
    /// Area, conveyance and hydraulic radius at each depth of a culvert.
    /// </summary>
    public class CulvertHydraulicParameters
    {
        public double[] Depths { get; set; } = new double[0];

        public double[] Areas { get; set; } = new double[0];

        public double[] Radii { get; set; } = new double[0];

        public double[] Conveyance { get; set; } = new double[0];

        /// <summary>
        /// Number of depths.
        /// </summary>
        public int Count
        {
            get { return Depths.Length; }
        }
    }

    public class OrificeFlowCoefficient
    {
        /// <summary>
        /// Upstream depth over culvert height.
        /// </summary>
        public double YOverD { get; set; }

        public double Coefficient { get; set; }
    }

    /// <summary>
    /// The critical discharge and flow type at a depth.
    /// </summary>
    public class CulvertQhFlowtypeRelation
    {
        public double Y { get; set; }

        public double CriticalDischarge { get; set; }

        public CulvertFlowType FlowType { get; set; }
    }

    public class Culvert : HeadLossStructure
    {
        public ValveRegulation Valve { get; set; }

        public double HeadLossBendsPositiveFlow { get; set; }

        public double HeadLossBendsNegativeFlow { get; set; }

        public double UpstreamInvertLevel { get; set; }

        public double DownstreamInvertLevel { get; set; }

        public double Length { get; set; }

        public double Mannings_n { get; set; }

        /// <summary>
        /// Number of identical culverts side by side.
        /// </summary>
        public int Multiplicator { get; set; } = 1;

        public CulvertGeometry Geometry { get; set; } = new CulvertGeometry();

        public CulvertHydraulicParameters HydraulicParameters { get; set; }

        public List<OrificeFlowCoefficient> OrificeFlowCoefficientsPositiveFlow { get; set; }

        public List<OrificeFlowCoefficient> OrificeFlowCoefficientsNegativeFlow { get; set; }

        public List<CulvertQhFlowtypeRelation> QhFlowtypeRelationsPositiveFlow { get; set; }

        public List<CulvertQhFlowtypeRelation> QhFlowtypeRelationsNegativeFlow { get; set; } = new List<CulvertQhFlowtypeRelation>();
    }

    #endregion

    #region Pumps

    public interface IPump : IStructure
    {
    }

    public class Pump : AbstractStructure, IPump
    {
        public PumpType PumpType { get; set; }

        public double StartLevel { get; set; }

        public double StopLevel { get; set; }

        public double OutletLevel { get; set; }

        /// <summary>
        /// The discharge of a pump without a head-discharge relation.
        /// </summary>
        public double ConstantFlow { get; set; }

        /// <summary>
        /// Discharge (Y) as a function of head difference (X); null for a constant discharge.
        /// </summary>
        public XYTable HQRelation { get; set; }

        public TimeSpan AccelerationTime { get; set; }

        public TimeSpan DecelerationTime { get; set; }
    }

    #endregion

    #region Gates

    public interface IGate : IStructure
    {
        /// <summary>
        /// Number of identical gates.
        /// </summary>
        int Multiplicator { get; }

        double SillLevel { get; }

        double Width { get; }

        double InitialGateLevel { get; }

        double MaxSpeed { get; }

        bool UseMaxValue { get; }

        double MaxValue { get; }
    }

    public interface IRadialGate : IGate
    {
        double TuneFactor { get; }

        double Height { get; }

        double Radius { get; }

        double Trunnion { get; }

        double WeirCoefficient { get; }

        double WeirExponent { get; }

        double TransitionBottom { get; }

        double TransitionDepth { get; }
    }

    /// <summary>
    /// A sluice gate: coefficients and exponents of the controlled submerged (Cs), controlled free
    /// (Cf) and uncontrolled (Us, Uf) flow, with the limits between them.
    /// </summary>
    public interface ISluiceGate : IGate
    {
        double Height { get; }

        double UpperLimit1 { get; }

        double LowerLimit1 { get; }

        double UpperLimit2 { get; }

        double LowerLimit2 { get; }

        double UpperLimit3 { get; }

        double LowerLimit3 { get; }

        double CsA { get; }

        double CsB { get; }

        double CfA { get; }

        double CfB { get; }

        double UsA { get; }

        double UsB { get; }

        double UfA { get; }

        double UfB { get; }
    }

    /// <summary>
    /// What every gate has.
    /// </summary>
    public abstract class Gate : AbstractStructure, IGate
    {
        public int Multiplicator { get; set; } = 1;

        public double SillLevel { get; set; }

        public double Width { get; set; }

        public double InitialGateLevel { get; set; }

        public double MaxSpeed { get; set; }

        public bool UseMaxValue { get; set; }

        public double MaxValue { get; set; }
    }

    /// <summary>
    /// A gate with head-loss coefficients.
    /// </summary>
    public abstract class HeadLossGate : Gate, IHeadLossStructure
    {
        public double HeadLossInflowPositiveFlow { get; set; }

        public double HeadLossOutflowPositiveFlow { get; set; }

        public double HeadLossFreeOverflowPositiveFlow { get; set; }

        public double HeadLossInflowNegativeFlow { get; set; }

        public double HeadLossOutflowNegativeFlow { get; set; }

        public double HeadLossFreeOverflowNegativeFlow { get; set; }
    }

    public class OverFlowGate : HeadLossGate
    {
    }

    public class UnderFlowGate : HeadLossGate
    {
        public double UnderFlowCoefficient { get; set; }
    }

    public class RadialGate : Gate, IRadialGate
    {
        public double TuneFactor { get; set; }

        public double Height { get; set; }

        public double Radius { get; set; }

        public double Trunnion { get; set; }

        public double WeirCoefficient { get; set; }

        public double WeirExponent { get; set; }

        public double TransitionBottom { get; set; }

        public double TransitionDepth { get; set; }
    }

    public class SluiceGate : Gate, ISluiceGate
    {
        public double Height { get; set; }

        public double UpperLimit1 { get; set; }

        public double LowerLimit1 { get; set; }

        public double UpperLimit2 { get; set; }

        public double LowerLimit2 { get; set; }

        public double UpperLimit3 { get; set; }

        public double LowerLimit3 { get; set; }

        public double CsA { get; set; }

        public double CsB { get; set; }

        public double CfA { get; set; }

        public double CfB { get; set; }

        public double UsA { get; set; }

        public double UsB { get; set; }

        public double UfA { get; set; }

        public double UfB { get; set; }
    }

    #endregion

    #region Tabulated, energy loss and discharge structures

    /// <summary>
    /// A structure given by a table: one row per row header, one column per column header.
    /// </summary>
    public interface ITabulated : IStructure
    {
        TabulatedCalculationModes CalculationMode { get; }

        double WaterLevelDatum { get; }

        double DischargeFactor { get; }

        int NumberOfRows { get; }

        int NumberOfCols { get; }

        double[] RowHeader { get; }

        double[] ColumnHeader { get; }

        double[][] Table { get; }
    }

    public class TabulatedStructure : AbstractStructure, ITabulated
    {
        public TabulatedCalculationModes CalculationMode { get; set; }

        public double WaterLevelDatum { get; set; }

        public double DischargeFactor { get; set; } = 1;

        public double[] RowHeader { get; set; } = new double[0];

        public double[] ColumnHeader { get; set; } = new double[0];

        /// <summary>
        /// The values, row by row.
        /// </summary>
        public double[][] Table { get; set; } = new double[0][];

        public int NumberOfRows
        {
            get { return RowHeader.Length; }
        }

        public int NumberOfCols
        {
            get { return ColumnHeader.Length; }
        }
    }

    /// <summary>
    /// Local energy losses at a place of a reach, each kind switched on by its flag.
    /// </summary>
    public interface IEnergyLoss : IStructure
    {
        bool UseUserDefined { get; }

        double PosUserDefined { get; }

        double NegUserDefined { get; }

        bool UseContractionLoss { get; }

        double PosContraction { get; }

        double NegContraction { get; }

        bool UseExpansionLoss { get; }

        double PosExpansion { get; }

        double NegExpansion { get; }

        bool UseAbruptChange { get; }

        double AbruptAlignmentChange { get; }

        bool UseGradualChange { get; }

        double GradualAlignmentChange { get; }

        double Roughness { get; }
    }

    public class EnergyLoss : AbstractStructure, IEnergyLoss
    {
        public bool UseUserDefined { get; set; }

        public double PosUserDefined { get; set; }

        public double NegUserDefined { get; set; }

        public bool UseContractionLoss { get; set; }

        public double PosContraction { get; set; }

        public double NegContraction { get; set; }

        public bool UseExpansionLoss { get; set; }

        public double PosExpansion { get; set; }

        public double NegExpansion { get; set; }

        public bool UseAbruptChange { get; set; }

        public double AbruptAlignmentChange { get; set; }

        public bool UseGradualChange { get; set; }

        public double GradualAlignmentChange { get; set; }

        public double Roughness { get; set; }
    }

    /// <summary>
    /// A structure whose discharge is set directly (by control rules).
    /// </summary>
    public interface IDischargeStructure : IStructure
    {
        double InitialDischarge { get; }

        /// <summary>
        /// Largest change of discharge per second.
        /// </summary>
        double MaxDischargeSpeed { get; }

        bool UseMaxDischarge { get; }

        double MaxDischarge { get; }
    }

    public class DischargeStructure : AbstractStructure, IDischargeStructure
    {
        public double InitialDischarge { get; set; }

        public double MaxDischargeSpeed { get; set; }

        public bool UseMaxDischarge { get; set; }

        public double MaxDischarge { get; set; }
    }

    #endregion

    #region Dam breaks

    public interface IDamBreakBase : IStructure
    {
    }

    /// <summary>
    /// A dam break by the energy-equation method, with erosion and piping parameters.
    /// </summary>
    public interface IDamBreak : IDamBreakBase, IHeadLossStructure
    {
        DamBreakFailureMode FailureMode { get; }

        double CrestLevel { get; }

        double CrestWidth { get; }

        /// <summary>
        /// The cross section that limits the breach; null when none limits it.
        /// </summary>
        Location LimitCrossSectionLocation { get; }

        string LimitCrossSectionTopoID { get; }

        double LimitCrossSectionBreachCenter { get; }

        DamBreakFailureTrigger FailureTrigger { get; }

        double FailOnHoursAfterStart { get; }

        DateTime FailOnDateTime { get; }

        double FailOnWaterLevel { get; }

        DamBreakErosion Erosion { get; }
    }

    /// <summary>
    /// A dam break by the NWS method.
    /// </summary>
    public interface IDamBreakNWS : IDamBreakBase
    {
        DamBreakFailureMode FailureMode { get; }

        double CrestLevel { get; }

        double CrestWidth { get; }

        DamBreakFailureTrigger FailureTrigger { get; }

        double FailOnHoursAfterStart { get; }

        DateTime FailOnDateTime { get; }

        double FailOnWaterLevel { get; }
    }

    /// <summary>
    /// The erosion and piping parameters of a dam break.
    /// </summary>
    public class DamBreakErosion
    {
        public ErosionFailureModes FailureMode { get; set; }

        public double FinalBottomLevel { get; set; }

        public double FinalBottomWidth { get; set; }

        public double BreachSlope { get; set; }

        public double UpstreamSlope { get; set; }

        public double DownstreamSlope { get; set; }

        public double TopWidth { get; set; }

        public double GrainDiameter { get; set; }

        public double SpecificGravity { get; set; }

        public double Porosity { get; set; }

        public double CriticalShearStress { get; set; }

        public double SideErosionIndex { get; set; }

        public double InitialBreachFailureLevel { get; set; }

        public double InitialBreachFailureWidth { get; set; }

        public double PipeLevel { get; set; }

        public double PipeDiameter { get; set; }

        public double PipeRoughness { get; set; }

        public double PipeFailureCollapseRatio { get; set; }

        public double PipeFailureVolumeLossRatio { get; set; }

        public double PipeFailureCalibrationCoefficient { get; set; }
    }

    public class DamBreak : HeadLossStructure, IDamBreak
    {
        public DamBreakFailureMode FailureMode { get; set; }

        public double CrestLevel { get; set; }

        public double CrestWidth { get; set; }

        public Location LimitCrossSectionLocation { get; set; }

        public string LimitCrossSectionTopoID { get; set; }

        public double LimitCrossSectionBreachCenter { get; set; }

        public DamBreakFailureTrigger FailureTrigger { get; set; }

        public double FailOnHoursAfterStart { get; set; }

        public DateTime FailOnDateTime { get; set; }

        public double FailOnWaterLevel { get; set; }

        public DamBreakErosion Erosion { get; set; } = new DamBreakErosion();
    }

    public class DamBreakNWS : AbstractStructure, IDamBreakNWS
    {
        public DamBreakFailureMode FailureMode { get; set; }

        public double CrestLevel { get; set; }

        public double CrestWidth { get; set; }

        public DamBreakFailureTrigger FailureTrigger { get; set; }

        public double FailOnHoursAfterStart { get; set; }

        public DateTime FailOnDateTime { get; set; }

        public double FailOnWaterLevel { get; set; }
    }

    #endregion
}
