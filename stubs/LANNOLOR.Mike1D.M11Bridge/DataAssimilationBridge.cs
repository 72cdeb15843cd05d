// Stand-in for the 1D engine's data assimilation file bridge: reads the file (as JSON) into the
// data assimilation data and collects the measurements and parameters that name an AD component by
// its number.
using System.Collections.Generic;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.NetworkDataAccess;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads a data assimilation file.
    /// </summary>
    public class DataAssimilationBridge
    {
        private readonly DataAssimilationDataAccess _data;

        /// <summary>
        /// Reads into <paramref name="data"/>. The boundary, AD component and catchment data are
        /// those of the setup; the stand-in does not need them.
        /// </summary>
        public DataAssimilationBridge(DataAssimilationDataAccess data, BoundaryData boundaryData, ADComponentData adComponentData, List<ICatchmentConnection> catchmentConnections)
        {
            _data = data;
        }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The measurements of a component that give it by its number in the AD file, with that
        /// number counted from zero.
        /// </summary>
        public Dictionary<Measurement, int> ADComponentMeasurements { get; } = new Dictionary<Measurement, int>();

        /// <summary>
        /// The 1D time-variable equation parameters of a component that give it by its number in
        /// the AD file, with that number counted from zero.
        /// </summary>
        public Dictionary<EquationParameter, int> ADComponentEquationParameters { get; } = new Dictionary<EquationParameter, int>();

        /// <summary>
        /// Reads the file, replacing the lists an earlier read filled, and collects the component
        /// numbers.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            _data.ErrorEquations = new List<ErrorEquation>();
            _data.Measurements = new List<Measurement>();
            _data.StdDeviationDefinitions = new Dictionary<string, StdDevDefinition>();
            _data.Boundaries = new List<Boundary>();
            _data.HotStartInfos = new List<HotstartInfo>();
            _data.HotBndInfos = new List<HotstartInfo>();
            _data.HDOutput = new AssimilationOutput();
            _data.RROutput = new AssimilationOutput();
            _data.ADOutput = new AssimilationOutput();

            BridgeFileReader.Populate(FilePath, _data);

            foreach (KeyValuePair<string, StdDevDefinition> definition in _data.StdDeviationDefinitions)
            {
                if (string.IsNullOrEmpty(definition.Value.Id))
                {
                    definition.Value.Id = definition.Key;
                }
            }

            ADComponentMeasurements.Clear();
            foreach (Measurement measurement in _data.Measurements)
            {
                if (measurement.ADComponentIndex.HasValue)
                {
                    ADComponentMeasurements.Add(measurement, measurement.ADComponentIndex.Value);
                }
            }

            ADComponentEquationParameters.Clear();
            foreach (ErrorEquation equation in _data.ErrorEquations)
            {
                foreach (EquationParameter parameter in equation.ParamenterList)
                {
                    if (parameter.ADComponentIndex.HasValue)
                    {
                        ADComponentEquationParameters.Add(parameter, parameter.ADComponentIndex.Value);
                    }
                }
            }
        }
    }
}
