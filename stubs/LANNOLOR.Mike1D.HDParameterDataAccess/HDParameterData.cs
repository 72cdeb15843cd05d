// Stand-in for the 1D engine's HD parameters: bed resistance, initial conditions, wind, groundwater
// leakage, solver settings, wave approximation, additional output, flood maps and time-series output.
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    /// <summary>
    /// Whether the global resistance holds everywhere, or the numbers are given by zones.
    /// </summary>
    public enum ResistanceZoneApproachType
    {
        Global,
        Zone
    }

    public enum WaveApproximationType
    {
        FullySaint_Venant,
        RelaxedDiffusiveWave,
        KinematicWave,
        DiffusiveWave
    }

    /// <summary>
    /// The bed resistance: its formula and its numbers, globally and per reach.
    /// </summary>
    public class BedResistance
    {
        public ResistanceFormulation ResistanceFormulation { get; set; }

        public ResistanceZoneApproachType ResistanceZoneApproach { get; set; }

        /// <summary>
        /// The resistance numbers, several per place (the first is the resistance number itself).
        /// </summary>
        public NetworkData<double[]> ResistanceValues { get; set; } = new NetworkData<double[]>();

        /// <summary>
        /// The first global resistance number; 0 when there is none.
        /// </summary>
        public double GlobalResistanceValue
        {
            get { return ResistanceValues.GlobalValue != null && ResistanceValues.GlobalValue.Length > 0 ? ResistanceValues.GlobalValue[0] : 0; }
        }
    }

    /// <summary>
    /// An initial discharge.
    /// </summary>
    public class HDInitDischarge
    {
        public double Discharge { get; set; }
    }

    /// <summary>
    /// An initial water level, or an initial depth.
    /// </summary>
    public class HDWaterLevelDepth
    {
        /// <summary>
        /// True when <see cref="LevelDepth"/> is a level, false when it is a depth.
        /// </summary>
        public bool LevelBased { get; set; } = true;

        public double LevelDepth { get; set; }
    }

    /// <summary>
    /// How the HD simulation starts: from a steady state, from the given values or from a hot start.
    /// </summary>
    public class HDInitialConditions
    {
        public NetworkData<HDInitDischarge> Discharge { get; set; } = new NetworkData<HDInitDischarge> { GlobalValue = new HDInitDischarge() };

        public NetworkData<HDWaterLevelDepth> WaterLevelDepth { get; set; } = new NetworkData<HDWaterLevelDepth> { GlobalValue = new HDWaterLevelDepth() };

        public bool UseSteadyStateSolution { get; set; }

        /// <summary>
        /// Whether the local values of <see cref="Discharge"/> and <see cref="WaterLevelDepth"/> are used.
        /// </summary>
        public bool UseParameterSolution { get; set; }

        public bool UseHotStartSolution { get; set; }

        public List<HotstartInfo> HotstartInfos { get; set; } = new List<HotstartInfo>();
    }

    /// <summary>
    /// Settings of the HD solver.
    /// </summary>
    public class SolverSettings
    {
        public double GlobalDelta { get; set; }

        public double Delh { get; set; }

        public double Alpha { get; set; }

        public double FullyDynamicTheta { get; set; }

        public double FroudeExp { get; set; }

        public double FroudeMax { get; set; }

        public double DiffusiveWaveEpsilon { get; set; }

        public int NumberOfTimeStepIterations { get; set; }
    }

    /// <summary>
    /// Which additional HD quantities are written to the results.
    /// </summary>
    public class HDAdditionalOutput
    {
        public bool VelocityHPoints { get; set; }

        public bool VelocityStructurePoints { get; set; }

        public bool DischargeHPoints { get; set; }

        public bool DischargeStructurePoints { get; set; }

        public bool FlowArea { get; set; }

        public bool FlowAreaStructurePoints { get; set; }

        public bool FlowWidth { get; set; }

        public bool WaterLevelSlope { get; set; }

        public bool HydraulicRadius { get; set; }

        public bool ResistanceNumber { get; set; }

        public bool Conveyance { get; set; }

        public bool FroudeHPoints { get; set; }

        public bool Volume { get; set; }

        public bool VolumeTotal { get; set; }

        public bool MassError { get; set; }

        public bool MassErrorTotal { get; set; }

        public bool MassErrorAccumulated { get; set; }

        public bool MassErrorAccumulatedTotal { get; set; }

        public bool TimeStep { get; set; }

        public bool EnergyLevel { get; set; }

        public bool EnergyLevelSlope { get; set; }
    }

    /// <summary>
    /// A point in map coordinates.
    /// </summary>
    public class MapOrigin
    {
        public double X { get; set; }

        public double Y { get; set; }
    }

    /// <summary>
    /// A flood map written on a grid: the grid, the file, what is mapped and when.
    /// </summary>
    public class MapOutputFile
    {
        /// <summary>
        /// The corner of the grid that its rotation turns about.
        /// </summary>
        public MapOrigin Origin { get; set; } = new MapOrigin();

        /// <summary>
        /// Rotation of the grid, in degrees.
        /// </summary>
        public double Rotation { get; set; }

        /// <summary>
        /// The size of a grid cell.
        /// </summary>
        public double GridSize { get; set; }

        /// <summary>
        /// Number of cells along the grid's x axis.
        /// </summary>
        public int Nx { get; set; }

        /// <summary>
        /// Number of cells along the grid's y axis.
        /// </summary>
        public int Ny { get; set; }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The kind of map, by its number.
        /// </summary>
        public int MapType { get; set; }

        /// <summary>
        /// The quantity mapped, by its number.
        /// </summary>
        public int MapItem { get; set; }

        /// <summary>
        /// The map is stored every this many result storing steps.
        /// </summary>
        public int Frequency { get; set; } = 1;

        /// <summary>
        /// True when the map covers the whole simulation, false for the period from
        /// <see cref="MapStartTime"/> to <see cref="MapEndTime"/>.
        /// </summary>
        public bool IsDefaultPeriod { get; set; } = true;

        public DateTime MapStartTime { get; set; }

        public DateTime MapEndTime { get; set; }

        /// <summary>
        /// The AD component mapped, by its number counted from zero; -1 for none.
        /// </summary>
        public int Component { get; set; } = -1;
    }

    /// <summary>
    /// A ground elevation file of the flood maps, with its priority.
    /// </summary>
    public class DemData
    {
        /// <summary>
        /// Priority among the elevation files, 1 first; 0 or less for none.
        /// </summary>
        public int Order { get; set; }

        public string Filename { get; set; }
    }

    /// <summary>
    /// The flood maps and the ground elevation they are drawn on.
    /// </summary>
    public class FloodMap
    {
        public List<MapOutputFile> MapOutputFiles { get; set; } = new List<MapOutputFile>();

        public List<DemData> DemData { get; set; } = new List<DemData>();
    }

    /// <summary>
    /// A time-series output file.
    /// </summary>
    public class TSOutputFile
    {
        public string Filename { get; set; }

        /// <summary>
        /// The bridge that writes the file, e.g. "dfs Timeseries Bridge".
        /// </summary>
        public string Format { get; set; }
    }

    /// <summary>
    /// The quantities a time-series output can hold.
    /// </summary>
    public enum TSOutputItemType
    {
        WaterLevel = 0,
        Discharge = 1,
        Velocity = 2,
        FlowArea = 3,
        FlowWidth = 4,
        HydraulicRadius = 5,
        ResistanceNumber = 6,
        FroudeNumber = 7,
        Volume = 8,
        StructureGateLevel = 20
    }

    /// <summary>
    /// A quantity written to the time-series output.
    /// </summary>
    public class TSOutputItem
    {
        public TSOutputItemType DefaultName { get; set; }

        public string UserDefinedName { get; set; }

        /// <summary>
        /// Number of decimals written.
        /// </summary>
        public int DecimalNo { get; set; }
    }

    /// <summary>
    /// What a text time-series output writes beside the values, and how.
    /// </summary>
    public class TextFileSettings
    {
        public bool Minimum { get; set; }

        public bool Maximum { get; set; }

        public bool TimeMin { get; set; }

        public bool TimeMax { get; set; }

        public string Delimiter { get; set; }

        public int ColumnWidth { get; set; }
    }

    /// <summary>
    /// Which grid points the time-series output covers.
    /// </summary>
    public enum GridPointOutputType
    {
        AllPoints,
        SelectedSpans
    }

    /// <summary>
    /// The HD parameters of a setup.
    /// </summary>
    public class HDParameterData
    {
        /// <summary>
        /// The HD parameter file.
        /// </summary>
        public Connection Connection { get; set; }

        public BedResistance BedResistance { get; set; } = new BedResistance();

        public HDInitialConditions InitialConditions { get; set; } = new HDInitialConditions();

        public bool IncludeWind { get; set; }

        /// <summary>
        /// The factor on the wind friction, globally and per reach.
        /// </summary>
        public NetworkData<double> WindFrictionTopoFactor { get; set; } = new NetworkData<double>();

        public bool IncludeGroundWaterLeakage { get; set; }

        /// <summary>
        /// The leakage coefficient, globally and per reach.
        /// </summary>
        public NetworkData<double> GroundWaterLeakageFactor { get; set; } = new NetworkData<double>();

        public SolverSettings SolverSettings { get; set; } = new SolverSettings();

        /// <summary>
        /// The wave approximation, globally and over spans of reaches.
        /// </summary>
        public NetworkData<WaveApproximationType> WaveApproximation { get; set; } = new NetworkData<WaveApproximationType>();

        public HDAdditionalOutput AdditionalOutput { get; set; } = new HDAdditionalOutput();

        public FloodMap FloodMap { get; set; } = new FloodMap();
    }
}
