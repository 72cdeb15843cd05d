// Stand-in for the simulation file bridge: reads the simulation file (JSON) into the setup data:
// its settings and the connections of the files it names.
using System.IO;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Mike1DDataAccess;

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
        /// Reads the file into this bridge and a new setup, and hands over to <see cref="Data"/>
        /// what a simulation file gives: its settings and the parts that name the other files (a
        /// part it does not name becomes null); what other files gave (projection, control data,
        /// cross sections) stays. Hands the time step unit on as the additional data
        /// "M11TimestepUnitInt", and takes a relative time-step file against the folder of the
        /// simulation file.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            var read = new Mike1DData();
            BridgeFileReader.Populate(FilePath, this, read);
            Data.Description = read.Description;
            Data.UseHD = read.UseHD;
            Data.UseAD = read.UseAD;
            Data.UseEL = read.UseEL;
            Data.UseRR = read.UseRR;
            Data.UseDA = read.UseDA;
            Data.SimulationStart = read.SimulationStart;
            Data.SimulationEnd = read.SimulationEnd;
            Data.TimeStepping = read.TimeStepping;
            Data.ResultSpecifications = read.ResultSpecifications;
            Data.CrossSectionsFilePath = read.CrossSectionsFilePath;
            Data.RainfallRunoffResultDataFilePath = read.RainfallRunoffResultDataFilePath;
            Data.Network = read.Network;
            Data.HDParameters = read.HDParameters;
            Data.ADComponentData = read.ADComponentData;
            Data.EcoLabData = read.EcoLabData;
            Data.BoundaryData = read.BoundaryData;
            Data.RainfallRunoffData = read.RainfallRunoffData;
            Data.DataAssimilationData = read.DataAssimilationData;
            Data.SetAdditionalData("M11TimestepUnitInt", TimeStepUnit);
            string tabulatedFile = Data.TimeStepping.TabulatedTSFilename;
            if (!string.IsNullOrEmpty(tabulatedFile))
            {
                Data.TimeStepping.TabulatedTSFilename = new FilePath(tabulatedFile, Path.GetDirectoryName(FilePath.FullFilePath)).FullFilePath;
            }
        }
    }
}
