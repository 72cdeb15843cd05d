// Stand-in for the host program's water-quality setup: its settings and models, kept also as text,
// and the reading of a model's template.
using System.Collections.Generic;
using System.IO;
using LANNOLOR.MHydro.Data.WQ.WQModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace LANNOLOR.MHydro.Data.WQ
{
    public enum EnumSolutionMethod
    {
        ModifiedUpwind,
        BackwardEuler,
        Reactive
    }

    /// <summary>
    /// The water-quality settings and models.
    /// </summary>
    public class WQRiverData
    {
        /// <summary>
        /// Whether the water-quality processes are switched off.
        /// </summary>
        public bool DisableProcesses { get; set; }

        public EnumSolutionMethod SolutionMethod { get; set; }

        /// <summary>
        /// The processes are updated every this many time steps.
        /// </summary>
        public int UpdateFrequency { get; set; }

        public List<WQRiverModel> WQRiverModelList { get; } = new List<WQRiverModel>();
    }

    /// <summary>
    /// The water-quality part of a setup.
    /// </summary>
    public class WQRiverPfs
    {
        public WQRiverPfs(RootPfs rootPfs)
        {
        }

        public WQRiverData WQRiverData { get; } = new WQRiverData();

        /// <summary>
        /// The water-quality data as text, as it is stored with the setup.
        /// </summary>
        public string Clob { get; set; }

        /// <summary>
        /// Writes <see cref="WQRiverData"/> as text (JSON).
        /// </summary>
        public string GetClobString()
        {
            return JsonConvert.SerializeObject(WQRiverData, Formatting.Indented, new StringEnumConverter());
        }
    }

    /// <summary>
    /// A variable of a water-quality model's template.
    /// </summary>
    public class WQVariable
    {
        /// <summary>
        /// The variable's id in the template.
        /// </summary>
        public string EcoLabVariable { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Unit { get; set; }

        public double DefaultValue { get; set; }

        public double MinValue { get; set; }

        public double MaxValue { get; set; }

        /// <summary>
        /// The transport keyword, e.g. "ADVECTION_DISPERSION" or "NONE".
        /// </summary>
        public string Transport { get; set; }

        public string StateVariableType { get; set; }

        /// <summary>
        /// Whether the variable can be written as output.
        /// </summary>
        public bool Output { get; set; }
    }

    public static class WQHelper
    {
        /// <summary>
        /// The variables of a template file, read from its "Variables" list (JSON).
        /// </summary>
        public static List<WQVariable> NewVariablesFromEcolabFile(string templateFile)
        {
            TemplateFile template = JsonConvert.DeserializeObject<TemplateFile>(File.ReadAllText(templateFile));
            return template != null ? template.Variables : new List<WQVariable>();
        }

        private class TemplateFile
        {
            public List<WQVariable> Variables { get; set; } = new List<WQVariable>();
        }
    }
}
