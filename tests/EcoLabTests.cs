/*
 * Checks the EcoLab import: the water-quality model read from the file and its template, initial
 * values taken from an AD component, constants, forcings and outputs, which variables are
 * transported, and the failure of a file without a model, both alone and inside a whole simulation
 * setup. Import reads one EcoLab file into a fresh setup. ImportModel returns the single river
 * model and throws unless there is exactly one.
 */
using System.Linq;
using LANNOLOR.MHydro.Data;
using LANNOLOR.MHydro.Data.WQ;
using LANNOLOR.MHydro.Data.WQ.WQModel;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    public class EcoLabTests
    {
        private static RootPfs Import(string name, out bool imported, out string message)
        {
            var root = new RootPfs();
            imported = new M11Importer(root).Import_EcoLabFile(TestFiles.Path("ecolab", name), out message);
            return root;
        }

        private static WQRiverModel ImportModel()
        {
            RootPfs root = Import("ecolab.json", out _, out _);
            return root.WQRiver.WQRiverData.WQRiverModelList.Single();
        }

        [Fact]
        public void ImportsWaterQualityModel()
        {
            bool imported;
            string message;
            RootPfs root = Import("ecolab.json", out imported, out message);

            Assert.True(imported);
            Assert.Equal("", message);
            // A successful import switches the simulation type to Quality.
            Assert.Equal(EnumSimulationType.Quality, root.Simulation.Type);
            Assert.Equal(EnumSolutionMethod.BackwardEuler, root.WQRiver.WQRiverData.SolutionMethod);
            WQRiverModel model = root.WQRiver.WQRiverData.WQRiverModelList.Single();
            Assert.Equal(TestFiles.Path("ecolab", "template.json"), model.TemplateFileName);
            // The AD component named by the template description gives the local initial values.
            Assert.Equal(new[] { 0.0, 1000.0 }, model.InitStateVarLocalList.Select(v => v.Chainage));
            // The local initial values are 9 at chainage 0 and 7 at chainage 1000; only the second
            // is a span, with a maximum of 20.
            Assert.Equal(new[] { 9.0, 7.0 }, model.InitStateVarLocalList.Select(v => v.FixedValue));
            Assert.Equal(new[] { false, true }, model.InitStateVarLocalList.Select(v => v.IsSpan));
            Assert.Equal(20, model.InitStateVarLocalList[1].MaxValue);
            WQRiverParamLocation k1 = model.ConstantLocalList.Single();
            Assert.Equal(new[] { 0.0, 2000, 0.4 }, new[] { k1.Chainage, k1.ToChainage, k1.FixedValue });
            WQRiverForcingParam temp = model.ForcingGlobalList.Single();
            Assert.Equal(WQParam.EnumParamType.Dfs0TimeSeries, temp.ParamType);
            Assert.Equal(TestFiles.Path("ecolab", "temp.dfs0"), temp.DataFile);
            // The forcing reads item 2 of temp.dfs0 and also keeps the fixed value 15.
            Assert.Equal(2, temp.DataFileItemNo);
            Assert.Equal(15, temp.FixedValue);
            // Clob must equal the string built again from the river data, so the stored text must
            // be refreshed after the import.
            Assert.Equal(root.WQRiver.GetClobString(), root.WQRiver.Clob);
        }

        [Fact]
        public void SkipsVariablesMissingFromTemplate()
        {
            WQRiverModel model = ImportModel();

            // Variables the template lacks are left out, and these four remain in file order.
            Assert.Equal(new[] { "DO", "BOD", "PH", "SS" }, model.InitStateVarGlobalList.Select(v => v.ID));
            Assert.Equal("K1", model.ConstantGlobalList.Single().ID);
            Assert.Equal("TEMP", model.ForcingGlobalList.Single().ID);
            // Auxiliary and process outputs need the template's output flag; derived ones do not.
            Assert.Equal("DOSAT", model.OutputAuxiliary.Single().ID);
            Assert.Empty(model.OutputProcesses);
            Assert.Equal("LOAD", model.OutputDerived.Single().ID);
            // Transport only for the advection dispersion keyword.
            // DO: "advection_dispersion", BOD: "ADVECTION_DISPERSION", PH: "NONE", SS: "ADVECTION".
            Assert.Equal(new[] { true, true, false, false }, model.InitStateVarGlobalList.Select(v => v.Transport));
        }

        [Fact]
        public void FileWithoutModelFails()
        {
            bool imported;
            string message;
            RootPfs root = Import("nomodel.json", out imported, out message);

            Assert.False(imported);
            // The message starts with the text of the .NET index-out-of-range exception, and no
            // model is left in the list.
            Assert.StartsWith("Index was out of range", message);
            Assert.Empty(root.WQRiver.WQRiverData.WQRiverModelList);
        }

        [Fact]
        public void FailingFileFailsWholeSetup()
        {
            // A failing EcoLab file inside the sim setup fails the whole import with the same
            // message.
            bool imported = new M11Importer(new RootPfs()).Import_Sim11File(TestFiles.Path("ecolab", "sim.json"), true, out string message);

            Assert.False(imported);
            Assert.StartsWith("Index was out of range", message);
        }
    }
}
