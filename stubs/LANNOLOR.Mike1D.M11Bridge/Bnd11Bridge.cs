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
        /// Adds the boundaries of the file to the boundary data.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            BridgeFileReader.Populate(FilePath, _boundaryData);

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
