// Stand-in for the host program's HD parameters: bed resistance, initial conditions, wind friction,
// groundwater leakage and additional results, each with a global value and values at chainages.
using System;
using LANNOLOR.SetupEditorEx.Data;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumBedResistanceFormula
    {
        Manning,
        Chezy,
        Strickler,
        HydraulicRadius
    }

    public enum EnumBedResistanceApproach
    {
        Uniform
    }

    public enum EnumDischargeType
    {
        Discharge
    }

    public enum EnumLevelType
    {
        Level,
        Depth
    }

    public enum EnumGlobalValueType
    {
        PerBranchAndChainage,
        Steady
    }

    /// <summary>
    /// A bed resistance number at a chainage of a branch.
    /// </summary>
    public class HDBedResistancePfs : MapObjectChainageBase
    {
        public HDBedResistancePfs(Guid branchId, PointShape shape, RootPfs rootPfs) : base(rootPfs)
        {
            BranchID = branchId;
            Shape = shape;
        }

        public double ResistanceNumber { get; set; }
    }

    /// <summary>
    /// The local bed resistance numbers, with the global formula, approach and number.
    /// </summary>
    public class HDBedResistanceListPfs : MHydroListBase<HDBedResistancePfs>
    {
        public HDBedResistanceListPfs(RootPfs rootPfs)
        {
        }

        public EnumBedResistanceFormula GlobalFormula { get; set; }

        public EnumBedResistanceApproach GlobalApproach { get; set; }

        public double GlobalResistanceNumber { get; set; }
    }

    /// <summary>
    /// An initial discharge and water level at a chainage of a branch.
    /// </summary>
    public class HDInitialConditionsPfs : MapObjectChainageBase
    {
        public HDInitialConditionsPfs(Guid branchId, PointShape shape, RootPfs rootPfs) : base(rootPfs)
        {
            BranchID = branchId;
            Shape = shape;
        }

        public EnumDischargeType DischargeType { get; set; }

        public double Discharge { get; set; }

        public double WaterLevel { get; set; }
    }

    /// <summary>
    /// The local initial conditions, with the global values and the hot starts.
    /// </summary>
    public class HdInitialConditionListPfs : MHydroListBase<HDInitialConditionsPfs>
    {
        public HdInitialConditionListPfs(RootPfs rootPfs)
        {
        }

        /// <summary>
        /// Whether the simulation starts from a steady state or from the given values.
        /// </summary>
        public EnumGlobalValueType GlobalValueType { get; set; }

        public EnumDischargeType GlobalDischargeType { get; set; }

        public double GlobalDischarge { get; set; }

        /// <summary>
        /// Whether <see cref="GlobalWaterLevel"/> is a level or a depth.
        /// </summary>
        public EnumLevelType GlobalLevelType { get; set; }

        public double GlobalWaterLevel { get; set; }

        /// <summary>
        /// Whether the local values of the list are used.
        /// </summary>
        public bool UseLocalValue { get; set; }

        public bool UseHotStartSolution { get; set; }

        public MHydroListBase<HotstartPfs> HotstartList { get; } = new MHydroListBase<HotstartPfs>();
    }

    /// <summary>
    /// A wind friction factor at a chainage of a branch.
    /// </summary>
    public class HDWindFrictionPfs : MapObjectChainageBase
    {
        public HDWindFrictionPfs(Guid branchId, PointShape shape, RootPfs rootPfs) : base(rootPfs)
        {
            BranchID = branchId;
            Shape = shape;
        }

        public double WindScalingFactor { get; set; } = 1;
    }

    /// <summary>
    /// The local wind friction factors, with the global one.
    /// </summary>
    public class HdWindFrictionListPfs : MHydroListBase<HDWindFrictionPfs>
    {
        public HdWindFrictionListPfs(RootPfs rootPfs)
        {
        }

        public double GlobalWindScalingFactor { get; set; } = 1;
    }

    /// <summary>
    /// A groundwater leakage coefficient at a chainage of a branch.
    /// </summary>
    public class GroundWaterLeakagePfs : MapObjectChainageBase
    {
        public GroundWaterLeakagePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public double LeakageCoeff { get; set; }
    }

    /// <summary>
    /// The local groundwater leakage coefficients, with the global one and the groundwater head
    /// (constant or from a time-series file).
    /// </summary>
    public class GWLeakageListPfs : MHydroListBase<GroundWaterLeakagePfs>
    {
        public GWLeakageListPfs(RootPfs rootPfs)
        {
        }

        public bool IncludeGWLeakage { get; set; }

        public double LeakageCoeff { get; set; }

        public EnumTemporalType GWHeadType { get; set; }

        public double GWHeadValue { get; set; }

        public LannolorSeDfsSelection GWHeadTS { get; } = new LannolorSeDfsSelection();
    }

    /// <summary>
    /// The additional HD quantities written to the results, and the data-assimilation output.
    /// </summary>
    public class HDAdditionalResultsPfs
    {
        public HDAdditionalResultsPfs(RootPfs rootPfs)
        {
        }

        public bool Velocity { get; set; }

        public bool VelocityStruct { get; set; }

        public bool Discharge { get; set; }

        public bool DischargeStruct { get; set; }

        public bool FlowArea { get; set; }

        public bool FlowAreaStruct { get; set; }

        public bool FlowWidth { get; set; }

        public bool WLSlope { get; set; }

        public bool Radius { get; set; }

        public bool Resistance { get; set; }

        public bool Conveyance { get; set; }

        public bool Froude { get; set; }

        public bool VolumeGrid { get; set; }

        public bool VolumeTot { get; set; }

        public bool MassErrGrid { get; set; }

        public bool MassErrTot { get; set; }

        public bool AccMassErrGrid { get; set; }

        public bool AccMassErrTot { get; set; }

        public bool TimeStep { get; set; }

        public bool NRJLevel { get; set; }

        public bool NRJLevelSlope { get; set; }

        /// <summary>
        /// Whether confidence limits are written, at the levels of <see cref="HDaddPercent"/>.
        /// </summary>
        public bool HDaddConf { get; set; }

        /// <summary>
        /// Whether standard deviations are written.
        /// </summary>
        public bool HDaddDev { get; set; }

        /// <summary>
        /// Whether the corrections are written.
        /// </summary>
        public bool HDaddCorr { get; set; }

        /// <summary>
        /// Whether the Kalman gains are written.
        /// </summary>
        public bool HDaddGain { get; set; }

        public MHydroListBase<DAPercentPfs> HDaddPercent { get; } = new MHydroListBase<DAPercentPfs>();
    }
}
