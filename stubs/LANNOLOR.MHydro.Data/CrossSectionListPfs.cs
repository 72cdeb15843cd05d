// Stand-in for the host program's cross-section list, loaded from a cross-section file.
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// A cross section of the setup: where it lies.
    /// </summary>
    public class CrossSectionPfs : GenericObjectBase
    {
        public CrossSectionPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string TopoID { get; set; }

        public double Chainage { get; set; }
    }

    /// <summary>
    /// The cross sections of the setup and the file they come from.
    /// </summary>
    public class CrossSectionListPfs : MHydroListBase<CrossSectionPfs>
    {
        private readonly RootPfs _rootPfs;

        public CrossSectionListPfs(RootPfs rootPfs)
        {
            _rootPfs = rootPfs;
        }

        public string FilePath { get; set; }

        /// <summary>
        /// Replaces the list with the cross sections of <see cref="FilePath"/>, named by their reach;
        /// with no file the list is left empty.
        /// </summary>
        public void LoadFromFile()
        {
            Clear();
            if (string.IsNullOrEmpty(FilePath))
                return;
            var connection = new Connection { BridgeName = "xns11", FilePath = new Mike1D.Generic.FilePath(FilePath) };
            foreach (ICrossSection crossSection in new CrossSectionDataFactory().Open(connection, new Diagnostics()).CrossSections)
            {
                Add(new CrossSectionPfs(_rootPfs) { Name = crossSection.Location.ID, TopoID = crossSection.TopoID, Chainage = crossSection.Location.Chainage });
            }
        }
    }
}
