// Stand-in for the simulation file bridge: reads the simulation file (JSON) into the setup data:
// its settings and the connections of the files it names.
using System;
using System.Collections.Generic;
using System.IO;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.ResultDataAccess;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads a simulation file.
    /// </summary>
    public class Sim11Bridge
    {
        /// <summary>
        /// The setup data the file is read into.
        /// </summary>
        public Mike1DData Data { get; set; }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The unit the file gives its time steps in: 0 days, 1 hours, 2 minutes, 3 seconds;
        /// null when it gives none.
        /// </summary>
        public int? TimeStepUnit { get; set; }

        /// <summary>
        /// Reads the file into <see cref="Data"/> and this bridge, hands the time step unit on as
        /// the additional data "M11TimestepUnitInt", and takes a relative time-step file against
        /// the folder of the simulation file. What a simulation file gives (its settings, the
        /// connections of the files it names, the HD initial state and hot starts, the RR hot
        /// starts and time-step multiplier) is reset first, so nothing of an earlier simulation
        /// file stays; what the named files gave is kept.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            Data.Description = null;
            Data.UseHD = Data.UseAD = Data.UseEL = Data.UseRR = Data.UseDA = false;
            Data.SimulationStart = Data.SimulationEnd = default(DateTime);
            Data.TimeStepping = new TimeStepping();
            Data.ResultSpecifications = new List<ResultSpecification>();
            Data.CrossSectionsFilePath = Data.RainfallRunoffResultDataFilePath = null;
            if (Data.Network != null)
                Data.Network.Connection = null;
            if (Data.HDParameters != null)
            {
                Data.HDParameters.Connection = null;
                HDInitialConditions initial = Data.HDParameters.InitialConditions;
                initial.UseSteadyStateSolution = initial.UseParameterSolution = initial.UseHotStartSolution = false;
                initial.HotstartInfos.Clear();
            }
            if (Data.RainfallRunoffData != null)
            {
                Data.RainfallRunoffData.Connection = null;
                Data.RainfallRunoffData.Parameters = new RainfallRunoffParameters();
                Data.RainfallRunoffData.TimeStepMultiplier = 1;
            }
            if (Data.ADComponentData != null)
                Data.ADComponentData.Connection = null;
            if (Data.EcoLabData != null)
                Data.EcoLabData.Connection = null;
            if (Data.BoundaryData != null)
                Data.BoundaryData.Connection = null;
            if (Data.DataAssimilationData != null)
                Data.DataAssimilationData.Connection = null;

            BridgeFileReader.Populate(FilePath, this, Data);
            Data.SetAdditionalData("M11TimestepUnitInt", TimeStepUnit);
            string tabulatedFile = Data.TimeStepping.TabulatedTSFilename;
            if (!string.IsNullOrEmpty(tabulatedFile))
            {
                Data.TimeStepping.TabulatedTSFilename = new FilePath(tabulatedFile, Path.GetDirectoryName(FilePath.FullFilePath)).FullFilePath;
            }
        }
    }
}
