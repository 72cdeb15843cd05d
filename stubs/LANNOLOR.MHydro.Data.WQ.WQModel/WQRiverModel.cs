// Stand-in for the host program's water-quality models: state variables, constants, forcings and
// outputs of a model, each taken from the model's template.
using System.Collections.Generic;

namespace LANNOLOR.MHydro.Data.WQ.WQModel
{
    /// <summary>
    /// A parameter of a water-quality model with its limits.
    /// </summary>
    public class WQParam
    {
        /// <summary>
        /// Where a parameter's value comes from.
        /// </summary>
        public enum EnumParamType
        {
            Constant,
            Dfs0TimeSeries
        }

        /// <summary>
        /// The id of the variable in the model's template.
        /// </summary>
        public string ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Unit { get; set; }

        public double FixedValue { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        /// <summary>
        /// Scaling factor applied to the value.
        /// </summary>
        public double Factor { get; set; }
    }

    /// <summary>
    /// A state variable of a model with its global initial value.
    /// </summary>
    public class WQRiverParam : WQParam
    {
        /// <summary>
        /// Whether the variable is moved by advection and dispersion.
        /// </summary>
        public bool Transport { get; set; }

        /// <summary>
        /// The kind of state variable as the template gives it.
        /// </summary>
        public string StateVariableType { get; set; }
    }

    /// <summary>
    /// A constant of a model with its global value.
    /// </summary>
    public class WQRiverConstantParam : WQParam
    {
        /// <summary>
        /// The number of the built-in value the engine supplies for it; 0 for none.
        /// </summary>
        public int BuildInID { get; set; }

        public bool UserSpecified { get; set; }

        public bool Global { get; set; }

        /// <summary>
        /// Whether values between the local values are interpolated.
        /// </summary>
        public bool Interpolate { get; set; }
    }

    /// <summary>
    /// A forcing of a model: a constant value or an item of a time-series file.
    /// </summary>
    public class WQRiverForcingParam : WQParam
    {
        public EnumParamType ParamType { get; set; }

        public string DataFile { get; set; }

        /// <summary>
        /// Item of <see cref="DataFile"/>, counted from one.
        /// </summary>
        public int DataFileItemNo { get; set; }

        /// <summary>
        /// The number of the built-in value the engine supplies for it; 0 for none.
        /// </summary>
        public int BuildInID { get; set; }

        public bool UserSpecified { get; set; }

        public bool Global { get; set; }
    }

    /// <summary>
    /// A value of a model's variable at a chainage of a branch, or over a span of it.
    /// </summary>
    public class WQRiverParamLocation : GenericObjectBase
    {
        public WQRiverParamLocation(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string BranchName { get; set; }

        public bool IsSpan { get; set; }

        public double Chainage { get; set; }

        public double ToChainage { get; set; }

        public double FixedValue { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        /// <summary>
        /// Scaling factor applied to the value.
        /// </summary>
        public double Factor { get; set; }
    }

    /// <summary>
    /// An output variable of a model and whether it is written.
    /// </summary>
    public class WQRiverOutput
    {
        /// <summary>
        /// The id of the variable in the model's template.
        /// </summary>
        public string ID { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Unit { get; set; }

        public bool Selected { get; set; }
    }

    /// <summary>
    /// A water-quality model: its template and its variables.
    /// </summary>
    public class WQRiverModel : GenericObjectBase
    {
        public WQRiverModel(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string TemplateFileName { get; set; }

        /// <summary>
        /// Whether the template lies in the templates folder of the installation.
        /// </summary>
        public bool TemplateFromDefaultTemplateFolder { get; set; }

        public List<WQRiverParam> InitStateVarGlobalList { get; } = new List<WQRiverParam>();

        public List<WQRiverParamLocation> InitStateVarLocalList { get; } = new List<WQRiverParamLocation>();

        public List<WQRiverConstantParam> ConstantGlobalList { get; } = new List<WQRiverConstantParam>();

        public List<WQRiverParamLocation> ConstantLocalList { get; } = new List<WQRiverParamLocation>();

        public List<WQRiverForcingParam> ForcingGlobalList { get; } = new List<WQRiverForcingParam>();

        public List<WQRiverOutput> OutputAuxiliary { get; } = new List<WQRiverOutput>();

        public List<WQRiverOutput> OutputProcesses { get; } = new List<WQRiverOutput>();

        public List<WQRiverOutput> OutputDerived { get; } = new List<WQRiverOutput>();
    }
}
