// Stand-in for the 1D engine's bridge of boundary files: reads the boundaries into the boundary data.
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.M11Bridge
{
    public class Bnd11Bridge
    {
        private readonly BoundaryData _boundaryData;

        public Bnd11Bridge(BoundaryData boundaryData)
        {
            _boundaryData = boundaryData;
        }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The components that the file names by their number in the AD file, with that number
        /// (counted from zero); <see cref="M11Bridge.ADComponentIndexToId"/> gives them their ids.
        /// </summary>
        public Dictionary<BoundarySourceComponent, int> ADBoundarySourceComponents { get; } = new Dictionary<BoundarySourceComponent, int>();

        /// <summary>
        /// Reads the file; its boundaries replace those of the boundary data (the connection and
        /// the catchment boundaries of the rainfall-runoff file stay).
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            var read = new BoundaryData();
            BridgeFileReader.Populate(FilePath, read);
            _boundaryData.OpenSourceBoundaries = read.OpenSourceBoundaries;
            _boundaryData.PointSourceBoundaries = read.PointSourceBoundaries;
            _boundaryData.DistributedSourceBoundaries = read.DistributedSourceBoundaries;
            _boundaryData.CatchmentComponentSourceBoundaries = read.CatchmentComponentSourceBoundaries;
            _boundaryData.GlobalSourceBoundaries = read.GlobalSourceBoundaries;
            _boundaryData.StructureSourceBoundaries = read.StructureSourceBoundaries;

            IEnumerable<AbstractSourceBoundary> boundaries = _boundaryData.OpenSourceBoundaries.Cast<object>()
                .Concat(_boundaryData.PointSourceBoundaries)
                .Concat(_boundaryData.DistributedSourceBoundaries)
                .Concat(_boundaryData.CatchmentComponentSourceBoundaries)
                .Concat(_boundaryData.StructureSourceBoundaries)
                .Concat(_boundaryData.GlobalSourceBoundaries.OfType<GlobalSourceBoundary>().SelectMany(g => g.DistributedOverrides.Cast<object>().Concat(g.GeoLocatedSources)))
                .OfType<AbstractSourceBoundary>();
            ADBoundarySourceComponents.Clear();
            foreach (BoundarySourceComponent component in boundaries.SelectMany(b => b.Components))
            {
                if (component.ADComponentIndex.HasValue)
                    ADBoundarySourceComponents[component] = component.ADComponentIndex.Value;
            }
        }
    }
}
