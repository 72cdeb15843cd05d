/*
 * Tests the settings-only import of a simulation file. ImportsSettings reads
 * data/sim/settings.json, and the theories check time-step units and result storing units. The
 * theories build a small JSON document in code and pass it through the private Import helper. That
 * helper writes the document to a uniquely named temporary file, asserts the import succeeds, and
 * deletes the file even when an assertion throws.
 */
using System;
using System.IO;
using LANNOLOR.MHydro.Data;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    /// <summary>
    /// The settings import of a simulation file: Import_Sim11File(path, false, ...).
    /// </summary>
    public class SimulationSettingsTests
    {
        [Fact]
        public void ImportsSettings()
        {
            var root = new RootPfs();
            // Passing false imports only the settings of the simulation file.
            bool ok = new M11Importer(root).Import_Sim11File(TestFiles.Path("sim", "settings.json"), false, out string message);

            Assert.True(ok);
            Assert.Equal(string.Empty, message);
            Assert.Equal("Small river", root.SimulationDesc.Description);
            Assert.True(root.Simulation11.Hydrodynamic);
            Assert.False(root.Simulation11.IncludeAD_Sim);
            Assert.Equal(new DateTime(2010, 1, 2, 12, 0, 0), root.SimulationPeriod.EndTime);
            Assert.Equal(EnumSimulationTimeStepType.Constant, root.SimulationTimeStep.Type);
            Assert.Equal(30.0, root.SimulationTimeStep.TimeStep, 9);
            Assert.Equal("river.res1d", root.ResultPfs.ResultsFileName);
            // A frequency of 15 is read together with the unit Minute.
            Assert.Equal(15, root.ResultPfs.ResultFrequency);
            Assert.Equal(EnumResultUnit.Minute, root.ResultPfs.ResultUnit);
        }

        /// <summary>
        /// Unit codes 0 to 3 are days, hours, minutes and seconds: a constant step sets LengthType
        /// and TimeStep, an adaptive one Unit, Minimum and Maximum.
        /// </summary>
        [Theory]
        [InlineData(0, "Constant", EnumSimulationTimeStepLengthType_RR.Day, 1 / 48.0)]
        [InlineData(1, "Constant", EnumSimulationTimeStepLengthType_RR.Hour, 0.5)]
        [InlineData(2, "Constant", EnumSimulationTimeStepLengthType_RR.Minute, 30.0)]
        [InlineData(0, "Adaptive", EnumSimulationTimeStepLengthType_RR.Day, 1 / 48.0)]
        [InlineData(1, "Adaptive", EnumSimulationTimeStepLengthType_RR.Hour, 0.5)]
        [InlineData(2, "Adaptive", EnumSimulationTimeStepLengthType_RR.Minute, 30.0)]
        [InlineData(3, "Adaptive", EnumSimulationTimeStepLengthType_RR.Second, 1800.0)]
        public void TimeStepUnitCodes(int code, string type, EnumSimulationTimeStepLengthType_RR unit, double halfHour)
        {
            // InitialTimeStep and DtMin are half an hour and DtMax is an hour. Half an hour is
            // 1/48 in days, 0.5 in hours, 30 in minutes and 1800 in seconds; code 3 appears only
            // in an adaptive row.
            RootPfs root = Import("{ \"TimeStepUnit\": " + code + ", \"TimeStepping\": { \"Type\": \"" + type
                + "\", \"InitialTimeStep\": \"00:30:00\", \"DtMin\": \"00:30:00\", \"DtMax\": \"01:00:00\" } }");
            SimulationTimeStepPfs step = root.SimulationTimeStep;

            if (type == "Constant")
            {
                Assert.Equal(EnumSimulationTimeStepType.Constant, step.Type);
                Assert.Equal(unit, step.LengthType);
                Assert.Equal(halfHour, step.TimeStep, 9);
                // A constant step leaves Maximum at zero; only LengthType and TimeStep are set.
                Assert.Equal(0.0, step.Maximum);
            }
            else
            {
                Assert.Equal(EnumSimulationTimeStepType.Adaptive, step.Type);
                Assert.Equal(unit, step.Unit);
                Assert.Equal(halfHour, step.Minimum, 9);
                // DtMax of one hour is twice halfHour in whichever unit the code selects.
                Assert.Equal(2 * halfHour, step.Maximum, 9);
                // An adaptive step leaves TimeStep at zero.
                Assert.Equal(0.0, step.TimeStep);
            }
        }

        /// <summary>
        /// Each storing unit maps to its result unit, for the HD, AD and RR default results alone;
        /// the file keeps its name, with the extension .res1d.
        /// </summary>
        [Theory]
        [InlineData("DefaultHDResults", "TimeSteps", EnumResultUnit.TimeStep)]
        [InlineData("DefaultADResults", "Seconds", EnumResultUnit.Second)]
        [InlineData("DefaultRRResults", "Minutes", EnumResultUnit.Minute)]
        [InlineData("DefaultHDResults", "Hours", EnumResultUnit.Hour)]
        [InlineData("DefaultADResults", "Days", EnumResultUnit.Day)]
        public void ResultUnits(string id, string storing, EnumResultUnit unit)
        {
            // The path out/run.res11 with storing frequency 4 is expected to become run.res1d: the
            // folder is dropped and the extension replaced.
            ResultPfs results = Import("{ \"ResultSpecifications\": [ { \"ID\": \"" + id
                + "\", \"Connection\": { \"FilePath\": \"out/run.res11\" }, \"StoringFrequency\": 4, \"StoringFrequencyType\": \""
                + storing + "\" } ] }").ResultPfs;

            // The three result slots of ResultPfs, one each for HD, AD and RR, keyed by the ID
            // they belong to.
            var slots = new[]
            {
                Tuple.Create("DefaultHDResults", results.ResultsFileName, results.ResultFrequency, results.ResultUnit),
                Tuple.Create("DefaultADResults", results.ADResultsFileName, results.ADResultFrequency, results.ADResultUnit),
                Tuple.Create("DefaultRRResults", results.RRResultsFileName, results.RRResultFrequency, results.RRResultUnit)
            };
            foreach (var result in slots)
            {
                if (result.Item1 == id)
                {
                    // Only the slot whose ID matches receives the file name, frequency and unit.
                    Assert.Equal(Tuple.Create(id, "run.res1d", 4, unit), result);
                }
                else
                {
                    // The other slots keep a null file name; their frequency and unit are not
                    // checked.
                    Assert.Null(result.Item2);
                }
            }
        }

        private static RootPfs Import(string json)
        {
            // A GUID file name keeps parallel tests from writing to the same temporary file.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
            File.WriteAllText(path, json);
            try
            {
                var root = new RootPfs();
                Assert.True(new M11Importer(root).Import_Sim11File(path, false, out string message), message);
                return root;
            }
            finally
            {
                // Runs even when the assertion above throws, so no temporary file is left behind.
                File.Delete(path);
            }
        }
    }
}
