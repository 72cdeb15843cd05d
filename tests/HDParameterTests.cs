using System;
using System.IO;
using System.Linq;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    /// <summary>
    /// The import of an HD parameter file into a setup holding the network of tests/data/hd.
    /// </summary>
    public class HDParameterTests
    {
        private readonly RootPfs _root = new RootPfs();

        private readonly M11Importer _importer;

        public HDParameterTests()
        {
            _importer = new M11Importer(_root);
            Assert.True(_importer.Import_NetWorkFile(TestFiles.Path("hd", "network.json"), out string message), message);
        }

        [Fact]
        public void ImportsParameters()
        {
            bool ok = _importer.ImportHDParameterHD11File(TestFiles.Path("hd", "params.json"), out string message);

            Assert.True(ok);
            Assert.Equal(string.Empty, message);
            Guid river = _root.BranchList.Single().ObjectID;
            Assert.Equal(30.0, _root.HDBedResistanceList.GlobalResistanceNumber);
            HDBedResistancePfs bed = _root.HDBedResistanceList.Single();
            Assert.Equal(Tuple.Create(river, 500.0, 25.0), Tuple.Create(bed.BranchID, bed.Chainage, bed.ResistanceNumber));
            Assert.Equal(500.0, bed.Shape.X, 6);
            Assert.Equal(EnumLevelType.Depth, _root.HdInitialConditionList.GlobalLevelType);
            HDInitialConditionsPfs initial = _root.HdInitialConditionList.Single();
            Assert.Equal(Tuple.Create(800.0, 4.0, 12.3), Tuple.Create(initial.Chainage, initial.Discharge, initial.WaterLevel));
            WaveApproximationPfs wave = _root.SimulationCcp.WaveApproximationList.Single();
            Assert.Equal(Tuple.Create(1000.0, 1500.0, EnumWaveApproximation.Diffusive), Tuple.Create(wave.Chainage, wave.ToChainage, wave.WaveApproximation));
        }

        /// <summary>
        /// Elevation files are sorted by their order, one without an order going last; the item is
        /// taken only from a file that exists (the parameter file itself here).
        /// </summary>
        [Fact]
        public void DemOrder()
        {
            _importer.ImportHDParameterHD11File(TestFiles.Path("hd", "params.json"), out string message);

            var dems = _root.MapResult.MapResultDEMItemList;
            Assert.Equal(new[] { 1, 2, 32767 }, dems.Select(d => d.Order));
            Assert.Equal(new[] { "fine.dfs2", "params.json", "none.dfs2" }, dems.Select(d => Path.GetFileName(d.DEMTS.FilePath)));
            Assert.Equal(new[] { false, true, false }, dems.Select(d => d.Item != null));
        }

        [Theory]
        [InlineData("Manning", EnumBedResistanceFormula.Manning)]
        [InlineData("Chezy", EnumBedResistanceFormula.Chezy)]
        [InlineData("Strickler", EnumBedResistanceFormula.Strickler)]
        [InlineData("HydraulicRadius_Darcy", EnumBedResistanceFormula.HydraulicRadius)]
        [InlineData("Unknown", EnumBedResistanceFormula.HydraulicRadius)]
        public void FormulationMapping(string formulation, EnumBedResistanceFormula formula)
        {
            // Start from a formula no mapping gives, so that each case needs its own mapping.
            _root.HDBedResistanceList.GlobalFormula = (EnumBedResistanceFormula)(-1);
            Assert.True(Import("{ \"BedResistance\": { \"ResistanceFormulation\": \"" + formulation + "\" } }", out string message), message);
            Assert.Equal(formula, _root.HDBedResistanceList.GlobalFormula);
        }

        /// <summary>
        /// With resistance by zones the global number is the first global value.
        /// </summary>
        [Fact]
        public void ZoneResistanceGlobalNumber()
        {
            Assert.True(Import("{ \"BedResistance\": { \"ResistanceZoneApproach\": \"Zone\", \"ResistanceValues\": { \"GlobalValue\": [ 12.5, 1.0 ] } } }", out string message), message);
            Assert.Equal(12.5, _root.HDBedResistanceList.GlobalResistanceNumber);
        }

        /// <summary>
        /// An item type the setup does not support is left out with a warning, and the import fails.
        /// </summary>
        [Fact]
        public void UnsupportedTimeSeriesItem()
        {
            bool ok = Import("{ \"TimeSeriesOutputFiles\": [ { \"Filename\": \"points.dfs0\", \"Format\": \"dfs Timeseries Bridge\" } ], "
                + "\"TimeSeriesOutputItems\": [ { \"DefaultName\": \"StructureGateLevel\" }, { \"DefaultName\": \"Discharge\", \"UserDefinedName\": \"Q\" } ] }",
                out string message);

            Assert.False(ok);
            Assert.Contains("<StructureGateLevel> is not supported", message);
            TimeSeriesItemPfs item = _root.TimeSeriesOutputList.Single().ItemList.Single();
            Assert.Equal(TSOutputItemType.Discharge, item.Item);
            Assert.Equal("Q", item.ItemName);
        }

        /// <summary>
        /// Values of a reach missing from the network are reported per kind; a reach with no values
        /// is reported for leakage alone.
        /// </summary>
        [Fact]
        public void UnknownReach()
        {
            bool ok = Import("{ \"BedResistance\": { \"ResistanceValues\": { \"ReachData\": [ "
                + "{ \"ReachId\": \"Lost\", \"Values\": [ { \"StartChainage\": 10, \"Value\": [ 20.0 ] } ] }, { \"ReachId\": \"Empty\" } ] } }, "
                + "\"WindFrictionTopoFactor\": { \"ReachData\": [ { \"ReachId\": \"Lost\", \"Values\": [ { \"StartChainage\": 10, \"Value\": 2.0 } ] } ] }, "
                + "\"GroundWaterLeakageFactor\": { \"ReachData\": [ { \"ReachId\": \"Empty\" } ] } }",
                out string message);

            Assert.False(ok);
            Assert.Equal(new[] { "Bed Resistance <Lost>", "Wind Friction <Lost>", "Groundwater Leakage <Empty>" }.Select(kind => "HD Parameter: " + kind + " is ignored"),
                message.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Empty(_root.HDBedResistanceList);
            Assert.Empty(_root.HdWindFrictionList);
        }

        private bool Import(string json, out string message)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, json);
            try
            {
                return _importer.ImportHDParameterHD11File(path, out message);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
