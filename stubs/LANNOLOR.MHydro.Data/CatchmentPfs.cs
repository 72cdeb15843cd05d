// Stand-in for the host program's rainfall-runoff catchments: a catchment with the parameters of its
// runoff model in the host's units (km², mm, hours, percent) and its time series.
using System.Collections.Generic;
using LANNOLOR.SetupEditorEx.Data;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumRainfallRunoffModelType
    {
        NAM,
        UnitHydrograph,
        DefinedImpervious,
        KinematicWave
    }

    public enum EnumTimeAreaCurveType
    {
        Curve1,
        Curve2,
        Curve3
    }

    public enum EnumFrictionType
    {
        Manning
    }

    public enum EnumAbstractionInputType
    {
        FixedConstantAbstraction,
        MonthlyVariation
    }

    public enum EnumSeasonalDegreeDayCoeffInputType
    {
        None,
        MonthlyVariation
    }

    public enum EnumHydrographType
    {
        Table,
        SCS,
        Triangular
    }

    public enum EnumLossModelType
    {
        Horton,
        RunOffCoefficient,
        Hydrology,
        SCS_CN
    }

    public enum EnumLagTimeType
    {
        FixedLagTime,
        CalculatedLagTime
    }

    /// <summary>
    /// A rainfall-runoff catchment drawn on the map.
    /// </summary>
    public class CatchmentPfs : MapObjectBase
    {
        private const int Months = 12;
        private int _numberOfSnowZones;

        public CatchmentPfs(RootPfs rootPfs) : base(rootPfs)
        {
            for (int month = 0; month < Months; month++)
            {
                SeasonalVariationList.Add(new CatchmentSeasonalVariationPfs());
            }
        }

        /// <summary>
        /// Area in km².
        /// </summary>
        public double Area { get; set; }

        /// <summary>
        /// Whether the area is taken from the shape rather than from <see cref="Area"/>.
        /// </summary>
        public bool UseShapeArea { get; set; }

        public MultipolygonShape Shape { get; set; }

        /// <summary>
        /// Where the runoff leaves the catchment.
        /// </summary>
        public PointShape OutletNode { get; set; }

        /// <summary>
        /// Whether a calibration plot against the observed discharge is made.
        /// </summary>
        public bool CalibrationPlot { get; set; }

        public EnumRainfallRunoffModelType RainfallRunoffModel { get; set; }

        public CatchmentTimeseriesPfs RainfallRunoff_Timeseries { get; } = new CatchmentTimeseriesPfs();

        public CatchmentTimeAreaPfs RainfallRunoff_TimeArea { get; } = new CatchmentTimeAreaPfs();

        public CatchmentKinematicWavePfs RainfallRunoff_KinematicWave { get; } = new CatchmentKinematicWavePfs();

        public CatchmentAdditionalUrbanParamsPfs RainfallRunoff_AdditionalUrbanParams { get; } = new CatchmentAdditionalUrbanParamsPfs();

        public CatchmentUHMParametersPfs RainfallRunoff_UHM_Parameters { get; } = new CatchmentUHMParametersPfs();

        public CatchmentNamSurfaceRootZonePfs RainfallRunoff_NAM_SurfaceRootZone { get; } = new CatchmentNamSurfaceRootZonePfs();

        public CatchmentNamGroundwaterPfs RainfallRunoff_NAM_Groundwater { get; } = new CatchmentNamGroundwaterPfs();

        public CatchmentNamSnowMeltPfs RainfallRunoff_NAM_SnowMelt { get; } = new CatchmentNamSnowMeltPfs();

        public CatchmentNamElevationZonesPfs RainfallRunoff_NAM_ElevationZones { get; } = new CatchmentNamElevationZonesPfs();

        public CatchmentNamIrrigationPfs RainfallRunoff_NAM_Irrigation { get; } = new CatchmentNamIrrigationPfs();

        public CatchmentNamInitialConditionsPfs RainfallRunoff_NAM_InitialConditions { get; } = new CatchmentNamInitialConditionsPfs();

        public CatchmentNamAutoCalibrationPfs RainfallRunoff_NAM_AutoCalibration { get; } = new CatchmentNamAutoCalibrationPfs();

        /// <summary>
        /// Monthly values, one entry per month from January.
        /// </summary>
        public List<CatchmentSeasonalVariationPfs> SeasonalVariationList { get; } = new List<CatchmentSeasonalVariationPfs>();

        /// <summary>
        /// Number of elevation zones; setting it sizes <see cref="ZoneList"/> and
        /// <see cref="ElevationZoneList"/> to match, keeping the zones that remain.
        /// </summary>
        public int NumberOfSnowZones
        {
            get { return _numberOfSnowZones; }
            set
            {
                _numberOfSnowZones = value;
                Resize(ZoneList, value);
                Resize(ElevationZoneList, value);
            }
        }

        /// <summary>
        /// The parameters of each elevation zone.
        /// </summary>
        public List<CatchmentZonePfs> ZoneList { get; } = new List<CatchmentZonePfs>();

        /// <summary>
        /// The initial state of each elevation zone.
        /// </summary>
        public List<CatchmentElevationZonePfs> ElevationZoneList { get; } = new List<CatchmentElevationZonePfs>();

        private static void Resize<T>(List<T> list, int count) where T : new()
        {
            int target = System.Math.Max(count, 0);
            if (list.Count > target)
                list.RemoveRange(target, list.Count - target);
            while (list.Count < target)
            {
                list.Add(new T());
            }
        }
    }

    /// <summary>
    /// The time series of a catchment, each a selection of a time-series file item.
    /// </summary>
    public class CatchmentTimeseriesPfs
    {
        public LannolorSeDfsSelection ObservedDischargeTimeSeries { get; set; }

        public LannolorSeDfsSelection RainfallTimeSeries { get; set; }

        public LannolorSeDfsSelection EvaporationTimeSeries { get; set; }

        public LannolorSeDfsSelection TemperatureTimeSeries { get; set; }

        public LannolorSeDfsSelection IrrigationTimeSeries { get; set; }

        public LannolorSeDfsSelection AbstractionTimeSeries { get; set; }

        public LannolorSeDfsSelection RadiationTimeSeries { get; set; }

        public LannolorSeDfsSelection DegreeDayCoefficeintTimeSeries { get; set; }

        public LannolorSeDfsSelection DischargePerPersonTimeSeries { get; set; }
    }

    /// <summary>
    /// Time-area model of an urban catchment.
    /// </summary>
    public class CatchmentTimeAreaPfs
    {
        /// <summary>
        /// Impervious area in percent.
        /// </summary>
        public double ImpArea { get; set; }

        /// <summary>
        /// Time of concentration.
        /// </summary>
        public double TimeConc { get; set; }

        /// <summary>
        /// Initial loss in mm.
        /// </summary>
        public double IniLoss { get; set; }

        public double ReducFactor { get; set; }

        public EnumTimeAreaCurveType TACurve { get; set; }
    }

    /// <summary>
    /// Kinematic-wave model of an urban catchment: area (A, %), Manning number (M), wetting (W, mm)
    /// and storage (S, mm) of the steep and flat impervious (I) and the low, medium and high
    /// pervious (P) surfaces, and the infiltration (mm/h) of the pervious ones.
    /// </summary>
    public class CatchmentKinematicWavePfs
    {
        public double Length { get; set; }

        public double Slope { get; set; }

        public double AISteep { get; set; }

        public double AIFlat { get; set; }

        public double APLow { get; set; }

        public double APMedium { get; set; }

        public double APHigh { get; set; }

        public EnumFrictionType FrictionType { get; set; }

        public double MISteep { get; set; }

        public double MIFlat { get; set; }

        public double MPLow { get; set; }

        public double MPMedium { get; set; }

        public double MPHigh { get; set; }

        public double WISteep { get; set; }

        public double WIFlat { get; set; }

        public double WPLow { get; set; }

        public double WPMedium { get; set; }

        public double WPHigh { get; set; }

        public double SIFlat { get; set; }

        public double SPLow { get; set; }

        public double SPMedium { get; set; }

        public double SPHigh { get; set; }

        public double StartIPLow { get; set; }

        public double StartIPMedium { get; set; }

        public double StartIPHigh { get; set; }

        public double EndIPLow { get; set; }

        public double EndIPMedium { get; set; }

        public double EndIPHigh { get; set; }

        public double ExpIPLow { get; set; }

        public double ExpIPMedium { get; set; }

        public double ExpIPHigh { get; set; }

        public double InvPLow { get; set; }

        public double InvPMedium { get; set; }

        public double InvPHigh { get; set; }
    }

    /// <summary>
    /// Additional parameters of an urban catchment.
    /// </summary>
    public class CatchmentAdditionalUrbanParamsPfs
    {
        public bool InculdeEvaporation { get; set; }

        public bool IncludeSnowMelt { get; set; }

        /// <summary>
        /// Snow-melt coefficient in mm/day.
        /// </summary>
        public double SnowMeltCoeff { get; set; }

        public double ConstantFlow { get; set; }

        /// <summary>
        /// Number of inhabitants whose waste water the catchment discharges.
        /// </summary>
        public double LoadInhabitant { get; set; }
    }

    /// <summary>
    /// Unit-hydrograph model of a catchment.
    /// </summary>
    public class CatchmentUHMParametersPfs
    {
        public double AreaReductionFactor { get; set; }

        public double BaseFlow { get; set; }

        public EnumHydrographType HydrographType { get; set; }

        /// <summary>
        /// The hydrograph, when given as a table.
        /// </summary>
        public LannolorSeDfsSelection HydrographTable { get; set; }

        public EnumLossModelType LossModelType { get; set; }

        /// <summary>
        /// Initial loss in mm.
        /// </summary>
        public double InitialLoss { get; set; }

        /// <summary>
        /// Constant loss in mm/h.
        /// </summary>
        public double ConstantLoss { get; set; }

        public double RunoffCoefficient { get; set; }

        public double LossCurveNumber { get; set; }

        public int InitialAMC { get; set; }

        /// <summary>
        /// Initial abstraction depth in mm.
        /// </summary>
        public double InitialAbstractionDepth { get; set; }

        public EnumLagTimeType LagTimeType { get; set; }

        /// <summary>
        /// Lag time in hours.
        /// </summary>
        public double LagTime { get; set; }

        public double LagTimeCurveNumber { get; set; }

        /// <summary>
        /// Hydraulic length in km.
        /// </summary>
        public double HLength { get; set; }

        /// <summary>
        /// Slope in percent.
        /// </summary>
        public double Slope { get; set; }
    }

    /// <summary>
    /// Surface and root zone of the soil-moisture model.
    /// </summary>
    public class CatchmentNamSurfaceRootZonePfs
    {
        public double SurfaceStorageMax { get; set; }

        public double RootZoneStorageMax { get; set; }

        public double OverLandflowRunoffCoeff { get; set; }

        public double TimeConstantInterFlow { get; set; }

        public double TimeConstantFirstReservoir { get; set; }

        public double TimeConstantSecondReservoir { get; set; }

        /// <summary>
        /// Whether the second reservoir has its own time constant.
        /// </summary>
        public bool UseCK2 { get; set; }

        public double ThresholdOverlandFlow { get; set; }

        public double ThresholdInterFlow { get; set; }
    }

    /// <summary>
    /// Groundwater of the soil-moisture model.
    /// </summary>
    public class CatchmentNamGroundwaterPfs
    {
        public double ThresholdGroundWaterRecharge { get; set; }

        public double TimeConstantBaseFlow { get; set; }

        public double GwCAreaRatio { get; set; }

        public double SpecificYield { get; set; }

        public double MaxGwDepthForZeroBaseFlow { get; set; }

        public bool UseSeasonalGwDepthForZeroBaseFlow { get; set; }

        public double MinGwDepthForZeroBaseFlow { get; set; }

        public double CapilarFluxParameter { get; set; }

        public bool UseAbstraction { get; set; }

        public EnumAbstractionInputType AbstractionInputType { get; set; }

        public double LowerGwRechargeCoef { get; set; }

        public bool UseLowerBaseflow { get; set; }

        public double TimeConstantLowerBaseFlow { get; set; }
    }

    /// <summary>
    /// Snow melt of the soil-moisture model.
    /// </summary>
    public class CatchmentNamSnowMeltPfs
    {
        public bool IncludeSnow { get; set; }

        public double ConstDegreeDayCoef { get; set; }

        public double BaseTemperature { get; set; }

        public bool UseSeasonalDegreeDayCoeff { get; set; }

        public EnumSeasonalDegreeDayCoeffInputType SeasonalDegreeDayCoeffInputType { get; set; }

        public bool IncludeRadiation { get; set; }

        public double RadiationCoeff { get; set; }

        public bool IncludeRainfallDegreeDay { get; set; }

        public double RainfallDegreeDayCoeff { get; set; }
    }

    /// <summary>
    /// Elevation zones of the soil-moisture model: the references and which corrections apply.
    /// </summary>
    public class CatchmentNamElevationZonesPfs
    {
        public bool UseElevationZones { get; set; }

        public double LevelForReferenceTemperature { get; set; }

        public double DryTemperatureLapseRate { get; set; }

        public double WetTemperatureLapseRate { get; set; }

        public double LevelForReferencePrecipitation { get; set; }

        public double PrecipitationCorrectionRate { get; set; }

        public bool UseDryTemperatureLapseRate { get; set; }

        public bool UseWetTemperatureLapseRate { get; set; }

        public bool UsePrecipitationCorrectionRate { get; set; }
    }

    /// <summary>
    /// Irrigation of the soil-moisture model; the sources' shares as fractions.
    /// </summary>
    public class CatchmentNamIrrigationPfs
    {
        public bool UseIrrigationModule { get; set; }

        public double InfiltrationRateAtFieldCapacity { get; set; }

        public double LocalGroundWater { get; set; }

        public double LocalRiver { get; set; }

        public double ExternalRiver { get; set; }

        /// <summary>
        /// The branch of the external river.
        /// </summary>
        public string BranchName { get; set; }

        /// <summary>
        /// The chainage on the external river's branch.
        /// </summary>
        public double Chainage { get; set; }

        public bool UseCropCoeffsAndLosses { get; set; }
    }

    /// <summary>
    /// Initial conditions of the soil-moisture model.
    /// </summary>
    public class CatchmentNamInitialConditionsPfs
    {
        public double Initial_RelativeSurfaceStorageContent { get; set; }

        public double Initial_RelativeRootZoneStorageContent { get; set; }

        public double Initial_OverlandFlow { get; set; }

        public double Initial_InterFlow { get; set; }

        public double Initial_BaseFlow { get; set; }

        public double Initial_LowerBaseFlow { get; set; }

        public double Initial_SnowStorage { get; set; }
    }

    /// <summary>
    /// Automatic calibration of the soil-moisture model: for each parameter whether it is fitted
    /// and its bounds, the measures of fit and the limits of the run.
    /// </summary>
    public class CatchmentNamAutoCalibrationPfs
    {
        public bool UseAutocal { get; set; }

        public bool Autocal_U_MAX_fit { get; set; }

        public double Autocal_U_Max_lower { get; set; }

        public double Autocal_U_Max_upper { get; set; }

        public bool Autocal_L_MAX_fit { get; set; }

        public double Autocal_L_Max_lower { get; set; }

        public double Autocal_L_Max_upper { get; set; }

        public bool Autocal_CQOF_fit { get; set; }

        public double Autocal_CQOF_lower { get; set; }

        public double Autocal_CQOF_upper { get; set; }

        public bool Autocal_CKIF_fit { get; set; }

        public double Autocal_CKIF_lower { get; set; }

        public double Autocal_CKIF_upper { get; set; }

        public bool Autocal_CK1_fit { get; set; }

        public double Autocal_CK1_lower { get; set; }

        public double Autocal_CK1_upper { get; set; }

        public bool Autocal_TOF_fit { get; set; }

        public double Autocal_TOF_lower { get; set; }

        public double Autocal_TOF_upper { get; set; }

        public bool Autocal_TIF_fit { get; set; }

        public double Autocal_TIF_lower { get; set; }

        public double Autocal_TIF_upper { get; set; }

        public bool Autocal_TG_fit { get; set; }

        public double Autocal_TG_lower { get; set; }

        public double Autocal_TG_upper { get; set; }

        public bool Autocal_CKBF_fit { get; set; }

        public double Autocal_CKBF_lower { get; set; }

        public double Autocal_CKBF_upper { get; set; }

        public bool Autocal_CK2_fit { get; set; }

        public double Autocal_CK2_lower { get; set; }

        public double Autocal_CK2_upper { get; set; }

        public bool Autocal_CQLOW_fit { get; set; }

        public double Autocal_CQLOW_lower { get; set; }

        public double Autocal_CQLOW_upper { get; set; }

        public bool Autocal_CKLOW_fit { get; set; }

        public double Autocal_CKLOW_lower { get; set; }

        public double Autocal_CKLOW_upper { get; set; }

        public bool Autocal_UseWBL { get; set; }

        public bool Autocal_UseRMSE { get; set; }

        public bool Autocal_UsePeakFlow { get; set; }

        public bool Autocal_UseLowFlow { get; set; }

        public double Autocal_PeakFlowLimit { get; set; }

        public double Autocal_LowFlowLimit { get; set; }

        public int Autocal_MaxNoEvaluation { get; set; }

        public int Autocal_NumberOfDaysExcluded { get; set; }
    }

    /// <summary>
    /// The values of one month.
    /// </summary>
    public class CatchmentSeasonalVariationPfs
    {
        public double SeasonalRelativeGwDepth { get; set; }

        public double MonthlyAbstraction { get; set; }

        public double SeasonalDegreeDayCoeff { get; set; }

        public double CropCoeffs { get; set; }

        public double LossesToGroundwater { get; set; }

        public double LossesToOverlandFlow { get; set; }

        public double LossesToEvaporation { get; set; }
    }

    /// <summary>
    /// The parameters of one elevation zone.
    /// </summary>
    public class CatchmentZonePfs
    {
        public double ZoneElevation { get; set; }

        public double ZoneArea { get; set; }

        public double ZoneMinimumStorage { get; set; }

        public double ZoneMaximumStorage { get; set; }

        public double ZoneMaxWaterInSnow { get; set; }

        public double ZoneDryTemperatureCorrection { get; set; }

        public double ZoneWetTemperatureCorrection { get; set; }

        public double ZonePrecipitationCorrection { get; set; }
    }

    /// <summary>
    /// The initial state of one elevation zone.
    /// </summary>
    public class CatchmentElevationZonePfs
    {
        public double Initial_WaterRetention { get; set; }

        public double Initial_SnowStorage { get; set; }
    }
}
