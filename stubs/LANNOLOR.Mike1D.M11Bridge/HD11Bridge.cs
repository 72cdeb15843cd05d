// Stand-in for the HD parameter file bridge: reads the file (JSON) into the HD parameters and the
// bridge's own settings (structure iterations, map and DEM flags, time-series output).
using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads an HD parameter file.
    /// </summary>
    public class HD11Bridge
    {
        private readonly HDParameterData _hdParameterData;

        public HD11Bridge(HDParameterData hdParameterData)
        {
            _hdParameterData = hdParameterData;
        }

        public IFilePath FilePath { get; set; }

        public double MinimumHeadlossForStructures { get; set; }

        public int MaximumIterationsForStructures { get; set; }

        public double DelhsForStructures { get; set; }

        public bool GenerateMapOutput { get; set; }

        /// <summary>
        /// Whether the maps take the ground elevation at the river from the elevation files
        /// rather than from the cross sections.
        /// </summary>
        public bool ApplyDemDataRiverXs { get; set; }

        /// <summary>
        /// Whether the elevation files give the ground elevation of the maps.
        /// </summary>
        public bool ApplyDemInputGroundElevation { get; set; }

        public bool ApplyAdditionalFloodedAreas { get; set; }

        /// <summary>
        /// The grid marking the additional flooded areas.
        /// </summary>
        public string FloodedAreaHelpGrid { get; set; }

        public List<TSOutputFile> TimeSeriesOutputFiles { get; set; } = new List<TSOutputFile>();

        public List<TSOutputItem> TimeSeriesOutputItems { get; set; } = new List<TSOutputItem>();

        /// <summary>
        /// The reach spans written when <see cref="GridPointOutputType"/> selects spans.
        /// </summary>
        public List<LocationSpan> TimeSeriesOutputSpans { get; set; } = new List<LocationSpan>();

        public GridPointOutputType GridPointOutputType { get; set; }

        public TextFileSettings TextFileSetting { get; set; } = new TextFileSettings();

        /// <summary>
        /// True when the time-series output covers only <see cref="StartTimeTSOutput"/> to
        /// <see cref="EndTimeTSOutput"/>.
        /// </summary>
        public bool LimitedTimeSeriesPeriod { get; set; }

        public DateTime StartTimeTSOutput { get; set; }

        public DateTime EndTimeTSOutput { get; set; }

        /// <summary>
        /// Reads the file into this bridge and the HD parameters, whose values the file's replace
        /// (the connection stays), and takes relative elevation files against the folder of the
        /// HD parameter file.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            var read = new HDParameterData();
            BridgeFileReader.Populate(FilePath, this, read);
            _hdParameterData.BedResistance = read.BedResistance;
            _hdParameterData.InitialConditions = read.InitialConditions;
            _hdParameterData.IncludeWind = read.IncludeWind;
            _hdParameterData.WindFrictionTopoFactor = read.WindFrictionTopoFactor;
            _hdParameterData.IncludeGroundWaterLeakage = read.IncludeGroundWaterLeakage;
            _hdParameterData.GroundWaterLeakageFactor = read.GroundWaterLeakageFactor;
            _hdParameterData.SolverSettings = read.SolverSettings;
            _hdParameterData.WaveApproximation = read.WaveApproximation;
            _hdParameterData.AdditionalOutput = read.AdditionalOutput;
            _hdParameterData.FloodMap = read.FloodMap;
            string folder = Path.GetDirectoryName(FilePath.FullFilePath);
            foreach (DemData demData in _hdParameterData.FloodMap.DemData)
            {
                if (!string.IsNullOrEmpty(demData.Filename))
                {
                    demData.Filename = new FilePath(demData.Filename, folder).FullFilePath;
                }
            }
        }
    }
}
