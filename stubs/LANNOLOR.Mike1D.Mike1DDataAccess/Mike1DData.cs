// Stand-in for the 1D engine's setup data, which the file bridges fill.
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.EcoLabDataAccess;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.ResultDataAccess;

namespace LANNOLOR.Mike1D.Mike1DDataAccess
{
    /// <summary>
    /// The whole setup of a simulation: its settings and every part the bridges read.
    /// </summary>
    public class Mike1DData
    {
        private readonly Dictionary<string, object> _additionalData = new Dictionary<string, object>();

        public string Description { get; set; }

        public string ProjectionString { get; set; }

        public bool UseHD { get; set; }

        public bool UseAD { get; set; }

        public bool UseEL { get; set; }

        public bool UseRR { get; set; }

        public bool UseDA { get; set; }

        public DateTime SimulationStart { get; set; }

        public DateTime SimulationEnd { get; set; }

        public TimeStepping TimeStepping { get; set; } = new TimeStepping();

        public List<ResultSpecification> ResultSpecifications { get; set; } = new List<ResultSpecification>();

        public IFilePath CrossSectionsFilePath { get; set; }

        public IFilePath RainfallRunoffResultDataFilePath { get; set; }

        public Network Network { get; set; }

        public CrossSectionData CrossSections { get; set; }

        public HDParameterData HDParameters { get; set; }

        public ADComponentData ADComponentData { get; set; }

        public EcoLabData EcoLabData { get; set; }

        public BoundaryData BoundaryData { get; set; }

        public ControlData ControlData { get; set; }

        public RainfallRunoffData RainfallRunoffData { get; set; }

        public DataAssimilationDataAccess DataAssimilationData { get; set; }

        /// <summary>
        /// Data a bridge derives beside the data model, by key; null for an unknown key.
        /// </summary>
        public object GetAdditionalData(string key)
        {
            object value;
            return _additionalData.TryGetValue(key, out value) ? value : null;
        }

        public void SetAdditionalData(string key, object value)
        {
            _additionalData[key] = value;
        }
    }
}
