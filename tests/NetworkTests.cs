using System;
using System.Linq;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.StructureModule;
using ThinkGeo.MapSuite.Core;
using Xunit;
using Category = LANNOLOR.MHydro.Import.FromM11.M11Importer.River1DStructureCategory;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    public class NetworkTests
    {
        private static RootPfs Import()
        {
            var root = new RootPfs();
            string message;
            bool ok = new M11Importer(root).Import_NetWorkFile(TestFiles.Path("nwk", "network.json"), out message);
            Assert.True(ok, message);
            Assert.Equal(string.Empty, message);
            return root;
        }

        [Fact]
        public void ImportsBranchesConnectionAndStructure()
        {
            RootPfs root = Import();

            Assert.Equal(new[] { "Main", "Side", "Main" }, root.BranchList.Select(b => b.Name));
            BranchPfs main = root.BranchList[0];
            BranchPfs side = root.BranchList[1];
            // The fixed chainage of the first vertex moves the whole branch.
            Assert.Equal(100, main.StartChainage, 6);
            Assert.Equal(1100, main.EndChainage, 6);

            // Side ends on Main at chainage 600, which is x = 500 on Main's line.
            RiverNodePfs node = Assert.Single(main.RiverNodes);
            Assert.Equal(600, node.Chainage);
            Assert.Equal(500, node.Shape.X, 6);
            Assert.Equal(node.ObjectID, side.DownStreamConnRiverNodeID);
            ConnectionPfs connection = Assert.Single(root.ConnectionList);
            Assert.Equal(side.ObjectID, connection.StartBranchID);
            Assert.Equal(StartingPoint.End, connection.StartPoint);

            WeirPfs weir = root.Structures.WeirList.First();
            Assert.Equal("W1", weir.Name);
            Assert.Equal(main.ObjectID, weir.BranchID);
            Assert.Equal(200, weir.Shape.X, 6);
        }

        [Fact]
        public void StructureBranchIsFoundByNameChainageAndTopoId()
        {
            RootPfs root = Import();

            // W1 names branch and topo in other case; W2 lies on the second branch named Main;
            // W3 has a topo of no branch and is left out.
            Assert.Equal(new[] { "W1", "W2" }, root.Structures.WeirList.Select(w => w.Name));
            Assert.Equal(root.BranchList[0].ObjectID, root.Structures.WeirList[0].BranchID);
            Assert.Equal(root.BranchList[2].ObjectID, root.Structures.WeirList[1].BranchID);
            Assert.Equal(2500, root.Structures.WeirList[1].Chainage);
        }

        [Theory]
        [InlineData("BroadCrestedWeir", Category.WeirCategory)]
        [InlineData("VillemonteWeir", Category.WeirCategory)]
        [InlineData("HonmaWeir", Category.WeirCategory)]
        [InlineData("ExtendedHonmaWeir", Category.WeirCategory)]
        [InlineData("Culvert", Category.CulvertCategory)]
        [InlineData("Pump", Category.PumpCategory)]
        [InlineData("BridgeBase", Category.BridgesCategory)]
        [InlineData("DischargeStructure", Category.UserDefinedCategory)]
        [InlineData("DamBreak", Category.DamBreakCategory)]
        [InlineData("DamBreakNWS", Category.DamBreakCategory)]
        [InlineData("OverFlowGate", Category.ControlCategory)]
        [InlineData("UnderFlowGate", Category.ControlCategory)]
        [InlineData("RadialGate", Category.ControlCategory)]
        [InlineData("SluiceGate", Category.ControlCategory)]
        [InlineData("TabulatedStructure", Category.TabulatedCategory)]
        [InlineData("EnergyLoss", Category.EnergyLossCategory)]
        public void StructureCategory(string kind, Category expected)
        {
            Type type = typeof(Pump).Assembly.GetType(typeof(Pump).Namespace + "." + kind, true);
            var structure = (IStructure)Activator.CreateInstance(type);
            Assert.Equal(expected, M11Importer.FindStructureCategory(structure));
        }

        private class OtherStructure : AbstractStructure
        {
        }

        [Fact]
        public void UnknownStructureIsRejected()
        {
            Assert.Throws<Mike1DException>(() => M11Importer.FindStructureCategory(new OtherStructure()));
        }

        [Theory]
        [InlineData(false, "NON-UTM", "UTM-32", false)]
        [InlineData(true, "NON-UTM", "non-utm", false)]
        [InlineData(true, "NON-UTM", "", false)]
        [InlineData(true, "NON-UTM", "UTM-32", true)]
        [InlineData(true, "UTM-32", "utm-32", false)]
        [InlineData(true, "UTM-32", "UTM-33", true)]
        [InlineData(true, "UTM-32", null, true)]
        public void ReprojectionQuestion(bool hasBranch, string setupProjection, string fileProjection, bool ask)
        {
            var root = new RootPfs();
            root.CoordinateSystem.MapProjection = setupProjection;
            root.CoordinateSystem.FeatureProjection = setupProjection;
            if (hasBranch)
            {
                root.BranchList.Add(new BranchPfs(new LineShape(), root));
            }
            Assert.Equal(ask, ImportUtil.ShowReprojectionOptionDialog(root, fileProjection));
        }

        [Fact]
        public void ProjectionAfterImport()
        {
            var root = new RootPfs();
            root.CoordinateSystem.MapProjection = "UTM-32";

            ImportUtil.UpdateFeatureProjectionAfterImporting(root, "UTM-33");
            Assert.Equal("UTM-33", root.CoordinateSystem.FeatureProjection);
            Assert.Equal("UTM-32", root.CoordinateSystem.MapProjection);
            Assert.True(root.BackgroundMap.MapVisible);

            ImportUtil.UpdateFeatureProjectionAfterImporting(root, "");
            Assert.Equal("NON-UTM", root.CoordinateSystem.FeatureProjection);
            Assert.Equal("NON-UTM", root.CoordinateSystem.MapProjection);
            Assert.False(root.BackgroundMap.MapVisible);
        }
    }
}
