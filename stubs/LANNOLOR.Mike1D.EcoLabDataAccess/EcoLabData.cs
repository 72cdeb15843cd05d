// Stand-in for the 1D engine's EcoLab data: the water-quality models with their state variables,
// constants, forcings and outputs.
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.EcoLabDataAccess
{
    /// <summary>
    /// How the model's process equations are integrated in time.
    /// </summary>
    public enum IntegrationMethods
    {
        None,
        Euler,
        RungeKutta4,
        RungeKutta5
    }

    /// <summary>
    /// A state variable of a model, known by its id in the model's template.
    /// </summary>
    public class EcoLabStateVariable
    {
        public string EcoLabId { get; set; }
    }

    /// <summary>
    /// A constant of a model, with a global value and values per reach.
    /// </summary>
    public class EcoLabConstant
    {
        public string EcoLabId { get; set; }

        /// <summary>
        /// The number of the built-in value the engine supplies for it; 0 for none.
        /// </summary>
        public int BuildInId { get; set; }

        public bool UserSpecified { get; set; }

        public bool IsGlobal { get; set; }

        public NetworkData<double> Values { get; set; } = new NetworkData<double>();
    }

    /// <summary>
    /// A forcing of a model: a constant value or an item of a time-series file.
    /// </summary>
    public class EcoLabForcing
    {
        public enum TimeTypes
        {
            Constant,
            Timeseries
        }

        public string EcoLabId { get; set; }

        /// <summary>
        /// The number of the built-in value the engine supplies for it; 0 for none.
        /// </summary>
        public int BuildInId { get; set; }

        public bool UserSpecified { get; set; }

        public bool IsGlobal { get; set; }

        public TimeTypes Timetype { get; set; }

        public double ConstantValue { get; set; }

        public FilePath TsFileName { get; set; } = new FilePath(string.Empty);

        /// <summary>
        /// Item of the time-series file, counted from one.
        /// </summary>
        public int TsItemNumber { get; set; }
    }

    /// <summary>
    /// An output variable of a model and whether it is written.
    /// </summary>
    public class EcoLabOutput
    {
        public string EcoLabId { get; set; }

        public bool Select { get; set; }
    }

    /// <summary>
    /// A water-quality model: its template and its variables.
    /// </summary>
    public class EcoLabModel
    {
        public IntegrationMethods IntegrationMethod { get; set; }

        /// <summary>
        /// The processes are updated every this many time steps.
        /// </summary>
        public int UpdateTimeStepFrequency { get; set; }

        public IFilePath EcoLabTemplateFilePath { get; set; }

        public List<EcoLabStateVariable> Components { get; set; } = new List<EcoLabStateVariable>();

        public List<EcoLabConstant> Constants { get; set; } = new List<EcoLabConstant>();

        public List<EcoLabForcing> Forcings { get; set; } = new List<EcoLabForcing>();

        public List<EcoLabOutput> OutputAuxiliary { get; set; } = new List<EcoLabOutput>();

        public List<EcoLabOutput> OutputProcesses { get; set; } = new List<EcoLabOutput>();

        public List<EcoLabOutput> OutputDerived { get; set; } = new List<EcoLabOutput>();
    }

    /// <summary>
    /// The EcoLab setup.
    /// </summary>
    public class EcoLabData
    {
        /// <summary>
        /// The file the data is read from.
        /// </summary>
        public Connection Connection { get; set; }

        public List<EcoLabModel> Models { get; set; } = new List<EcoLabModel>();
    }
}
