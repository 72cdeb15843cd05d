/*
 * Checks the data-assimilation import: general parameters and mode, measurements with their
 * deviations and branch positions, and perturbations and their targets. It also covers hot-start
 * files and the reporting of unknown lateral-inflow boundaries, both for one file and for a whole
 * simulation setup. Import loads the network and boundary files before the DA file, because
 * measurements and perturbations are matched to branches and boundaries already in the setup.
 * Measurement returns the first update parameter with the given name.
 */
using System;
using System.IO;
using LANNOLOR.MHydro.Data;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    public class DataAssimilationTests
    {
        private static RootPfs Import()
        {
            RootPfs root = new RootPfs();
            M11Importer importer = new M11Importer(root);
            string message;
            Assert.True(importer.Import_NetWorkFile(TestFiles.Path("da", "network.json"), out message));
            Assert.True(importer.Import_Bnd11File(TestFiles.Path("da", "bnd.json"), out message));
            // Only the network and boundary imports are asserted; the DA result is left for each
            // test to judge.
            importer.Import_DAFile(TestFiles.Path("da", "da.json"), out message);
            return root;
        }

        private static DAUpdateParameterPfs Measurement(RootPfs root, string name)
        {
            return root.DAUpdateParameterList.FindByName(name)[0];
        }

        [Fact]
        public void ImportsFile()
        {
            RootPfs root = Import();

            // A DA import also turns on assimilation in the river module and sets the simulation
            // to full dynamic 1D.
            Assert.True(root.SimulationModules.RiverPfs.IncludeAssimilation_Sim);
            Assert.Equal(EnumSimulationType.Dynamic1DFull, root.SimulationModules.Type);
            Assert.Equal(EnumDataAssimitionMode.Run, root.DAGeneralParameters.Mode);
            Assert.Equal(20, root.DAGeneralParameters.EnsembleSize);
            DAEquationPfs equation = Assert.Single(root.DAEquationList);
            Assert.True(equation.DAEquationParameterList[0].Estimated);
            Assert.Equal(5, root.DAUpdateParameterList.Count);
            // There are five measurements, M1 to M5, and four perturbations, the fourth of them
            // without a known target.
            Assert.Equal(4, root.DAPerturbationParameterList.Count);
            // The 95 percent lands in the percentage list of the HD additional results.
            Assert.Equal(95, root.HDAdditionalResults.HDaddPercent[0].Percentage, 9);
        }

        [Theory]
        [InlineData(0, 0, EnumDataAssimitionMode.Run, EnumDataAssimitionMode.Generate)]
        [InlineData(0, 3, EnumDataAssimitionMode.Generate, EnumDataAssimitionMode.RunSim)]
        public void UpdateAndMethodGiveMode(int update, int method, EnumDataAssimitionMode before, EnumDataAssimitionMode expected)
        {
            string path = Path.GetTempFileName();
            // The file holds only Update and Method, so every other DA setting stays as the new
            // setup had it.
            File.WriteAllText(path, "{ \"Update\": " + update + ", \"Method\": " + method + " }");
            try
            {
                RootPfs root = new RootPfs();
                // The mode is preset to a value other than the expected one, so the assertion
                // shows the import sets the mode rather than keeping the old one.
                root.DAGeneralParameters.Mode = before;
                new M11Importer(root).Import_DAFile(path, out _);
                Assert.Equal(expected, root.DAGeneralParameters.Mode);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void DeviationScaledPerType()
        {
            RootPfs root = Import();

            // Measurements: a percentage is scaled only when given as a fraction; an absolute
            // deviation only for a component.
            Assert.Equal(10, Measurement(root, "M1").DeviationValue, 9);
            Assert.Equal(EnumDADeviationType.Percentage, Measurement(root, "M2").DeviationType);
            Assert.Equal(5, Measurement(root, "M2").DeviationValue, 9);
            Assert.Equal(2000, Measurement(root, "M3").DeviationValue, 6);
            Assert.Equal(0.002, Measurement(root, "M4").DeviationValue, 9);
            // M5 takes its deviation from the perturbations, yet keeps the value 0.3.
            Assert.Equal(EnumDADeviationType.EstimatedFromPerturbation, Measurement(root, "M5").DeviationType);
            Assert.Equal(0.3, Measurement(root, "M5").DeviationValue, 9);

            // Standard deviations: a percentage is always scaled; regression time in hours.
            DAStandardDeviationPfs wl = root.DAStandardDeviationList.FindByName("SD_WL")[0];
            DAStandardDeviationPfs q = root.DAStandardDeviationList.FindByName("SD_Q")[0];
            Assert.Equal(0.05, wl.DeviationValue, 9);
            Assert.Equal(2, wl.RegTime, 9);
            Assert.Equal(200, q.DeviationValue, 9);
            // SD_Q is matched to the second predefined data type.
            Assert.Equal(DAStandardDeviationListPfs.PreDefinedDataTypes[1].Value, q.DataTypeID);
        }

        [Fact]
        public void MeasurementsFindBranchAndEquation()
        {
            RootPfs root = Import();
            DAUpdateParameterPfs m1 = Measurement(root, "M1");
            DAUpdateParameterPfs m2 = Measurement(root, "M2");

            Assert.Equal(root.BranchList[0].ObjectID, m1.BranchID);
            Assert.Equal(1000, m1.Shape.X, 6);
            // M1 spans chainage 850 upstream to 1200 downstream and is placed at x 1000 on the
            // branch.
            Assert.Equal(1200, m1.DSchainage, 9);
            Assert.Equal(850, m1.USchainage, 9);
            Assert.Equal(root.DAEquationList[0].ObjectID, m1.ForecastEquation);
            Assert.Equal(EnumDAUpdatedItem.Generic, Measurement(root, "M3").UpdatedItem);

            // A chainage off the branch and an unknown equation name give no references.
            Assert.Equal(Guid.Empty, m2.BranchID);
            // No shape is made when the branch is not found.
            Assert.Null(m2.Shape);
            Assert.Equal(Guid.Empty, m2.ForecastEquation);
        }

        [Fact]
        public void PerturbationTargets()
        {
            RootPfs root = Import();
            DAPerturbationParameterPfs wl = root.DAPerturbationParameterList[0];
            DAPerturbationParameterPfs lateral = root.DAPerturbationParameterList[1];
            DAPerturbationParameterPfs sourceSink = root.DAPerturbationParameterList[2];
            // Perturbations by index: a water-level boundary, a lateral inflow, a source-sink
            // inflow, and one whose boundary is not found.
            DAPerturbationParameterPfs unknown = root.DAPerturbationParameterList[3];

            Assert.Equal("WL-DS", wl.Name);
            Assert.Equal(EnumApplyPerturbationTo.BC_WATER_LEVEL, wl.ApplyTo);
            Assert.Equal(root.BoundaryList.FindByName("WL-DS")[0].ObjectID, wl.NameID);
            Assert.Equal(root.DAStandardDeviationList.FindByName("SD_WL")[0].ObjectID, wl.StdDev);

            Assert.Equal("LAT1", lateral.Name);
            Assert.Equal(EnumApplyPerturbationTo.Lateral_Inflow_Disch_Intensity, lateral.ApplyTo);
            // The two lateral targets differ only in the first field of ItemComponent.
            Assert.Equal(new Guid(1, 4, 1, new byte[8]), lateral.ItemComponent);
            Assert.Equal(EnumApplyPerturbationTo.Lateral_Inflow_Source_Sink, sourceSink.ApplyTo);
            Assert.Equal(new Guid(2, 4, 1, new byte[8]), sourceSink.ItemComponent);
            // The source-sink perturbation matches no standard deviation and keeps Guid.Empty.
            Assert.Equal(Guid.Empty, sourceSink.StdDev);

            // The unmatched perturbation keeps a null name and an empty reference, but still gets
            // the BC_Q target.
            Assert.Null(unknown.Name);
            Assert.Equal(EnumApplyPerturbationTo.BC_Q, unknown.ApplyTo);
            Assert.Equal(Guid.Empty, unknown.NameID);
        }

        [Fact]
        public void HotStartNeedsThreeFiles()
        {
            RootPfs root = Import();

            Assert.Equal(TestFiles.Path("da", "rr.res11"), root.DAHotstart.RRResultFile);
            Assert.Equal(TestFiles.Path("da", "ad.res11"), root.DAHotstart.ADResultFile);
            // The hot start is generated with the RR and AD result files, while the RR boundary
            // result file stays null.
            Assert.True(root.DAHotstart.GenerateHotStart);
            Assert.Null(root.DAHotstart.RRBndResultFile);
        }

        [Fact]
        public void UnknownLateralInflowFailsWithMessage()
        {
            string path = Path.GetTempFileName();
            // The file holds one lateral-inflow boundary, LATX, and the setup is empty, so nothing
            // can match it.
            File.WriteAllText(path, "{ \"Boundaries\": [ { \"Id\": \"LATX\", \"ComponentId\": \"Discharge\", \"StatType\": \"LateralInflow\" } ] }");
            bool imported = new M11Importer(new RootPfs()).Import_DAFile(path, out string message);
            File.Delete(path);

            Assert.False(imported);
            Assert.Contains("Data Assimilation Boundary LATX not found", message);
        }

        [Fact]
        public void UnknownBoundaryReportedInWholeSetup()
        {
            RootPfs root = new RootPfs();
            string message;
            // The sim file brings in the DA file along with the rest of the setup, and an unknown
            // boundary fails the whole import.
            bool imported = new M11Importer(root).Import_Sim11File(TestFiles.Path("da", "sim.json"), true, out message);

            Assert.False(imported);
            Assert.Contains("Data Assimilation Boundary UNKNOWN not found", message);
            // Only the unknown boundary is named; the known WL-DS boundary draws no message.
            Assert.DoesNotContain("WL-DS", message);
            // The failure does not drop perturbations: all four are still stored.
            Assert.Equal(4, root.DAPerturbationParameterList.Count);
        }
    }
}
