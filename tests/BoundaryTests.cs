/*
 * Checks the boundary-file import: boundary kinds and locations, unit conversion of rates and
 * mixing times, item numbers of time-series selections, and matching of AD components and
 * dam-break structures. It also covers EcoLab components by position, wind spans, names of
 * data-assimilation boundaries, and failure on unsupported content or a missing file. Boundaries
 * refer to branches, AD components and structures imported before them, so ImportRules loads the
 * network, then the AD file, then the rules file, in that order.
 */
using System;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.MHydro.Data;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    public class BoundaryTests
    {
        /// <summary>
        /// Every data file of these tests sits in the bnd folder of the test data.
        /// </summary>
        private static string Bnd(string name)
        {
            return TestFiles.Path("bnd", name);
        }

        /// <summary>
        /// Imports the network, the AD components and the rules file into a new setup.
        /// </summary>
        private static RootPfs ImportRules(out M11Importer importer)
        {
            var root = new RootPfs();
            importer = new M11Importer(root);
            string message;
            Assert.True(importer.Import_NetWorkFile(Bnd("network.json"), out message), message);
            Assert.True(importer.Import_ADFile(Bnd("ad.json"), out message), message);
            // Each step is asserted with its message, so a failure points at the file that broke
            // rather than at a later lookup.
            Assert.True(importer.Import_Bnd11File(Bnd("rules.json"), out message), message);
            return root;
        }

        private static BoundaryPfs Find(RootPfs root, string name)
        {
            // Single fails the test when the name is missing or repeated, so boundary names in the
            // rules file must be unique.
            return root.BoundaryList.Single(b => b.Name == name);
        }

        [Fact]
        public void ImportsBoundaries()
        {
            var root = new RootPfs();
            var importer = new M11Importer(root);
            string message;
            // The network result is not checked here; only the boundary import and its message are
            // asserted.
            importer.Import_NetWorkFile(Bnd("network.json"), out message);

            bool imported = importer.Import_Bnd11File(Bnd("boundary.json"), out message);

            Assert.True(imported);
            Assert.Equal("", message);
            Assert.Equal(new[] { "Up", "Boundary1", "Out" }, root.BoundaryList.Select(b => b.Name));
            BoundaryPfs up = root.BoundaryList[0];
            Assert.Equal(EnumBoundaryType.LateralInflow, up.BoundaryType);
            Assert.Equal(EnumLocationType.Offset, up.LocationType);
            Assert.Equal(5, up.HDConstant);
            // The offset boundary is tied to the first branch by ObjectID, not by name.
            Assert.Equal(root.BranchList[0].ObjectID, up.BranchID);
            BoundaryPfs rating = root.BoundaryList[1];
            Assert.Equal(EnumBoundaryType.Rating, rating.BoundaryType);
            Assert.Equal(new[] { 2.0, 15.0 }, new[] { rating.QHBoundaryList[1].H, rating.QHBoundaryList[1].Q });
            BoundaryPfs point = root.BoundaryList[2];
            Assert.Equal(EnumLocationType.Point, point.LocationType);
            Assert.Equal(400, point.ToChainage);
        }

        [Fact]
        public void ConvertsUnits()
        {
            // Per the unit comments below, the mixing coefficient 2 stands for 7200 seconds in the
            // file.
            RootPfs root = ImportRules(out _);

            // Engine rates in m/s become mm/day; other values are copied.
            Assert.Equal(0.864, Find(root, "Rain").HDConstant, 9);
            Assert.Equal(1.728, Find(root, "Evap").HDConstant, 9);
            Assert.Equal(0.864, Find(root, "Lat").HDConstant, 9);
            Assert.Equal(EnumBoundaryType.Cq, Find(root, "Lat").BoundaryType);
            // Flow gets no conversion, so 3 comes through unchanged.
            Assert.Equal(3, Find(root, "Flow").HDConstant);
            // Mixing halving time in seconds becomes hours.
            Assert.Equal(2, Find(root, "Boundary1").MixingCoef);
        }

        [Fact]
        public void CountsItemsFromOne()
        {
            RootPfs root = ImportRules(out _);
            BoundaryPfs level = Find(root, "Boundary1");
            DambreakPfs dam = root.Structures.DambreakList[0];

            // Six selections from different parts of the setup (HD and AD boundary series, rain
            // series, wind velocity, bed resistance factor and dam breach level) must all come out
            // as item 3, so any change to item numbering must hold for each of them.
            var selections = new[]
            {
                level.HDTS,
                level.ADBoundaryList[0].ADTS,
                Find(root, "RainTS").HDTS,
                root.HDWindField.VelocityList[0].VelocityTS,
                root.HDBedResistanceFactorList.FactorTS,
                dam.BreachLevelTS
            };
            foreach (var selection in selections)
            {
                Assert.Equal(new[] { 3 }, selection.SelectedItems);
            }
            // The stored series path equals the file's path in the bnd folder beside rules.json.
            Assert.Equal(Bnd("h.dfs0"), level.HDTS.FilePath);
            // The item constraint follows the boundary kind: water level for the level boundary,
            // rainfall rate for the rain series.
            Assert.Equal(eumItem.eumIWaterLevel, level.HDTS.Constraints.ItemConstraintsCollection[0].EumItemType);
            Assert.Equal(eumItem.eumIRainfallRate, Find(root, "RainTS").HDTS.Constraints.ItemConstraintsCollection[0].EumItemType);
        }

        [Fact]
        public void MatchesComponentsAndStructures()
        {
            RootPfs root = ImportRules(out _);
            var ad = Find(root, "Boundary1").ADBoundaryList;
            DambreakPfs dam = root.Structures.DambreakList[0];

            // Component and structure ids are matched without case.
            Assert.Equal(root.ADComponentList[0].ObjectID, ad[0].ADComponentID);
            // The second AD entry matches no component and keeps Guid.Empty, yet it is still
            // linked to its boundary.
            Assert.Equal(Guid.Empty, ad[1].ADComponentID);
            Assert.Equal(Find(root, "Boundary1").ObjectID, ad[1].BoundaryID);
            // The dam break found by structure id gets a constant breach width of 20.
            Assert.Equal(EnumTemporalType.Constant, dam.BreachWidthType);
            Assert.Equal(20, dam.BreachWidthValue);
        }

        /// <summary>
        /// After an EcoLab file, boundary components are EcoLab components, given by their one-based
        /// position among the EcoLab components (0 for none).
        /// </summary>
        [Fact]
        public void EcoLabComponentsByPosition()
        {
            var root = new RootPfs();
            var importer = new M11Importer(root);
            string message;
            importer.Import_NetWorkFile(Bnd("network.json"), out message);
            // EcoLab is imported before the boundary file and no AD file is loaded, so boundary
            // components resolve against the EcoLab list.
            importer.Import_EcoLabFile(TestFiles.Path("ecolab", "ecolab.json"), out message);

            Assert.True(importer.Import_Bnd11File(Bnd("rules.json"), out message), message);
            var ad = Find(root, "Boundary1").ADBoundaryList;
            Assert.All(ad, c => Assert.Equal(EnumADComponentType.EcoLab, c.ComponentType));
            // The first entry matched no EcoLab component (0), and the second matched the first
            // one (1).
            Assert.Equal(new[] { 0, 1 }, ad.Select(c => c.WQComponentID));
        }

        [Fact]
        public void WindSpansOfOneBoundary()
        {
            RootPfs root = ImportRules(out _);

            // Both wind entries belong to one boundary; each span ends at its own chainage, 500
            // and 1000, and gets its own velocity and direction entry.
            Assert.Equal(new[] { 500.0, 1000 }, root.HDWindField.VelocityList.Select(v => v.ToChainage));
            Assert.Equal(new[] { 90.0, 180 }, root.HDWindField.DirectionList.Select(d => d.DirectionValue));
        }

        [Fact]
        public void NamesDataAssimilationBoundaries()
        {
            M11Importer importer;
            RootPfs root = ImportRules(out importer);
            string message;

            // The DA file refers to boundaries and wind items already in the setup, so it is read
            // after the rules; its result is not asserted.
            importer.Import_DAFile(Bnd("da.json"), out message);

            // Two boundaries share an auto id: the first one keeps the id, under its new name.
            // Wind items are keyed by boundary id and quantity.
            Assert.Equal(new[] { "Boundary1", "HDWindVelocity1", "HDWindDirection1" }, root.DAPerturbationParameterList.Select(p => p.Name));
        }

        [Fact]
        public void FailsOnUnsupportedOrMissingFile()
        {
            var importer = new M11Importer(new RootPfs());
            string message;

            // An unsupported file fails, and the message names each unsupported feature.
            Assert.False(importer.Import_Bnd11File(Bnd("unsupported.json"), out message));
            Assert.Contains("Sediment supply", message);
            Assert.Contains("HeatBalance is not supported", message);

            // A missing file fails too, with its file name in the message.
            Assert.False(importer.Import_Bnd11File(Bnd("missing.json"), out message));
            Assert.Contains("missing.json", message);
        }
    }
}
