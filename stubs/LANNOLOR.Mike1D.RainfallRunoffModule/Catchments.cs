// Stand-in for the 1D engine's rainfall-runoff catchments: one class per runoff model, with the
// model's parameters in the engine's units (metres, seconds, fractions).
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.RainfallRunoffModule
{
    /// <summary>
    /// Any catchment of the rainfall-runoff data.
    /// </summary>
    public interface ICatchment
    {
        string Name { get; }
    }

    /// <summary>
    /// The parameters every catchment has.
    /// </summary>
    public abstract class Catchment : ICatchment
    {
        public string Name { get; set; }

        /// <summary>
        /// Area in m².
        /// </summary>
        public double Area { get; set; }

        /// <summary>
        /// A constant flow added to the runoff, in m³/s.
        /// </summary>
        public double AdditionalFlow { get; set; }

        public CatchmentObservedData ObservedData { get; set; } = new CatchmentObservedData();
    }

    /// <summary>
    /// The observed discharge of a catchment, to compare the runoff with.
    /// </summary>
    public class CatchmentObservedData
    {
        /// <summary>
        /// Whether a calibration plot is made.
        /// </summary>
        public bool CalibrationPlot { get; set; }

        /// <summary>
        /// The time-series file of the observed discharge; null when there is none.
        /// </summary>
        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The item of the file, counted from one.
        /// </summary>
        public int ItemNumber { get; set; }
    }

    /// <summary>
    /// The parameters of an urban catchment.
    /// </summary>
    public interface ICatchmentUrbanData
    {
        bool EvaporationFromTimeSeries { get; }

        bool UseSnowModule { get; }

        /// <summary>
        /// Snow-melt coefficient in m/s.
        /// </summary>
        double SnowMeltCoefficient { get; }
    }

    /// <summary>
    /// An urban catchment whose runoff follows a time-area curve.
    /// </summary>
    public class CatchmentTimeArea : Catchment, ICatchmentUrbanData
    {
        public enum TimeAreaCurveTypes
        {
            Curve1,
            Curve2,
            Curve3
        }

        /// <summary>
        /// Impervious share of the area, as a fraction.
        /// </summary>
        public double ImperviousArea { get; set; }

        /// <summary>
        /// Time of concentration in s.
        /// </summary>
        public double ConcentrationTime { get; set; }

        /// <summary>
        /// Initial loss in m.
        /// </summary>
        public double InitialLossMax { get; set; }

        public double ReductionFactor { get; set; }

        public TimeAreaCurveTypes TimeAreaCurveType { get; set; }

        public bool EvaporationFromTimeSeries { get; set; }

        public bool UseSnowModule { get; set; }

        public double SnowMeltCoefficient { get; set; }
    }

    /// <summary>
    /// The parameters of one surface type of a kinematic-wave catchment.
    /// </summary>
    public class KinematicWaveSurface
    {
        /// <summary>
        /// Share of the catchment area, as a fraction.
        /// </summary>
        public double AreaFraction { get; set; }

        public double ManningM { get; set; }

        /// <summary>
        /// Wetting capacity in m.
        /// </summary>
        public double WettingCapacity { get; set; }

        /// <summary>
        /// Storage capacity in m.
        /// </summary>
        public double StorageCapacity { get; set; }

        /// <summary>
        /// Infiltration rate at the start, in m/s.
        /// </summary>
        public double HortonStartInfiltrationRate { get; set; }

        /// <summary>
        /// Infiltration rate at the end, in m/s.
        /// </summary>
        public double HortonEndInfiltrationRate { get; set; }

        public double HortonWetExponent { get; set; }

        public double HortonDryExponent { get; set; }
    }

    /// <summary>
    /// An urban catchment whose runoff is routed as a kinematic wave over five surface types.
    /// </summary>
    public class CatchmentKinematicWave : Catchment, ICatchmentUrbanData
    {
        public enum SurfaceType
        {
            Steep,
            FlatImpervious,
            FlatPervLow,
            FlatPervMedium,
            FlatPervHigh
        }

        /// <summary>
        /// Flow length in m.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Slope as a fraction.
        /// </summary>
        public double Slope { get; set; }

        /// <summary>
        /// The parameters of each surface type; a type the file leaves out keeps zero values.
        /// </summary>
        public Dictionary<SurfaceType, KinematicWaveSurface> Surfaces { get; set; } = new Dictionary<SurfaceType, KinematicWaveSurface>
        {
            { SurfaceType.Steep, new KinematicWaveSurface() },
            { SurfaceType.FlatImpervious, new KinematicWaveSurface() },
            { SurfaceType.FlatPervLow, new KinematicWaveSurface() },
            { SurfaceType.FlatPervMedium, new KinematicWaveSurface() },
            { SurfaceType.FlatPervHigh, new KinematicWaveSurface() }
        };

        public KinematicWaveSurface this[SurfaceType surfaceType]
        {
            get { return Surfaces[surfaceType]; }
        }

        public bool EvaporationFromTimeSeries { get; set; }

        public bool UseSnowModule { get; set; }

        public double SnowMeltCoefficient { get; set; }
    }

    /// <summary>
    /// A catchment that only discharges waste water of its inhabitants.
    /// </summary>
    public class CatchmentDischarge : Catchment
    {
        /// <summary>
        /// Number of inhabitants.
        /// </summary>
        public double Persons { get; set; }
    }

    /// <summary>
    /// A catchment made of other catchments.
    /// </summary>
    public class CatchmentCombined : Catchment
    {
        /// <summary>
        /// The name of each sub-catchment with its area in m².
        /// </summary>
        public Dictionary<string, double> SubCatchmentNames { get; set; } = new Dictionary<string, double>();
    }

    /// <summary>
    /// A catchment whose runoff follows a unit hydrograph.
    /// </summary>
    public class CatchmentUHM : Catchment
    {
        public enum HydrographTypes
        {
            Table,
            SCS,
            Triangular
        }

        public enum LossModels
        {
            Horton,
            Runoff_Coefficient,
            Hydrology,
            SCS_CN
        }

        public enum LagTimeTypes
        {
            Fixed,
            Calculated
        }

        public double AreaReductionFactor { get; set; }

        /// <summary>
        /// Base flow in m³/s.
        /// </summary>
        public double BaseFlow { get; set; }

        public HydrographTypes HydrographType { get; set; }

        /// <summary>
        /// The time-series file of a hydrograph given as a table; empty otherwise.
        /// </summary>
        public string HydrographTsFileName { get; set; }

        /// <summary>
        /// The item of the hydrograph file, counted from one.
        /// </summary>
        public int HydrographTsItemNumber { get; set; }

        public LossModels LossModel { get; set; }

        /// <summary>
        /// Initial loss in m.
        /// </summary>
        public double InitialLoss { get; set; }

        /// <summary>
        /// Constant loss in m/s.
        /// </summary>
        public double ConstantLoss { get; set; }

        public double RunoffCoefficient { get; set; }

        public double CurveNumber { get; set; }

        /// <summary>
        /// Antecedent moisture condition at the start (1, 2 or 3).
        /// </summary>
        public int InitialAMC { get; set; }

        /// <summary>
        /// Initial abstraction depth in m.
        /// </summary>
        public double InitialAbstractionDepth { get; set; }

        public LagTimeTypes LagTimeType { get; set; }

        /// <summary>
        /// Lag time in s.
        /// </summary>
        public double LagTime { get; set; }

        public double LagTimeCurveNumber { get; set; }

        /// <summary>
        /// Hydraulic length in m.
        /// </summary>
        public double Length { get; set; }

        /// <summary>
        /// Slope as a fraction.
        /// </summary>
        public double Slope { get; set; }
    }

    /// <summary>
    /// A catchment of the lumped soil-moisture model: surface and root zone, groundwater, snow in
    /// elevation zones, irrigation, initial conditions and autocalibration.
    /// </summary>
    public class CatchmentNam : Catchment
    {
        private const int Months = 12;

        public double SurfaceStorageMax { get; set; }

        public double RootZoneStorageMax { get; set; }

        public double OverLandflowRunoffCoeff { get; set; }

        public double TimeConstantInterFlow { get; set; }

        public double TimeConstantFirstReservoir { get; set; }

        public double TimeConstantSecondReservoir { get; set; }

        public double ThresholdOverlandFlow { get; set; }

        public double ThresholdInterFlow { get; set; }

        public double ThresholdGroundWaterRecharge { get; set; }

        public double TimeConstantBaseFlow { get; set; }

        public double GwCAreaRatio { get; set; }

        public double SpecificYield { get; set; }

        public double MaxGwDepthForZeroBaseFlow { get; set; }

        public bool UseSeasonalGwDepthForZeroBaseFlow { get; set; }

        /// <summary>
        /// Relative groundwater depth for zero base flow, per month.
        /// </summary>
        public double[] SeasonalRelativeGwDepth { get; set; } = new double[Months];

        public double MinGwDepthForZeroBaseFlow { get; set; }

        public double CapilarFluxParameter { get; set; }

        public bool UseAbstraction { get; set; }

        public double LowerGwRechargeCoef { get; set; }

        public double TimeConstantLowerBaseFlow { get; set; }

        public bool IncludeSnow { get; set; }

        public double ConstDegreeDayCoef { get; set; }

        public double BaseTemperature { get; set; }

        public bool UseSeasonalDegreeDayCoeff { get; set; }

        /// <summary>
        /// Whether the seasonal degree-day coefficients come from a time series rather than from
        /// <see cref="SeasonalDegreeDayCoeff"/>.
        /// </summary>
        public bool SeasonalDegreeDayCoeffTimeSeries { get; set; }

        /// <summary>
        /// Degree-day coefficient per month.
        /// </summary>
        public double[] SeasonalDegreeDayCoeff { get; set; } = new double[Months];

        public bool IncludeRadiation { get; set; }

        public double RadiationCoeff { get; set; }

        public bool IncludeRainfallDegreeDay { get; set; }

        public double RainfallDegreeDayCoeff { get; set; }

        /// <summary>
        /// Number of elevation zones; each zone array holds one value per zone.
        /// </summary>
        public int NumberOfSnowZones { get; set; } = 1;

        public CatchmentNamAdditional Additional { get; set; } = new CatchmentNamAdditional();

        public double[] ZoneElevation { get; set; } = new double[1];

        public double[] ZoneArea { get; set; } = new double[1];

        public double[] ZoneMinimumStorage { get; set; } = new double[1];

        public double[] ZoneMaximumStorage { get; set; } = new double[1];

        public double[] ZoneMaxWaterInSnow { get; set; } = new double[1];

        public double[] ZoneDryTemperatureCorrection { get; set; } = new double[1];

        public double[] ZoneWetTemperatureCorrection { get; set; } = new double[1];

        public double[] ZonePrecipitationCorrection { get; set; } = new double[1];

        public bool UseIrrigationModule { get; set; }

        public double InfiltrationRateAtFieldCapacity { get; set; }

        /// <summary>
        /// Share of irrigation water from local groundwater, in percent.
        /// </summary>
        public double PercentageFromLocalGroundWater { get; set; }

        /// <summary>
        /// Share of irrigation water from the local river, in percent.
        /// </summary>
        public double PercentageFromLocalRiver { get; set; }

        /// <summary>
        /// Share of irrigation water from an external river, in percent.
        /// </summary>
        public double PercentageFromExternalRiver { get; set; }

        public string ExternalRiverName { get; set; }

        public double ExternalChainage { get; set; }

        public bool UseCropCoeffsAndLosses { get; set; }

        public double[] CropCoeffs { get; set; } = new double[Months];

        public double[] LossesToGroundwater { get; set; } = new double[Months];

        public double[] LossesToOverlandFlow { get; set; } = new double[Months];

        public double[] LossesToEvaporation { get; set; } = new double[Months];

        public CatchmentNamInitial Initial { get; set; } = new CatchmentNamInitial();

        public CatchmentNamAutocal Autocal { get; set; } = new CatchmentNamAutocal();
    }

    /// <summary>
    /// Temperature and precipitation references of the elevation zones.
    /// </summary>
    public class CatchmentNamAdditional
    {
        public double LevelForReferenceTemperature { get; set; }

        public double DryTemperatureLapseRate { get; set; }

        public double WetTemperatureLapseRate { get; set; }

        public double LevelForReferencePrecipitation { get; set; }

        public double PrecipitationCorrectionRate { get; set; }
    }

    /// <summary>
    /// The initial state of a soil-moisture catchment; snow and water retention per elevation zone.
    /// </summary>
    public class CatchmentNamInitial
    {
        public double RelativeSurfaceStorageContent { get; set; }

        public double RelativeRootZoneStorageContent { get; set; }

        public double OverlandFlow { get; set; }

        public double InterFlow { get; set; }

        public double BaseFlow { get; set; }

        public double LowerBaseFlow { get; set; }

        public double[] SnowStorage { get; set; } = new double[1];

        public double[] WaterRetention { get; set; } = new double[1];
    }

    /// <summary>
    /// One calibrated parameter: whether it is fitted, and its bounds.
    /// </summary>
    public class AutocalParameter
    {
        public bool Enabled { get; set; }

        public double LowerBound { get; set; }

        public double UpperBound { get; set; }
    }

    /// <summary>
    /// Which measures of fit the calibration uses.
    /// </summary>
    public class AutocalObjectiveFunctions
    {
        public bool OverallWaterBalance { get; set; }

        public bool OverallRMSE { get; set; }

        public bool PeakFlowRMSE { get; set; }

        public bool LowFlowRMSE { get; set; }
    }

    /// <summary>
    /// The automatic calibration of a soil-moisture catchment.
    /// </summary>
    public class CatchmentNamAutocal
    {
        public bool Enabled { get; set; }

        public AutocalParameter SurfaceStorageMax { get; set; } = new AutocalParameter();

        public AutocalParameter RootZoneStorageMax { get; set; } = new AutocalParameter();

        public AutocalParameter OverLandflowRunoffCoeff { get; set; } = new AutocalParameter();

        public AutocalParameter TimeConstantInterFlow { get; set; } = new AutocalParameter();

        public AutocalParameter TimeConstantFirstReservoir { get; set; } = new AutocalParameter();

        public AutocalParameter TimeConstantSecondReservoir { get; set; } = new AutocalParameter();

        public AutocalParameter ThresholdOverlandFlow { get; set; } = new AutocalParameter();

        public AutocalParameter ThresholdInterFlow { get; set; } = new AutocalParameter();

        public AutocalParameter ThresholdGroundWaterRecharge { get; set; } = new AutocalParameter();

        public AutocalParameter TimeConstantBaseFlow { get; set; } = new AutocalParameter();

        public AutocalParameter LowerGwRechargeCoef { get; set; } = new AutocalParameter();

        public AutocalParameter TimeConstantLowerBaseFlow { get; set; } = new AutocalParameter();

        public AutocalObjectiveFunctions ObjectiveFunctions { get; set; } = new AutocalObjectiveFunctions();

        public double PeakFlowLimit { get; set; }

        public double LowFlowLimit { get; set; }

        public int MaxNumEvaluation { get; set; }

        /// <summary>
        /// The period at the start left out of the calibration.
        /// </summary>
        public TimeSpan InitialExcludedTime { get; set; }
    }
}
