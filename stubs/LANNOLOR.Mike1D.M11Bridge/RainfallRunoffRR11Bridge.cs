// Stand-in for the 1D engine's rainfall-runoff file bridge: reads the catchments and the catchments'
// time-series boundaries of a rainfall-runoff file.
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.RainfallRunoffModule;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads a rainfall-runoff file into <see cref="RainfallRunoffData"/>.
    /// </summary>
    public class RainfallRunoffRR11Bridge
    {
        private readonly RainfallRunoffData _data;

        public RainfallRunoffRR11Bridge(RainfallRunoffData data)
        {
            _data = data;
        }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The time series of the catchments (rainfall, evaporation, ...), each naming the
        /// catchments it applies to.
        /// </summary>
        public List<ICatchmentSourceBoundary> CatchmentSourceBoundaries { get; } = new List<ICatchmentSourceBoundary>();

        /// <summary>
        /// Reads the file; its catchments replace those the data held. A catchment boundary the
        /// file gives no id is named by its first catchment and its type, e.g. "C1-RainfallTimeSeries".
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            _data.Catchments.Clear();
            CatchmentSourceBoundaries.Clear();
            BridgeFileReader.Populate(FilePath, this, _data);
            foreach (CatchmentSourceBoundary boundary in CatchmentSourceBoundaries.OfType<CatchmentSourceBoundary>())
            {
                if (string.IsNullOrEmpty(boundary.BoundaryID) && boundary.CatchmentIds.Count > 0)
                    boundary.BoundaryID = boundary.CatchmentIds[0] + "-" + boundary.CatchmentSourceBoundaryType;
            }
        }
    }
}
