/*
 * Checks the control part of a network import: sensors, control rules, PID parameters, the kinds
 * of set values, the rewriting of TSLookup calls, and the controllable parameter picked from each
 * rule's structure type and id suffix. Cases read nwk/control.json into a fresh setup. Failure
 * cases write a temporary copy with one text replacement, import it and delete it, so they depend
 * on the exact spelling of the replaced fragment. Rule fetches a control rule by ID and throws
 * when it is missing or repeated.
 */
using System.IO;
using System.Linq;
using LANNOLOR.MHydro.Data;
using Xunit;
using ControllableParameter = LANNOLOR.Mike1D.ControlModule.ControllableParameter;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    public class ControlTests
    {
        private static RootPfs Import(out bool ok, out string message)
        {
            var root = new RootPfs();
            // The network file carries both the structures and the control section, so structure
            // ids in sensors and rules resolve within this one import.
            ok = new M11Importer(root).Import_NetWorkFile(TestFiles.Path("nwk", "control.json"), out message);
            return root;
        }

        private static ControlRulePfs Rule(RootPfs root, string id)
        {
            return root.Control.ControlRuleList.Single(r => r.ID == id);
        }

        [Fact]
        public void ImportsSensorsRulesAndPid()
        {
            bool ok;
            string message;
            RootPfs root = Import(out ok, out message);

            // The message is passed into the assertion so a failure shows the importer's warnings.
            Assert.True(ok, message);
            Assert.Equal(string.Empty, message);
            Assert.Equal(new[] { "H", "Qg" }, root.Control.SensorList.Select(s => s.ID));
            SensorPfs sensor = root.Control.SensorList[1];
            Assert.Equal(SensorLocationType.StructureUp, sensor.LocType);
            Assert.Equal(ControlStructureType.GateStructure, sensor.ControlStructureType);
            Assert.Equal(SensorType.Discharge, sensor.Type);
            // The sensor refers to the gate by ObjectID, not by name.
            Assert.Equal(root.Structures.GateList[0].ObjectID, sensor.StructureID);

            ControlRulePfs pidRule = Rule(root, "D1-min");
            Assert.Equal(root.Structures.DischargeList[0].ObjectID, pidRule.StructureID);
            // The PID rule holds a single rule with input sensor Qg and condition 1.5, tied to the
            // single PID parameter set through its ObjectID.
            RulePfs rule = Assert.Single(pidRule.RuleList);
            Assert.Equal(ActionControlType.PIDController, rule.ActionControlType);
            Assert.Equal("Qg", rule.PIDControlInput);
            Assert.Equal("1.5", rule.Condition);
            PIDParameterPfs parameters = Assert.Single(root.Control.PIDParameterList);
            Assert.Equal(parameters.ObjectID, rule.PIDObjectID);
            Assert.Equal(0.5, parameters.Ti, 9);
            Assert.Equal(2, parameters.Td, 9);
        }

        [Fact]
        public void NodeSensorIsNotSupported()
        {
            string file = Path.GetTempFileName();
            // The replacement needs the exact text of the G1 sensor's location in control.json; if
            // that text changes, no node sensor is added and the test fails on ok.
            File.WriteAllText(file, File.ReadAllText(TestFiles.Path("nwk", "control.json")).Replace("\"LocationId\": \"G1\" }",
                "\"LocationId\": \"G1\" }, \"N\": { \"Quantity\": \"WaterLevel\", \"LocationType\": \"Node\", \"LocationId\": \"n1\" }"));
            var root = new RootPfs();
            bool ok = new M11Importer(root).Import_NetWorkFile(file, out string message);
            // The copy is deleted before the asserts run, so a failing assert leaves no file
            // behind.
            File.Delete(file);

            // The node sensor is reported and not imported; the rest goes on.
            Assert.False(ok);
            Assert.Contains("Node sensor type not supported", message);
            Assert.Equal(new[] { "H", "Qg" }, root.Control.SensorList.Select(s => s.ID));
        }

        [Fact]
        public void SetValueKinds()
        {
            // Rules of G1 by index: 0 time series, 1 table, 2 plain value, 3 value with a later
            // argument, 4 close.
            var rules = Rule(Import(out _, out _), "G1").RuleList;

            // A time series times a factor: the file of the series, its item and the factor.
            Assert.Equal(ActionValueType.Timeseries, rules[0].ActionValueType);
            // The file gives the path relatively, as the conditions below show; it is made
            // absolute against the folder of control.json, so it ends in nwk/ts/q.dfs0 wherever
            // the test data sits.
            Assert.True(Path.IsPathRooted(rules[0].TSFile.FilePath));
            Assert.EndsWith(Path.Combine("nwk", "ts", "q.dfs0"), rules[0].TSFile.FilePath);
            Assert.Equal(new[] { 2 }, rules[0].TSFile.SelectedItems);
            Assert.Equal("2", rules[0].Scale);

            // A table lookup times a factor: the rows, the input and the factor.
            Assert.Equal(ActionValueType.TableInput, rules[1].ActionValueType);
            Assert.Equal(new[] { 1.0, 2.0 }, rules[1].TableInput.Select(t => t.Input));
            Assert.Equal(new[] { 0.5, 1.5 }, rules[1].TableInput.Select(t => t.Output));
            Assert.Equal("H", rules[1].TableInputString);
            Assert.Equal("0.5", rules[1].Scale);

            // A lookup right of the factor is a plain value.
            Assert.Equal(ActionValueType.Value, rules[2].ActionValueType);
            Assert.Equal("1", rules[2].Scale);
            Assert.Equal(ActionValueType.Close, rules[4].ActionValueType);

            // TSLookup becomes TSFileLookup: the file as written and the item name replace the id;
            // later arguments stay.
            Assert.Equal("H > 1 and TSFileLookup('ts/q.dfs0','Flow') < 3", rules[0].Condition);
            Assert.Equal("2 * TSFileLookup('ts/q.dfs0','Flow')", rules[2].Value);
            Assert.Equal(ActionValueType.Value, rules[3].ActionValueType);
            Assert.Equal("TSFileLookup('ts/q.dfs0','Flow', 3600)", rules[3].Value);
        }

        [Fact]
        public void ControllableParameterAndSuffix()
        {
            bool ok;
            string message;
            RootPfs root = Import(out ok, out message);

            // G1 has no suffix and maps to None; the -max, -stop and -min suffixes pick a level or
            // discharge bound that fits their structure type.
            Assert.Equal(ControllableParameter.None, Rule(root, "G1").Controllableparameter);
            Assert.Equal(ControllableParameter.MaximumLevel, Rule(root, "G1-max").Controllableparameter);
            Assert.Equal(ControllableParameter.Discharge, Rule(root, "P1").Controllableparameter);
            // The pump rule's Start action becomes PumpOn.
            Assert.Equal(ActionControlType.PumpOn, Rule(root, "P1").RuleList[0].ActionControlType);
            Assert.Equal(ControllableParameter.StopLevel, Rule(root, "P1-stop").Controllableparameter);
            Assert.Equal(ControllableParameter.MinDischarge, Rule(root, "D1-min").Controllableparameter);

            // A pump opened by its rule keeps the discharge.
            string openFile = Path.GetTempFileName();
            // Only the action word changes, so the same pump rule keeps Discharge as its parameter
            // while its value type becomes Open.
            File.WriteAllText(openFile, File.ReadAllText(TestFiles.Path("nwk", "control.json")).Replace("\"Start\"", "\"Open\""));
            root = new RootPfs();
            ok = new M11Importer(root).Import_NetWorkFile(openFile, out message);
            File.Delete(openFile);
            Assert.True(ok, message);
            Assert.Equal(ControllableParameter.Discharge, Rule(root, "P1").Controllableparameter);
            Assert.Equal(ActionValueType.Open, Rule(root, "P1").RuleList[0].ActionValueType);

            // A target the structure type does not know fails the whole import.
            string file = Path.GetTempFileName();
            // MaxLevel on the gate rule becomes Foo, which no mapping knows.
            File.WriteAllText(file, File.ReadAllText(TestFiles.Path("nwk", "control.json")).Replace("\"MaxLevel\"", "\"Foo\""));
            ok = new M11Importer(new RootPfs()).Import_NetWorkFile(file, out message);
            File.Delete(file);
            // A single unknown target fails the whole network import, not just that rule.
            Assert.False(ok);
            Assert.Contains("Unsupported control target 'Foo' for Gate structure", message);
        }
    }
}
