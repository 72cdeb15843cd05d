// Stand-in for the host program's simulation settings: kind, modules, description, period, time
// step, computational parameters, decoupling, result files and hot starts.
using System;
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumSimulationType
    {
        Mike11,
        River1D1D,
        Quality,
        Dynamic1DFull
    }

    public enum EnumSimulationTimeStepType
    {
        Constant,
        Adaptive,
        FromFile
    }

    public enum EnumSimulationTimeStepLengthType_RR
    {
        Second,
        Minute,
        Hour,
        Day,
        Decade,
        Month
    }

    public enum EnumResultUnit
    {
        Second,
        Minute,
        Hour,
        Day,
        TimeStep
    }

    public enum EnumWaveApproximation
    {
        FullyDynamic,
        RelaxedDiffusive,
        Kinematic,
        Diffusive
    }

    /// <summary>
    /// The kind of simulation.
    /// </summary>
    public class SimulationPfs
    {
        public SimulationPfs(RootPfs rootPfs)
        {
        }

        public EnumSimulationType Type { get; set; }
    }

    public class SimulationDescPfs
    {
        public SimulationDescPfs(RootPfs rootPfs)
        {
        }

        public string Description { get; set; } = string.Empty;
    }

    /// <summary>
    /// The modules of a river simulation: whether each one's data is set up (_Data) and whether
    /// it runs (_Sim).
    /// </summary>
    public class RiverPfs
    {
        public bool Hydrodynamic { get; set; }

        public bool Hydrodynamic_Sim { get; set; }

        public bool IncludeAD_Data { get; set; }

        public bool IncludeAD_Sim { get; set; }

        public bool IncludeWQ_Data { get; set; }

        public bool IncludeWQ_Sim { get; set; }

        public bool RR_Data { get; set; }

        public bool RR_Sim { get; set; }

        public bool IncludeAssimilation_Data { get; set; }

        public bool IncludeAssimilation_Sim { get; set; }
    }

    public class SimulationModulesPfs
    {
        public SimulationModulesPfs(RootPfs rootPfs)
        {
        }

        public EnumSimulationType Type { get; set; }

        public RiverPfs RiverPfs { get; } = new RiverPfs();
    }

    public class SimulationPeriodPfs
    {
        public SimulationPeriodPfs(RootPfs rootPfs)
        {
        }

        public DateTime StartTime { get; set; }

        public DateTime EndTime { get; set; }
    }

    /// <summary>
    /// The time step: constant (<see cref="TimeStep"/> in <see cref="LengthType"/>), adaptive
    /// (<see cref="Minimum"/> to <see cref="Maximum"/> in <see cref="Unit"/>, with its checks) or
    /// from a time-series file.
    /// </summary>
    public class SimulationTimeStepPfs
    {
        public SimulationTimeStepPfs(RootPfs rootPfs)
        {
        }

        public EnumSimulationTimeStepType Type { get; set; }

        public EnumSimulationTimeStepLengthType_RR LengthType { get; set; }

        public double TimeStep { get; set; }

        public EnumSimulationTimeStepLengthType_RR Unit { get; set; }

        public double Minimum { get; set; }

        public double Maximum { get; set; }

        public LannolorSeDfsSelection TimeStepFile { get; set; }

        public bool UseResidBC_BC { get; set; }

        public double ResidBC_BC { get; set; }

        public double ForBC { get; set; }

        public bool UseDelQ { get; set; }

        public double DelQ { get; set; }

        public bool UseDelQ_Q { get; set; }

        public double DelQ_Q { get; set; }

        public double ForQ { get; set; }

        public bool UseDelH { get; set; }

        public double DelH { get; set; }

        public bool UseDelH_H { get; set; }

        public double DelH_H { get; set; }

        public double ForH { get; set; }

        public bool UseCourantHD { get; set; }

        public double CourantHD { get; set; }

        public bool UseCourantAD { get; set; }

        public double CourantAD { get; set; }

        /// <summary>
        /// The rainfall-runoff time step as a multiple of the simulation's time step.
        /// </summary>
        public int TimeStepMultiplierRR { get; set; } = 1;
    }

    /// <summary>
    /// A wave approximation over a span of a branch.
    /// </summary>
    public class WaveApproximationPfs : MapObjectLineSpanBase
    {
        public WaveApproximationPfs(Guid branchId, double chainage, double toChainage, EnumWaveApproximation waveApproximation, RootPfs rootPfs) : base(rootPfs)
        {
            BranchID = branchId;
            Chainage = chainage;
            ToChainage = toChainage;
            WaveApproximation = waveApproximation;
            ReCalculateShape();
        }

        public EnumWaveApproximation WaveApproximation { get; set; }
    }

    /// <summary>
    /// Computational parameters: structures, solver, wave approximation, grid spacing.
    /// </summary>
    public class SimulationCcpPfs
    {
        public SimulationCcpPfs(RootPfs rootPfs)
        {
        }

        /// <summary>
        /// The smallest head loss over a structure.
        /// </summary>
        public double ZetaMin { get; set; }

        /// <summary>
        /// The most iterations in a structure.
        /// </summary>
        public int MaxIterStruc { get; set; }

        public double Delhs { get; set; }

        public double Delta { get; set; }

        public double Delh { get; set; }

        public double Alpha { get; set; }

        public double Theta { get; set; }

        public double FroudeExp { get; set; }

        public double FroudeMax { get; set; }

        /// <summary>
        /// Whether convergence support (the Froude settings) is on.
        /// </summary>
        public bool EnConvSup { get; set; }

        /// <summary>
        /// The diffusive wave epsilon.
        /// </summary>
        public double Eps { get; set; }

        public int NoIterations { get; set; }

        public bool UseQh { get; set; }

        public EnumWaveApproximation GlobalWaveApproximation { get; set; }

        public MHydroListBase<WaveApproximationPfs> WaveApproximationList { get; } = new MHydroListBase<WaveApproximationPfs>();

        public MHydroListBase<GridSpacePfs> GridSpaceList { get; } = new MHydroListBase<GridSpacePfs>();
    }

    /// <summary>
    /// A simulation that reads stored rainfall-runoff results instead of running the model.
    /// </summary>
    public class DecoupledSimPfs
    {
        public DecoupledSimPfs(RootPfs rootPfs)
        {
        }

        public bool DecoupleRR_HD { get; set; }

        public string RR_ResultFile { get; set; }
    }

    /// <summary>
    /// The result files of the HD, AD and rainfall-runoff models and how often they are stored.
    /// </summary>
    public class ResultPfs
    {
        public ResultPfs(RootPfs rootPfs)
        {
        }

        public bool UseDefaultResultFolder { get; set; }

        public bool UseDefaultNames { get; set; }

        public string ResultsFileName { get; set; }

        public int ResultFrequency { get; set; } = 1;

        public EnumResultUnit ResultUnit { get; set; }

        public string ADResultsFileName { get; set; }

        public int ADResultFrequency { get; set; } = 1;

        public EnumResultUnit ADResultUnit { get; set; }

        public string RRResultsFileName { get; set; }

        public int RRResultFrequency { get; set; } = 1;

        public EnumResultUnit RRResultUnit { get; set; }
    }

    /// <summary>
    /// A hot start: the result file and the time in it to start from.
    /// </summary>
    public class HotstartPfs : GenericObjectBase
    {
        public HotstartPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string HotstartFile { get; set; }

        public DateTime HotstartDate { get; set; }

        /// <summary>
        /// Whether the simulation start is taken instead of <see cref="HotstartDate"/>.
        /// </summary>
        public bool UseSimStart { get; set; }
    }

    public class RRHotstartFilesPfs
    {
        public RRHotstartFilesPfs(RootPfs rootPfs)
        {
        }

        public bool UseHotstartFiles { get; set; }

        public MHydroListBase<HotstartPfs> HotstartList { get; } = new MHydroListBase<HotstartPfs>();
    }
}
