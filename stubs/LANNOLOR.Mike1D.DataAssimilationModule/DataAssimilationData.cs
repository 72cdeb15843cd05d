// Stand-in for the 1D engine's data assimilation data: settings, error equations, measurements,
// standard deviations, perturbed boundaries, hot start files and output settings.
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.DataAssimilationModule
{
    /// <summary>
    /// The kinds of equation parameter.
    /// </summary>
    public enum EquationParameterType
    {
        Constant,
        TimeVariable,
        TimeVariable1D
    }

    /// <summary>
    /// How the standard deviation of a definition is given.
    /// </summary>
    public enum StdDevType
    {
        Absolute,
        Percentage,
        EstimatedFromPerturbation
    }

    /// <summary>
    /// What a perturbed boundary acts on.
    /// </summary>
    public enum KFBoundaryType
    {
        Water_Level,
        Discharge,
        Waterlevel_Discharge,
        Rating_Zero_Flow_Water_Level,
        LateralInflow,
        RainWind,
        Wind,
        ComponentOutflow,
        ComponentLateralInflow,
        ComponentConcentration,
        ComponentSourceSink
    }

    /// <summary>
    /// A parameter of an error equation.
    /// </summary>
    public class EquationParameter
    {
        public string Name { get; set; }

        /// <summary>
        /// The kind of parameter, as the number of an <see cref="EquationParameterType"/>.
        /// </summary>
        public int Type { get; set; }

        public double Value { get; set; }

        public double Min { get; set; }

        public double Max { get; set; }

        /// <summary>
        /// 1 when a constant parameter is estimated, 0 when it is fixed.
        /// </summary>
        public int Method { get; set; }

        /// <summary>
        /// The time series file of a time-variable parameter.
        /// </summary>
        public IFilePath FileName { get; set; }

        /// <summary>
        /// The item of <see cref="FileName"/>, counted from one.
        /// </summary>
        public int ItemNumber { get; set; }

        /// <summary>
        /// The variable of a 1D time-variable parameter: 0 discharge, 1 water level, other a component.
        /// </summary>
        public int VariableName { get; set; }

        /// <summary>
        /// The component of a 1D time-variable parameter, by its id.
        /// </summary>
        public string ComponentId { get; set; }

        /// <summary>
        /// The component of a 1D time-variable parameter, by its number in the AD file (counted
        /// from zero); the whole-setup import turns it into <see cref="ComponentId"/>.
        /// </summary>
        public int? ADComponentIndex { get; set; }

        /// <summary>
        /// Where a 1D time-variable parameter is taken.
        /// </summary>
        public Location Location { get; set; }
    }

    /// <summary>
    /// An error forecast equation with its parameters.
    /// </summary>
    public class ErrorEquation
    {
        public string Name { get; set; }

        public string Equation { get; set; }

        /// <summary>
        /// The start of the period the equation applies to.
        /// </summary>
        public double StartTime { get; set; }

        /// <summary>
        /// The end of the period the equation applies to.
        /// </summary>
        public double EndTime { get; set; }

        public List<EquationParameter> ParamenterList { get; set; } = new List<EquationParameter>();
    }

    /// <summary>
    /// A measurement used to update the model, with how its update is spread and how much it is trusted.
    /// </summary>
    public class Measurement
    {
        /// <summary>
        /// False when the measurement is not used.
        /// </summary>
        public bool Active { get; set; } = true;

        public string ItemName { get; set; }

        public Location Location { get; set; }

        /// <summary>
        /// The time series file of the measured values.
        /// </summary>
        public IFilePath FileName { get; set; }

        /// <summary>
        /// The item of <see cref="FileName"/>, counted from one.
        /// </summary>
        public int ItemNumber { get; set; }

        /// <summary>
        /// How the gain is spread along the reach, as a number.
        /// </summary>
        public int GainMethod { get; set; }

        public double Amplitude { get; set; }

        public double DownstreamDistance { get; set; }

        public double UpstreamDistance { get; set; }

        /// <summary>
        /// The number of time steps over which the update is started softly.
        /// </summary>
        public int TimeStepCount { get; set; }

        public bool LimitObservationToReach { get; set; }

        /// <summary>
        /// What is measured: 0 discharge, 1 water level, 2 to 5 a component.
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// The measured component, by its id.
        /// </summary>
        public string ComponentId { get; set; }

        /// <summary>
        /// The measured component, by its number in the AD file (counted from zero); the
        /// whole-setup import turns it into <see cref="ComponentId"/>.
        /// </summary>
        public int? ADComponentIndex { get; set; }

        /// <summary>
        /// Non-zero when the error is forecast.
        /// </summary>
        public int ApplyErrorForecast { get; set; }

        /// <summary>
        /// The name of the error equation used for the forecast.
        /// </summary>
        public string ForecastModel { get; set; }

        /// <summary>
        /// The kind of deviation: 0 absolute, 1 percentage (as a fraction), 2 estimated from perturbation.
        /// </summary>
        public int DeviationType { get; set; }

        public double DeviationValue { get; set; }

        /// <summary>
        /// The time series file of the deviation.
        /// </summary>
        public IFilePath StdFileName { get; set; }

        /// <summary>
        /// The item of <see cref="StdFileName"/>, counted from one.
        /// </summary>
        public int StdItemNumber { get; set; }

        /// <summary>
        /// Non-zero when <see cref="LowerBoundary"/> is used.
        /// </summary>
        public int UseLowerBoundary { get; set; }

        public double LowerBoundary { get; set; }

        /// <summary>
        /// Non-zero when <see cref="UpperBoundary"/> is used.
        /// </summary>
        public int UseUpperBoundary { get; set; }

        public double UpperBoundary { get; set; }
    }

    /// <summary>
    /// A named standard deviation that perturbed boundaries refer to.
    /// </summary>
    public class StdDevDefinition
    {
        public string Id { get; set; }

        /// <summary>
        /// The kind of quantity the deviation is of.
        /// </summary>
        public eumItem EumType { get; set; }

        public StdDevType DeviationType { get; set; }

        /// <summary>
        /// The deviation; a percentage one is a fraction.
        /// </summary>
        public double DeviationValue { get; set; }

        /// <summary>
        /// The time series file of the deviation.
        /// </summary>
        public IFilePath FileName { get; set; }

        /// <summary>
        /// The item of <see cref="FileName"/>, counted from one.
        /// </summary>
        public int ItemNumber { get; set; }

        public bool UseLower { get; set; }

        public double Min { get; set; }

        public bool UseHigher { get; set; }

        public double Max { get; set; }

        /// <summary>
        /// The regression time, in seconds.
        /// </summary>
        public double RegTime { get; set; }

        /// <summary>
        /// The regression time in forecast mode, in seconds.
        /// </summary>
        public double RegTimeForecast { get; set; }
    }

    /// <summary>
    /// A boundary whose values are perturbed.
    /// </summary>
    public class Boundary
    {
        /// <summary>
        /// The boundary id of the boundary file (or of a catchment).
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// The component or item of the boundary.
        /// </summary>
        public string ComponentId { get; set; }

        public KFBoundaryType StatType { get; set; }

        /// <summary>
        /// The id of the standard deviation definition used.
        /// </summary>
        public string StdDevId { get; set; }
    }

    /// <summary>
    /// A confidence level of the output.
    /// </summary>
    public class Confidence
    {
        /// <summary>
        /// The level as a fraction, e.g. 0.95.
        /// </summary>
        public double Fraction { get; set; }
    }

    /// <summary>
    /// What the assimilation writes to the results of one module.
    /// </summary>
    public class AssimilationOutput
    {
        /// <summary>
        /// True when confidence limits are written, at <see cref="Confidences"/>.
        /// </summary>
        public bool Confidence { get; set; }

        public bool StDev { get; set; }

        public bool Correction { get; set; }

        public bool KalmanGain { get; set; }

        public List<Confidence> Confidences { get; set; } = new List<Confidence>();
    }

    /// <summary>
    /// The data assimilation setup.
    /// </summary>
    public class DataAssimilationDataAccess
    {
        public Connection Connection { get; set; }

        /// <summary>
        /// 0 for no filter update (with <see cref="Method"/> 0 only generating), 1 for the filter update.
        /// </summary>
        public int Update { get; set; }

        /// <summary>
        /// 0 for none; otherwise what is perturbed (system, boundary or state).
        /// </summary>
        public int Method { get; set; }

        public int FirstTimeStep { get; set; }

        public int EnsembleSize { get; set; }

        /// <summary>
        /// The time of forecast.
        /// </summary>
        public double ForecastTime { get; set; }

        /// <summary>
        /// 0 for an autoregressive forecast, other for naive.
        /// </summary>
        public int ForecastType { get; set; }

        public List<ErrorEquation> ErrorEquations { get; set; } = new List<ErrorEquation>();

        public List<Measurement> Measurements { get; set; } = new List<Measurement>();

        /// <summary>
        /// The standard deviation definitions by their id.
        /// </summary>
        public Dictionary<string, StdDevDefinition> StdDeviationDefinitions { get; set; } = new Dictionary<string, StdDevDefinition>();

        public List<Boundary> Boundaries { get; set; } = new List<Boundary>();

        public bool ReadHotStart { get; set; }

        public bool GenerateHotStart { get; set; }

        /// <summary>
        /// The hot start files read, in the order rainfall-runoff, hydrodynamic, advection-dispersion.
        /// </summary>
        public List<HotstartInfo> HotStartInfos { get; set; } = new List<HotstartInfo>();

        /// <summary>
        /// The boundary hot start files written, in the order rainfall-runoff, hydrodynamic,
        /// advection-dispersion.
        /// </summary>
        public List<HotstartInfo> HotBndInfos { get; set; } = new List<HotstartInfo>();

        public AssimilationOutput HDOutput { get; set; } = new AssimilationOutput();

        public AssimilationOutput RROutput { get; set; } = new AssimilationOutput();

        public AssimilationOutput ADOutput { get; set; } = new AssimilationOutput();
    }
}
