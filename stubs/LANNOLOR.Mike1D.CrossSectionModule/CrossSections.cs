// Stand-in for the 1D engine's cross sections and their file reader.
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.M11Bridge;

namespace LANNOLOR.Mike1D.CrossSectionModule
{
    /// <summary>
    /// The processed data of a cross section: levels and, at each level, the additional surface
    /// area of storage.
    /// </summary>
    public class BaseCrossSection
    {
        public double[] ProcessedLevels { get; set; } = new double[0];

        public double[] ProcessedAdditionalSurfaceAreas { get; set; }

        public int NumberOfProcessedLevels
        {
            get { return ProcessedLevels.Length; }
        }

        public double ProcessedLevel(int index)
        {
            return ProcessedLevels[index];
        }
    }

    public interface ICrossSection
    {
        Location Location { get; }

        string TopoID { get; }

        double ZMin { get; }

        BaseCrossSection BaseCrossSection { get; }
    }

    public class CrossSection : ICrossSection
    {
        public Location Location { get; set; }

        public string TopoID { get; set; }

        /// <summary>
        /// The lowest level of the section, without its location's Z.
        /// </summary>
        public double ZMin { get; set; }

        public BaseCrossSection BaseCrossSection { get; set; } = new BaseCrossSection();
    }

    /// <summary>
    /// The cross sections of a setup.
    /// </summary>
    public class CrossSectionData
    {
        private const double ChainageTolerance = 1e-6;

        public List<ICrossSection> CrossSections { get; set; } = new List<ICrossSection>();

        /// <summary>
        /// The cross section at a location of a topo (reach ids matched without case), or null.
        /// </summary>
        public ICrossSection FindCrossSection(Location location, string topoId)
        {
            return CrossSections.FirstOrDefault(cs =>
                string.Equals(cs.Location.ID, location.ID, StringComparison.OrdinalIgnoreCase) &&
                System.Math.Abs(cs.Location.Chainage - location.Chainage) <= ChainageTolerance &&
                string.Equals(cs.TopoID ?? string.Empty, topoId ?? string.Empty, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// Reads a cross-section file.
    /// </summary>
    public class CrossSectionDataFactory
    {
        public CrossSectionData Open(Connection connection, Diagnostics diagnostics)
        {
            var data = new CrossSectionData();
            BridgeFileReader.Populate(connection.FilePath, data);
            return data;
        }
    }
}
