// Stand-in for the host program's data assimilation setup: general parameters, error equations,
// measurements (update parameters), standard deviations, perturbations, hot start and output levels.
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.SetupEditorEx.Data;
using Newtonsoft.Json;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumDataAssimitionMode
    {
        Generate,
        RunSim,
        Run
    }

    public enum EnumDAForecastType
    {
        Autoregressive,
        Naive
    }

    public enum EnumDADeviationType
    {
        Absolute,
        Percentage,
        EstimatedFromPerturbation
    }

    /// <summary>
    /// How the gain of a measurement is spread along the reach.
    /// </summary>
    public enum EnumDADistributionType
    {
        Constant,
        Triangular
    }

    /// <summary>
    /// What a measurement or 1D equation parameter is of.
    /// </summary>
    public enum EnumDAUpdatedItem
    {
        Discharge,
        WaterLevel,
        Generic
    }

    /// <summary>
    /// What a perturbation acts on.
    /// </summary>
    public enum EnumApplyPerturbationTo
    {
        BC_WATER_LEVEL,
        BC_Q,
        BC_RATING,
        Lateral_Inflow_Disch_Intensity,
        Lateral_Inflow_Source_Sink,
        Catchment_from_Boundary,
        Meteorology,
        Wind,
        Component
    }

    /// <summary>
    /// The general data assimilation settings.
    /// </summary>
    public class DAGeneralParametersPfs : GenericObjectBase
    {
        public DAGeneralParametersPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EnumDataAssimitionMode Mode { get; set; }

        public int FirstUpdateStep { get; set; }

        public int EnsembleSize { get; set; }

        /// <summary>
        /// The time of forecast.
        /// </summary>
        public double TOF { get; set; }

        public EnumDAForecastType ForecastType { get; set; }
    }

    /// <summary>
    /// A parameter of an error equation.
    /// </summary>
    public class DAEquationParameterPfs : GenericObjectBase
    {
        public DAEquationParameterPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EquationParameterType Type { get; set; }

        public double Value { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        /// <summary>
        /// True when a constant parameter is estimated rather than fixed.
        /// </summary>
        public bool Estimated { get; set; }

        /// <summary>
        /// The time series of a time-variable parameter.
        /// </summary>
        public LannolorSeDfsSelection TSfile { get; set; }

        /// <summary>
        /// What a 1D time-variable parameter is of.
        /// </summary>
        public EnumDAUpdatedItem Item { get; set; }

        /// <summary>
        /// The AD component of a generic 1D time-variable parameter, or Guid.Empty.
        /// </summary>
        public Guid Component { get; set; }

        /// <summary>
        /// The branch of a 1D time-variable parameter, or Guid.Empty.
        /// </summary>
        public Guid BranchID { get; set; }

        public double Chainage { get; set; }
    }

    /// <summary>
    /// An error forecast equation with its parameters.
    /// </summary>
    public class DAEquationPfs : GenericObjectBase
    {
        public DAEquationPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string Equation { get; set; }

        public double From { get; set; }

        public double To { get; set; }

        public MHydroListBase<DAEquationParameterPfs> DAEquationParameterList { get; } = new MHydroListBase<DAEquationParameterPfs>();
    }

    public class DAEquationListPfs : MHydroListBase<DAEquationPfs>
    {
        public DAEquationListPfs(RootPfs rootPfs)
        {
        }
    }

    /// <summary>
    /// A measurement that updates the model at a chainage of a branch.
    /// </summary>
    public class DAUpdateParameterPfs : MapObjectChainageBase
    {
        public DAUpdateParameterPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// The branch of <see cref="MapObjectChainageBase.BranchID"/> in the setup, or null (not
        /// written with the setup: the branch is in the branch list).
        /// </summary>
        [JsonIgnore]
        public BranchPfs Branch
        {
            get { return FindBranch(BranchID); }
        }

        /// <summary>
        /// The time series of the measured values.
        /// </summary>
        public LannolorSeDfsSelection TSFile { get; set; }

        public EnumDADistributionType Distribution { get; set; }

        public double Amplitude { get; set; }

        /// <summary>
        /// The chainage up to which the update reaches downstream.
        /// </summary>
        public double DSchainage { get; set; }

        /// <summary>
        /// The chainage up to which the update reaches upstream.
        /// </summary>
        public double USchainage { get; set; }

        /// <summary>
        /// The number of time steps over which the update is started softly.
        /// </summary>
        public int SoftStart { get; set; }

        /// <summary>
        /// True when the update also reaches connected branches.
        /// </summary>
        public bool ConnectedBranches { get; set; }

        public EnumDAUpdatedItem UpdatedItem { get; set; }

        /// <summary>
        /// The AD component of a generic measurement, or Guid.Empty.
        /// </summary>
        public Guid Component { get; set; }

        public bool ErrorForecast { get; set; }

        /// <summary>
        /// The equation used for the error forecast, or Guid.Empty.
        /// </summary>
        public Guid ForecastEquation { get; set; }

        public EnumDADeviationType DeviationType { get; set; }

        public double DeviationValue { get; set; }

        /// <summary>
        /// The time series of the deviation.
        /// </summary>
        public LannolorSeDfsSelection DevTSFile { get; set; }

        public bool UseLowerBoundary { get; set; }

        public double LowerBoundary { get; set; }

        public bool UseUpperBoundary { get; set; }

        public double UpperBoundary { get; set; }
    }

    public class DAUpdateParameterListPfs : MHydroListBase<DAUpdateParameterPfs>
    {
        public DAUpdateParameterListPfs(RootPfs rootPfs)
        {
        }
    }

    /// <summary>
    /// A named standard deviation that perturbations refer to.
    /// </summary>
    public class DAStandardDeviationPfs : GenericObjectBase
    {
        public DAStandardDeviationPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// The kind of quantity, one of <see cref="DAStandardDeviationListPfs.PreDefinedDataTypes"/>.
        /// </summary>
        public Guid DataTypeID { get; set; }

        public EnumDADeviationType DeviationType { get; set; }

        /// <summary>
        /// The deviation; a percentage one in percent.
        /// </summary>
        public double DeviationValue { get; set; }

        /// <summary>
        /// The time series of the deviation.
        /// </summary>
        public LannolorSeDfsSelection DeviationTS { get; set; }

        public bool UseLower { get; set; }

        public double Min { get; set; }

        public bool UseUpper { get; set; }

        public double Max { get; set; }

        /// <summary>
        /// The regression time, in hours.
        /// </summary>
        public double RegTime { get; set; }

        /// <summary>
        /// The regression time in forecast mode, in hours.
        /// </summary>
        public double RegTimeForecast { get; set; }
    }

    public class DAStandardDeviationListPfs : MHydroListBase<DAStandardDeviationPfs>
    {
        public DAStandardDeviationListPfs(RootPfs rootPfs)
        {
        }

        /// <summary>
        /// The kinds of quantity a standard deviation can be of: the item type and its data type id.
        /// </summary>
        public static List<KeyValuePair<eumItem, Guid>> PreDefinedDataTypes { get; } = new List<KeyValuePair<eumItem, Guid>>
        {
            new KeyValuePair<eumItem, Guid>(eumItem.eumIWaterLevel, new Guid(1, 5, 1, new byte[8])),
            new KeyValuePair<eumItem, Guid>(eumItem.eumIDischarge, new Guid(2, 5, 1, new byte[8])),
            new KeyValuePair<eumItem, Guid>(eumItem.eumIRainfallRate, new Guid(3, 5, 1, new byte[8])),
            new KeyValuePair<eumItem, Guid>(eumItem.eumIEvaporation, new Guid(4, 5, 1, new byte[8])),
            new KeyValuePair<eumItem, Guid>(eumItem.eumITemperature, new Guid(5, 5, 1, new byte[8]))
        };
    }

    /// <summary>
    /// A perturbation of a boundary, lateral inflow, catchment or component.
    /// </summary>
    public class DAPerturbationParameterPfs : GenericObjectBase
    {
        public DAPerturbationParameterPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public EnumApplyPerturbationTo ApplyTo { get; set; }

        /// <summary>
        /// The object perturbed (boundary, wind item or catchment), or Guid.Empty.
        /// </summary>
        public Guid NameID { get; set; }

        /// <summary>
        /// The item or AD component perturbed, one of <see cref="DAExtension.GetComponentIdList"/>.
        /// </summary>
        public Guid ItemComponent { get; set; }

        /// <summary>
        /// The standard deviation used, or Guid.Empty.
        /// </summary>
        public Guid StdDev { get; set; }
    }

    public class DAPerturbationParameterListPfs : MHydroListBase<DAPerturbationParameterPfs>
    {
        public DAPerturbationParameterListPfs(RootPfs rootPfs)
        {
        }
    }

    /// <summary>
    /// The hot start files of the assimilation, read and written.
    /// </summary>
    public class DAHotstartPfs : GenericObjectBase
    {
        public DAHotstartPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public bool UseHotstart { get; set; }

        public string RRResultFile { get; set; }

        public string HDResultFile { get; set; }

        public string ADResultFile { get; set; }

        public bool GenerateHotStart { get; set; }

        public string RRBndResultFile { get; set; }

        public string HDBndResultFile { get; set; }

        public string ADBndResultFile { get; set; }
    }

    /// <summary>
    /// A confidence level of the output, in percent.
    /// </summary>
    public class DAPercentPfs : GenericObjectBase
    {
        public DAPercentPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public double Percentage { get; set; }
    }

    /// <summary>
    /// What the assimilation adds to the rainfall-runoff results.
    /// </summary>
    public class RRAdditionalResultPfs : GenericObjectBase
    {
        public RRAdditionalResultPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// True when confidence limits are written, at <see cref="RRaddPercent"/>.
        /// </summary>
        public bool RRaddConf { get; set; }

        /// <summary>
        /// True when standard deviations are written.
        /// </summary>
        public bool RRaddDev { get; set; }

        /// <summary>
        /// True when corrections are written.
        /// </summary>
        public bool RRaddCorr { get; set; }

        /// <summary>
        /// True when the gains are written.
        /// </summary>
        public bool RRaddGain { get; set; }

        public MHydroListBase<DAPercentPfs> RRaddPercent { get; } = new MHydroListBase<DAPercentPfs>();
    }

    /// <summary>
    /// The items and components that perturbations and measurements can name.
    /// </summary>
    public static class DAExtension
    {
        private static readonly KeyValuePair<string, Guid>[] PredefinedComponents =
        {
            new KeyValuePair<string, Guid>("Discharge intensity", new Guid(1, 4, 1, new byte[8])),
            new KeyValuePair<string, Guid>("Source/sink", new Guid(2, 4, 1, new byte[8])),
            new KeyValuePair<string, Guid>("Evaporation", new Guid(4, 4, 1, new byte[8])),
            new KeyValuePair<string, Guid>("Temperature", new Guid(5, 4, 1, new byte[8])),
            new KeyValuePair<string, Guid>("Catchment discharge", new Guid(6, 4, 1, new byte[8])),
            new KeyValuePair<string, Guid>("Catchment other", new Guid(7, 4, 1, new byte[8])),
            new KeyValuePair<string, Guid>("Rainfall", new Guid(8, 4, 1, new byte[8]))
        };

        private static readonly KeyValuePair<eumItem, Guid>[] PredefinedEumComponents =
        {
            new KeyValuePair<eumItem, Guid>(eumItem.eumIDischarge, new Guid(1, 4, 1, new byte[8])),
            new KeyValuePair<eumItem, Guid>(eumItem.eumIEvaporation, new Guid(4, 4, 1, new byte[8])),
            new KeyValuePair<eumItem, Guid>(eumItem.eumITemperature, new Guid(5, 4, 1, new byte[8])),
            new KeyValuePair<eumItem, Guid>(eumItem.eumIRainfallRate, new Guid(8, 4, 1, new byte[8]))
        };

        /// <summary>
        /// The names and ids of the predefined items, followed by the AD components of the setup.
        /// </summary>
        public static List<KeyValuePair<string, Guid>> GetComponentIdList(RootPfs rootPfs)
        {
            List<KeyValuePair<string, Guid>> components = PredefinedComponents.ToList();
            components.AddRange(rootPfs.ADComponentList.Select(component => new KeyValuePair<string, Guid>(component.Name, component.ObjectID)));
            return components;
        }

        /// <summary>
        /// The item type and id of each predefined item that has one.
        /// </summary>
        public static List<KeyValuePair<eumItem, Guid>> GetComponentEum2IdPairs(RootPfs rootPfs)
        {
            return PredefinedEumComponents.ToList();
        }
    }
}
