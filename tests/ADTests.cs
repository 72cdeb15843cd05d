/*
 * Checks the import of an AD file into a setup that already holds a one-reach network. It covers
 * components, decay, initial conditions, dispersion and additional results, the global values kept
 * per component, the warnings for reaches the network lacks, and a fresh message on a later
 * import. Most tests go through Import, which loads the network first because AD entries are
 * placed on its branches by name, matched without regard to case.
 */
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.MHydro.Data;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    public class ADTests
    {
        /// <summary>
        /// Imports the one-reach network and then an AD file into a new setup.
        /// </summary>
        private static RootPfs Import(string name, out bool imported, out string message)
        {
            var root = new RootPfs();
            var importer = new M11Importer(root);
            // The network import is asserted rather than returned, so a broken network file fails
            // the test here instead of showing up as AD warnings; the AD result and message go
            // back through the out parameters.
            Assert.True(importer.Import_NetWorkFile(TestFiles.Path("ad", "network.json"), out message), message);
            imported = importer.Import_ADFile(TestFiles.Path("ad", name), out message);
            return root;
        }

        [Fact]
        public void ImportsComponentsDecayAndDispersion()
        {
            bool imported;
            string message;
            RootPfs root = Import("ad.json", out imported, out message);

            Assert.True(imported);
            // An empty message means the importer collected no warnings.
            Assert.Equal("", message);
            Assert.Equal(new[] { "Salt", "Tracer", "Inert" }, root.ADComponentList.Select(c => c.Name));
            Assert.Equal(eumUnit.eumUmilligramPerL, root.ADComponentList[1].Unit);
            // Decay per second is stored per hour, local values in chainage order.
            Assert.Equal(new[] { 0.0, 1500.0 }, root.ADDecayList.Select(d => d.Chainage));
            // Rounding to six digits hides floating error from the unit change: 0.072 per hour is
            // 0.00002 per second times 3600, and 0.144 is twice that.
            Assert.Equal(new[] { 0.072, 0.144 }, root.ADDecayList.Select(d => System.Math.Round(d.Decay, 6)));
            Assert.Equal(0.8, root.ADInitialConditionList.Single().InitValue);
            Assert.Equal(10, root.ADDispersionList.DispersionFactor);
            Assert.Equal(100, root.ADDispersionList.MaxDispCoef);
            ADDispersionPfs local = root.ADDispersionList.Single();
            // The local dispersion entry keeps its own factor, exponent and bounds (20, 1, 2,
            // 200), apart from the global factor 10 and maximum 100 checked above.
            Assert.Equal(new[] { 500.0, 20, 1, 2, 200 }, new[] { local.Chainage, local.DispFactor, local.Exp, local.MinDispCoef, local.MaxDispCoef });
            Assert.True(root.ADAdditionalResults.GridMassNo && root.ADAdditionalResults.TotalMassErrNo && root.ADAdditionalResults.TotalAccOrderDecNo);
            Assert.False(root.ADAdditionalResults.TotalMassNo || root.ADAdditionalResults.GridOrderDecay);
            // The file writes "RIVER 1", "river 1" and "rIVER 1"; entries take the branch's spelling.
            Assert.Equal(2, root.ADDecayList.Count(d => d.BranchName == "River 1"));
            Assert.Equal("River 1", root.ADInitialConditionList.Single().BranchName);
            Assert.Equal("River 1", root.ADDispersionList.Single().BranchName);
        }

        [Fact]
        public void GlobalValuesOnePerComponentThatHasOne()
        {
            RootPfs root = Import("ad.json", out _, out _);
            var ids = root.ADComponentList.Select(c => c.ObjectID).ToArray();

            // Salt and Tracer each get their own entry; Inert, without global values, none.
            Assert.Equal(new[] { ids[0], ids[1] }, root.ADDecayList.GlobalValues.Select(d => d.ComponentID));
            // Traced back through the per-hour storage, 0.36 and 0.72 per hour are 0.0001 and
            // 0.0002 per second.
            Assert.Equal(new[] { 0.36, 0.72 }, root.ADDecayList.GlobalValues.Select(d => System.Math.Round(d.Decay, 6)));
            // A global value of 0 is still a given value.
            Assert.Equal(new[] { ids[0], ids[1] }, root.ADInitialConditionList.GlobalValues.Select(v => v.ComponentID));
            Assert.Equal(new[] { 0.5, 0.0 }, root.ADInitialConditionList.GlobalValues.Select(v => v.InitValue));
        }

        [Fact]
        public void UnknownReachWarnsAndFails()
        {
            bool imported;
            string message;
            RootPfs root = Import("unknown.json", out imported, out message);

            // A failed import still keeps what it could place: the decay and dispersion lists stay
            // empty, but one initial condition with value 2 is stored.
            Assert.False(imported);
            // One warning per unknown reach that holds values; the empty one stays silent.
            Assert.Equal(new[]
            {
                "AD Parameter: No Handling Defined for Advection Decay <Ghost>",
                "AD Parameter: No Handling Defined for Advection Decay <Lost>",
                "AD Parameter: No Handling Defined for Advection Dispersion <Nowhere>"
            }, message.Split('\n').Select(l => l.Trim()).Where(l => l != ""));
            Assert.Empty(root.ADDecayList);
            Assert.Empty(root.ADDispersionList);
            Assert.Equal(2, root.ADInitialConditionList.Single().InitValue);
            // Without a global value the global dispersion keeps what it held.
            Assert.Equal(0, root.ADDispersionList.DispersionFactor);
        }

        [Fact]
        public void GoodFileAfterFaultyOneHasItsOwnMessage()
        {
            // One importer runs both AD files, so this test shows whether anything from the failed
            // import carries over into the next one.
            var importer = new M11Importer(new RootPfs());
            Assert.True(importer.Import_NetWorkFile(TestFiles.Path("ad", "network.json"), out string message), message);
            Assert.False(importer.Import_ADFile(TestFiles.Path("ad", "unknown.json"), out message));

            // After the failed import, ad.json on the same importer succeeds with an empty
            // message, so neither the failure nor its warnings stick to the importer.
            Assert.True(importer.Import_ADFile(TestFiles.Path("ad", "ad.json"), out message));
            Assert.Equal("", message);
        }
    }
}
