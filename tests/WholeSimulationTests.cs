using System;
using System.IO;
using System.Linq;
using LANNOLOR.MHydro.Data;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    /// <summary>
    /// The whole-setup import: Import_Sim11File(path, true, ...).
    /// </summary>
    public class WholeSimulationTests
    {
        [Fact]
        public void ImportsEveryNamedFile()
        {
            var root = new RootPfs();
            bool ok = new M11Importer(root).Import_Sim11File(TestFiles.Path("whole", "sim.json"), true, out string message);

            Assert.True(ok, message);
            Assert.Equal(string.Empty, message);
            Assert.Equal("Whole setup", root.SimulationDesc.Description);
            Assert.Equal(new[] { "River1", "LC1" }, root.BranchList.Select(b => b.Name));
            Assert.NotNull(root.CatchmentList.Find(c => c.Name == "Upland"));
            Assert.Equal(30.0, root.HDBedResistanceList.GlobalResistanceNumber);
            Assert.Equal("LC1", root.CrossSectionList.Single().Name);
            Assert.Equal(new[] { "Salt", "Tracer", "Inert" }, root.ADComponentList.Select(c => c.Name));

            // The boundary names its AD component by number 1: the second component of the AD file.
            BoundaryPfs inflow = root.BoundaryList.Single(b => b.Name == "Inflow");
            Assert.Equal(root.ADComponentList[1].ObjectID, inflow.ADBoundaryList.Single().ADComponentID);
            // The measurement names component number 0.
            Assert.Equal(root.ADComponentList[0].ObjectID, root.DAUpdateParameterList.Single().Component);

            // Additional storage at the closed end of the link channel becomes a reservoir on it,
            // its levels raised by the cross section's Z of 0.5.
            StoragePfs storage = root.StorageList.Single();
            BranchPfs linkChannel = root.BranchList[1];
            Assert.Equal(EnumBranchConnectionType.Storage, linkChannel.DownStreamConnectionType);
            Assert.Equal(storage.ObjectID, linkChannel.DownStreamStorageID);
            Assert.Equal(new[] { 7.5, 8.5, 9.5 }, storage.ReservoirStorage.ReservoirList.Select(e => e.Elevation));
            Assert.Equal(-510.0, storage.Shape.Y, 6);
        }

        /// <summary>
        /// Storage and boundary at a link channel end: storage beside a connection or an open
        /// boundary is an error, and so is a closed end without storage or an open end that is not
        /// a water level. A water level without storage passes.
        /// </summary>
        [Theory]
        [InlineData(true, false, "H", "additional storage AND a connection in upstream end")]
        [InlineData(false, true, "H", "additional storage AND an open boundary in downstream end")]
        [InlineData(false, false, "Closed", "has closed boundary in downstream end")]
        [InlineData(false, false, "Q", "has open boundary in downstream end of type Q")]
        [InlineData(false, false, "H", null)]
        public void LinkChannelEndChecks(bool storageUpstream, bool storageDownstream, string boundaryType, string error)
        {
            string network = File.ReadAllText(TestFiles.Path("whole", "network.json"))
                .Replace("\"UseAdditionalStorageDownstream\": true", "\"UseAdditionalStorageUpstream\": " + Json(storageUpstream) + ", \"UseAdditionalStorageDownstream\": " + Json(storageDownstream));
            string boundaries = File.ReadAllText(TestFiles.Path("whole", "bnd.json")).Replace("\"Closed\"", "\"" + boundaryType + "\"");

            bool ok = ImportWith(out string message, out RootPfs root, ("network.json", network), ("bnd.json", boundaries));

            Assert.Equal(error == null, ok);
            if (error != null)
                Assert.Contains(error, message);
            Assert.Empty(root.StorageList);
        }

        /// <summary>
        /// An AD component number of a data assimilation measurement beyond the AD file's components
        /// is an error.
        /// </summary>
        [Fact]
        public void ComponentNumbersOutOfRange()
        {
            string da = File.ReadAllText(TestFiles.Path("whole", "da.json")).Replace("\"ADComponentIndex\": 0", "\"ADComponentIndex\": 3");

            bool ok = ImportWith(out string message, out _, ("da.json", da));

            Assert.False(ok);
            Assert.Contains("specifies an AD component number 4 that is invalid", message);
        }

        private static string Json(bool value)
        {
            return value ? "true" : "false";
        }

        /// <summary>
        /// Imports the whole setup of data/whole with some of its files replaced.
        /// </summary>
        private static bool ImportWith(out string message, out RootPfs root, params (string Name, string Content)[] files)
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            try
            {
                foreach (string file in Directory.GetFiles(TestFiles.Path("whole")))
                {
                    File.Copy(file, Path.Combine(folder, Path.GetFileName(file)));
                }
                string sim = File.ReadAllText(Path.Combine(folder, "sim.json")).Replace("../", TestFiles.Path().Replace('\\', '/') + "/");
                File.WriteAllText(Path.Combine(folder, "sim.json"), sim);
                foreach (var file in files)
                {
                    File.WriteAllText(Path.Combine(folder, file.Name), file.Content);
                }
                root = new RootPfs();
                return new M11Importer(root).Import_Sim11File(Path.Combine(folder, "sim.json"), true, out message);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
