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
        /// Reads the file into <see cref="Data"/> and this bridge, hands the time step unit on as
        /// the additional data "M11TimestepUnitInt", and takes a relative time-step file against
        /// the folder of the simulation file.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            BridgeFileReader.Populate(FilePath, this, Data);
            if (TimeStepUnit.HasValue)
            {
                Data.SetAdditionalData("M11TimestepUnitInt", TimeStepUnit.Value);
            }
            string tabulatedFile = Data.TimeStepping.TabulatedTSFilename;
            if (!string.IsNullOrEmpty(tabulatedFile))
            {
                Data.TimeStepping.TabulatedTSFilename = new FilePath(tabulatedFile, Path.GetDirectoryName(FilePath.FullFilePath)).FullFilePath;
            }
        }
    }
}
