/*
 * Checks the network import of M11Importer and two groups of static helpers. Most tests import a
 * JSON fixture from data/nwk into a fresh RootPfs and assert the branches, river nodes,
 * connections, structures and link channels it produces. FindStructureCategory is checked against
 * one instance of each structure type, created by reflection. ImportUtil is checked in two steps:
 * UpdateFeatureProjectionAfterImporting records a projection on the root, and
 * ShowReprojectionOptionDialog then compares that projection with a file's. Each test builds its
 * own RootPfs, so the tests share no state.
 */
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
        /// <summary>
        /// Fails the calling test when the import returns false, with the message as reason, and
        /// also when it leaves any message at all, so a warning counts as a failure here.
        /// </summary>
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

            // Main appears twice: branches with duplicate names are kept as separate entries in
            // file order, and indexes 0 and 2 are different branches.
            Assert.Equal(new[] { "Main", "Side", "Main" }, root.BranchList.Select(b => b.Name));
            BranchPfs main = root.BranchList[0];
            BranchPfs side = root.BranchList[1];
            // The fixed chainage of the first vertex moves the whole branch.
            Assert.Equal(100, main.StartChainage, 6);
            // The second argument 6 compares to six decimal places: a start of 100 gives an end of
            // 1100.
            Assert.Equal(1100, main.EndChainage, 6);

            // Side ends on Main at chainage 600, which is x = 500 on Main's line.
            RiverNodePfs node = Assert.Single(main.RiverNodes);
            Assert.Equal(600, node.Chainage);
            Assert.Equal(500, node.Shape.X, 6);
            // The join is held by ObjectID: Side's downstream end refers to the river node created
            // on Main.
            Assert.Equal(node.ObjectID, side.DownStreamConnRiverNodeID);
            ConnectionPfs connection = Assert.Single(root.ConnectionList);
            Assert.Equal(side.ObjectID, connection.StartBranchID);
            // StartPoint End agrees with Side joining Main at its downstream end.
            Assert.Equal(StartingPoint.End, connection.StartPoint);

            WeirPfs weir = root.Structures.WeirList.First();
            Assert.Equal("W1", weir.Name);
            Assert.Equal(main.ObjectID, weir.BranchID);
            Assert.Equal(200, weir.Shape.X, 6);
        }

        /// <summary>
        /// Sluice gate exponent, a culvert without negative-flow relations, the right side of an
        /// asymmetric FHWA bridge, a connection to no branch and a link channel of two culverts.
        /// </summary>
        [Fact]
        public void StructureDetails()
        {
            var root = new RootPfs();
            // Unlike Import(), this test does not require an empty message, only success.
            bool ok = new M11Importer(root).Import_NetWorkFile(TestFiles.Path("nwk", "structures.json"), out string message);
            Assert.True(ok, message);

            Assert.Equal(1.5, root.Structures.GateList.Single().UCFreeExp);
            Assert.Equal(1, root.Structures.CulvertList.Single().NoQHRelations);

            BridgeTableGeometryPfs geometry = root.Structures.BridgeList.Single().SubBridges[0].FreeSurfaceFlow.TableGeometry;
            // The flags are listed as AverageDepth L, R, then Wingwalls L, R, so only the
            // right-side flags are set.
            Assert.Equal(new[] { false, true, true, false }, new[] { geometry.AverageDepthL, geometry.AverageDepthR, geometry.WingwallsL, geometry.WingwallsR });
            // The right side reads the second tables, the wingwall table transposed as the left one.
            Assert.Equal(new[] { 0.0, 5, 6 }, geometry.WingwallsTableR.LeftCol);
            Assert.Equal(new[] { 5.0, 6 }, geometry.BasecoefTableR_IV.LeftCol);

            // The connection that names no branch produces no ConnectionPfs at all rather than a
            // dangling one.
            Assert.Empty(root.ConnectionList);
            // The link channel is imported as a branch named LC1 that carries its LinkChannel
            // data.
            LinkChannelPfs linkChannel = root.BranchList.Single(b => b.Name == "LC1").LinkChannel;
            Assert.Equal(new[] { 4.0, 6 }, linkChannel.DepthWidthList.Select(d => d.Width));
            Assert.Single(linkChannel.LinkChannelQHRelationsList);
        }

        [Fact]
        public void StructureBranchIsFoundByNameChainageAndTopoId()
        {
            RootPfs root = Import();

            // W2 lies on the second branch named Main; W3 has a topo of no branch and is left out.
            Assert.Equal(new[] { "W1", "W2" }, root.Structures.WeirList.Select(w => w.Name));
            Assert.Equal(root.BranchList[2].ObjectID, root.Structures.WeirList[1].BranchID);
            // The chainage is kept as given in the file.
            Assert.Equal(2500, root.Structures.WeirList[1].Chainage);
        }

        /// <summary>
        /// Each structure kind maps to its category; a kind of no category is rejected.
        /// </summary>
        [Fact]
        public void StructureCategory()
        {
            // Each pair holds a type name in the namespace of Pump and the category that type must
            // map to.
            var kinds = new[]
            {
                Tuple.Create("BroadCrestedWeir", Category.WeirCategory),
                Tuple.Create("VillemonteWeir", Category.WeirCategory),
                Tuple.Create("HonmaWeir", Category.WeirCategory),
                Tuple.Create("ExtendedHonmaWeir", Category.WeirCategory),
                Tuple.Create("Culvert", Category.CulvertCategory),
                Tuple.Create("Pump", Category.PumpCategory),
                Tuple.Create("BridgeBase", Category.BridgesCategory),
                Tuple.Create("DischargeStructure", Category.UserDefinedCategory),
                Tuple.Create("DamBreak", Category.DamBreakCategory),
                Tuple.Create("UnderFlowGate", Category.ControlCategory),
                Tuple.Create("TabulatedStructure", Category.TabulatedCategory),
                Tuple.Create("EnergyLoss", Category.EnergyLossCategory)
            };
            foreach (var kind in kinds)
            {
                // throwOnError true makes a misspelt type name fail the test at lookup instead of
                // producing null.
                Type type = typeof(Pump).Assembly.GetType(typeof(Pump).Namespace + "." + kind.Item1, true);
                // Activator.CreateInstance needs a public parameterless constructor on each listed
                // type.
                var structure = (IStructure)Activator.CreateInstance(type);
                // The name is part of both tuples, so a failure message shows which kind mapped
                // wrongly.
                Assert.Equal(Tuple.Create(kind.Item1, kind.Item2), Tuple.Create(kind.Item1, M11Importer.FindStructureCategory(structure)));
            }

            // OtherStructure derives from AbstractStructure but is none of the listed kinds.
            Assert.Throws<Mike1DException>(() => M11Importer.FindStructureCategory(new OtherStructure()));
        }

        private class OtherStructure : AbstractStructure
        {
        }

        /// <summary>
        /// Without a branch the dialog is never offered. With branches, a NON-UTM setup asks only
        /// for a UTM file projection, while a UTM-32 setup asks for a different or null projection
        /// and not for utm-32, so the comparison ignores case.
        /// </summary>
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
            // The setup is what a first network import of that projection leaves.
            var root = new RootPfs();
            // Leaves the root's projections as an earlier import of setupProjection would.
            ImportUtil.UpdateFeatureProjectionAfterImporting(root, setupProjection);
            if (hasBranch)
            {
                // An empty LineShape is enough to make the network non-empty.
                root.BranchList.Add(new BranchPfs(new LineShape(), root));
            }
            Assert.Equal(ask, ImportUtil.ShowReprojectionOptionDialog(root, fileProjection));
        }

        [Fact]
        public void ProjectionAfterImport()
        {
            var root = new RootPfs();
            root.CoordinateSystem.MapProjection = "UTM-32";

            // The feature projection takes the file's value, while the map projection is kept and
            // the background map stays visible.
            ImportUtil.UpdateFeatureProjectionAfterImporting(root, "UTM-33");
            Assert.Equal("UTM-33", root.CoordinateSystem.FeatureProjection);
            Assert.Equal("UTM-32", root.CoordinateSystem.MapProjection);
            Assert.True(root.BackgroundMap.MapVisible);

            // An empty projection resets both projections to NON-UTM and hides the background map.
            ImportUtil.UpdateFeatureProjectionAfterImporting(root, "");
            Assert.Equal("NON-UTM", root.CoordinateSystem.FeatureProjection);
            Assert.Equal("NON-UTM", root.CoordinateSystem.MapProjection);
            Assert.False(root.BackgroundMap.MapVisible);
        }
    }
}
