/*
 * Converts bridge tables and control setup from the MIKE 1D data model in _mike1DData into MHydro
 * PFS objects that hang off _mhydroRootPfs. The bridge helpers reshape 2D arrays into
 * BridgeTablePfs objects: one line of keys becomes LeftCol, an optional second line of keys
 * becomes TopRow, and the rest becomes the Value grid. Several one-curve tables can first be
 * merged into one multi-column table. ImportControlSensors maps each sensor description to a
 * SensorPfs and reports each failing sensor to diagnostics without stopping.
 * ImportControlRulesAndPID builds one ControlRulePfs per state machine and one RulePfs per state,
 * with GetControllableParameter and ImportActionSet filling in details; both importers look up
 * structures through _mhydroRootPfs.Structures, so those structures are expected to be imported
 * first.
 */
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LANNOLOR.Generic;
using LANNOLOR.Generic.DfsSelection.Constraints;
using LANNOLOR.Math.Expression;
using LANNOLOR.MHydro.Data;
using LANNOLOR.MikeBasin.Common;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.Projections;
using LANNOLOR.SetupEditorEx.Data;
using SensorLocationType = LANNOLOR.MHydro.Data.SensorLocationType;
using M1DSensorLocationType = LANNOLOR.Mike1D.ControlModule.SensorLocationType;

namespace LANNOLOR.MHydro.Import.FromM11
{
    /// <summary>
    /// Class containing all import methods
    /// </summary>
    public partial class M11Importer
    {
        #region Helper Methods

        /// <summary>
        /// Appends one raw point per index of dataZ, taking Z, S and Resist from the same index, so
        /// dataS and dataResist must be at least as long as dataZ or indexing throws; an empty
        /// dataZ adds nothing.
        /// </summary>
        private void AddPointsToCrossSection(BridgeCrossSectionRawListPfs crossSection, double[] dataZ, double[] dataS, double[] dataResist)
        {
            for (int i = 0; i < dataZ.Length; i++)
            {
                BridgeCrossSectionRawPfs pfsItem = new BridgeCrossSectionRawPfs(_mhydroRootPfs);
                pfsItem.Z = dataZ[i];
                pfsItem.S = dataS[i];
                pfsItem.Resist = dataResist[i];
                crossSection.Add(pfsItem);
            }
        }

        /// <summary>
        /// Fills and returns the same bridgeTablePfs from sub-table number index, with keys in
        /// column 0. Column 0 becomes LeftCol and the other columns become Value; with useTopRow,
        /// row 0 is a header whose entries from column 1 on become TopRow, and it is left out of
        /// the rows. Example: a 3x4 table with useTopRow gives rows2 = 2 and cols2 = 3, LeftCol =
        /// {t[1,0], t[2,0]}, TopRow = t[0,1..3], Value[i,j] = t[i+1,j+1]. A null bridgeTable
        /// returns null and leaves bridgeTablePfs untouched.
        /// </summary>
        private BridgeTablePfs MakeBridgeTablePfs(BridgeTablePfs bridgeTablePfs, double[][,] bridgeTable, bool useTopRow = false, int index = 0)
        {
            if (bridgeTable == null)
                return null;
            double[,] table = bridgeTable[index];
            int rows = table.GetLength(0);
            // The header row is removed from the row count only when it is used as TopRow.
            int rows2 = useTopRow ? rows - 1 : rows;
            int cols = table.GetLength(1);
            // Column 0 always holds the left keys, so the value grid has one column fewer.
            int cols2 = cols - 1;
            double[,] tableValue = new double[rows2, cols2];
            double[] leftCol = new double[rows2];
            double[] topRow = new double[cols2];
            // rowShift skips the header row in every read below, and colShift always skips the key
            // column.
            int rowShift = useTopRow ? 1 : 0;
            int colShift = 1;

            for (int i = 0; i < rows2; i++)
            {
                leftCol[i] = table[i + rowShift, 0];
            }
            if (useTopRow)
            {
                for (int i = 0; i < cols2; i++)
                {
                    topRow[i] = table[0, i + colShift];
                }
            }
            for (int i = 0; i < rows2; i++)
            {
                for (int j = 0; j < cols2; j++)
                {
                    tableValue[i, j] = table[i + rowShift, j + colShift];
                }
            }

            // The size is set from the same rows2 by cols2 figures that shaped the arrays assigned
            // next, so the grid and the key arrays stay consistent.
            bridgeTablePfs.SetValueSize(rows2, cols2);
            bridgeTablePfs.LeftCol = leftCol;
            bridgeTablePfs.Value = tableValue;
            if (useTopRow)
                bridgeTablePfs.TopRow = topRow;
            return bridgeTablePfs;
        }

        /// <summary>
        /// Does the same job as MakeBridgeTablePfs for a source stored the other way round: row 0
        /// holds the left keys, column 0 holds the optional top keys, and the value grid is read
        /// transposed. Example: a 4x3 source with useTopRow gives rows = 3, rows2 = 2, cols = 4,
        /// cols2 = 3; LeftCol = {t[0,1], t[0,2]}, TopRow = t[1..3,0], Value[i,j] = t[j+1,i+1]. A
        /// null bridgeTable returns null.
        /// </summary>
        private BridgeTablePfs MakeBridgeTablePfsTranspose(BridgeTablePfs bridgeTablePfs, double[][,] bridgeTable, bool useTopRow = false, int index = 0)
        {
            if (bridgeTable == null)
                return null;
            double[,] table = bridgeTable[index];
            // Row and column counts are swapped here because the output rows run along the second
            // dimension of the source.
            int rows = table.GetLength(1);
            int rows2 = useTopRow ? rows - 1 : rows;
            int cols = table.GetLength(0);
            int cols2 = cols - 1;
            double[,] tableValue = new double[rows2, cols2];
            double[] leftCol = new double[rows2];
            double[] topRow = new double[cols2];
            int rowShift = useTopRow ? 1 : 0;
            int colShift = 1;

            for (int i = 0; i < rows2; i++)
            {
                leftCol[i] = table[0, i + rowShift];
            }
            if (useTopRow)
            {
                for (int i = 0; i < cols2; i++)
                {
                    topRow[i] = table[i + colShift, 0];
                }
            }
            for (int i = 0; i < rows2; i++)
            {
                for (int j = 0; j < cols2; j++)
                {
                    // Indices are swapped relative to MakeBridgeTablePfs, so output row i comes
                    // from source column i + rowShift.
                    tableValue[i, j] = table[j + colShift, i + rowShift];
                }
            }

            bridgeTablePfs.SetValueSize(rows2, cols2);
            bridgeTablePfs.LeftCol = leftCol;
            bridgeTablePfs.Value = tableValue;
            if (useTopRow)
                bridgeTablePfs.TopRow = topRow;
            return bridgeTablePfs;
        }

        /// <summary>
        /// Merges n tables, each with keys in column 0 and values in column 1, into one table per
        /// sub-bridge with n + 1 columns: column 0 from the first table, and column j from column 1
        /// of table j - 1. Example: two tables each holding one 3x2 sub-table give one 3x3 table
        /// whose rows are x, y1, y2. An empty list gives subBridges = 0 and an empty result without
        /// touching any table.
        /// </summary>
        private double[][,] MultiTableToSingleTable(List<double[][,]> bridgeTables)
        {
            int n = bridgeTables.Count;
            int m = n + 1;
            int nRows = 0;
            int subBridges = 0;
            foreach (var bridgeTable in bridgeTables)
            {
                // nRows becomes the largest row count, and every table is then read up to nRows
                // rows, so each one needs at least that many rows.
                int rows = bridgeTable[0].GetLength(0);
                nRows = (rows > nRows) ? rows : nRows;
                // The count of sub-tables is overwritten on each pass, so the last table in the
                // list decides it; each table must hold at least that many sub-tables.
                subBridges = (bridgeTable.Length > 1) ? bridgeTable.Length : 1;
            }

            double[][,] bridgeTable2 = new double[subBridges][,];
            for (int k = 0; k < subBridges; k++)
            {
                bridgeTable2[k] = new double[nRows, m];
                for (int i = 0; i < nRows; i++)
                {
                    // Keys are taken only from the first table; the other tables' key columns are
                    // never compared with them.
                    var bridgeTable = bridgeTables[0];
                    bridgeTable2[k][i, 0] = bridgeTable[k][i, 0];
                    for (int j = 1; j < m; j++)
                    {
                        bridgeTable = bridgeTables[j - 1];
                        bridgeTable2[k][i, j] = bridgeTable[k][i, 1];
                    }
                }
            }
            return bridgeTable2;
        }

        /// <summary>
        /// Records the branch ID and chainage found for the structure under that structure as key;
        /// Dictionary.Add throws if the same structure is added twice.
        /// </summary>
        private void SetBridgeSubBridgeIds(IStructure m1dStructure, IReaches reaches,
            Dictionary<IStructure, Tuple<Guid, double>> subBridges)
        {
            double bridgeChainage;
            Guid branchID = FindStructureLocatedBranchID(m1dStructure, reaches, out bridgeChainage);
            subBridges.Add(m1dStructure, new Tuple<Guid, double>(branchID, bridgeChainage));
        }

        /// <summary>
        /// Each sensor description is handled in its own try block, so an unsupported or malformed
        /// sensor is reported as a GE_ERR_Generic error with the exception message and the loop
        /// goes on; a failed sensor is never added, because the Add call comes last in the try
        /// block.
        /// </summary>
        private void ImportControlSensors(Diagnostics diagnostics)
        {
            ControlData controlData = _mike1DData.ControlData;
            var sensorDescriptions = controlData.SensorDescriptions;

            foreach (var pair in sensorDescriptions)
            {
                try
                {
                    var sensorID = pair.Key;
                    var sensorDescription = pair.Value;

                    var sensor = new SensorPfs(_mhydroRootPfs);
                    // The sensor keeps the dictionary key as its ID, so IDs used in rule
                    // conditions still match.
                    sensor.ID = sensorID;

                    var quantity = sensorDescription.Quantity;
                    var locType = sensorDescription.LocationType;
                    switch (locType)
                    {
                        case M1DSensorLocationType.Node:
                            throw new Exception("Node sensor type not supported by M11-Hydro importer");
                        // Global sensors store their location ID in BranchName and are always time
                        // sensors.
                        case M1DSensorLocationType.Global:
                            sensor.LocType = SensorLocationType.None;
                            var locationId = sensorDescription.LocationId;
                            sensor.BranchName = locationId;
                            sensor.Type = SensorType.Time;
                            break;
                        case M1DSensorLocationType.Location:
                            sensor.LocType = SensorLocationType.None;
                            var location = sensorDescription.Location;
                            sensor.BranchName = location.ID;
                            sensor.Chainage1 = location.Chainage;

                            // Quantities are checked in order; a quantity that matches none of
                            // them leaves Type as the SensorPfs constructor set it, with no error.
                            if (quantity == Quantity.Create(PredefinedQuantity.WaterLevel))
                                sensor.Type = SensorType.WaterLevel;
                            else if (quantity == Quantity.Create(PredefinedQuantity.Rainfall))
                                sensor.Type = SensorType.Rain;
                            else if (quantity == Quantity.Create(PredefinedQuantity.HydBoundSectionUSValue))
                            {
                                // An upstream boundary value sensor is the one Location case that
                                // is turned into a Global time sensor.
                                sensor.LocType = SensorLocationType.Global;
                                sensor.Type = SensorType.Time;
                            }
                            else if (quantity == Quantity.Create(PredefinedQuantity.Profile))
                                sensor.Type = SensorType.Wind;
                            else if (quantity == Quantity.Create(PredefinedQuantity.Discharge))
                                sensor.Type = SensorType.Discharge;
                            else if (quantity == Quantity.Create(PredefinedQuantity.AdaptiveParameterCorrectionFactor))
                                sensor.Type = SensorType.ScaleFactor;
                            break;
                        case M1DSensorLocationType.Structure:
                        case M1DSensorLocationType.ControlStructureUpstream:
                        case M1DSensorLocationType.ControlStructureDownstream:
                            var structureId = sensorDescription.LocationId;
                            // A structure sensor without an ID is rejected before the lookup.
                            if (string.IsNullOrEmpty(structureId))
                                throw new Exception("Undefined structure Id for sensor not supported by M11-Hydro importer");
                            // The structure is looked up among the already imported MHydro
                            // structures, and its ObjectID links the sensor to it.
                            var structure = _mhydroRootPfs.Structures.GetContolStructureByID(structureId);
                            sensor.StructureID = structure.ObjectID;
                            if (locType == M1DSensorLocationType.ControlStructureDownstream ||
                                locType == M1DSensorLocationType.ControlStructureUpstream)
                            {
                                if (locType == M1DSensorLocationType.ControlStructureDownstream)
                                    sensor.LocType = SensorLocationType.StructureDown;
                                else
                                    sensor.LocType = SensorLocationType.StructureUp;
                                // The PFS type of the structure picks ControlStructureType; any
                                // type other than gate, pump or direct discharge is reported as an
                                // error for this sensor.
                                if (structure is GatePfs)
                                    sensor.ControlStructureType = ControlStructureType.GateStructure;
                                else if (structure is PumpPfs)
                                    sensor.ControlStructureType = ControlStructureType.PumpStructure;
                                else if (structure is DirectDischargePfs)
                                    sensor.ControlStructureType = ControlStructureType.DirectDischargeStructure;
                                else
                                    throw new Exception("Error in M11-Hydro importer. Unexpected Structure type for sensor");

                                // The matching network structure decides how the quantity maps.
                                // The first match that is a DischargeStructure or Gate ends the
                                // search; a match of another type is skipped. If nothing fits,
                                // Type keeps its default.
                                var structures = _mike1DData.Network.StructureCollection.Structures;
                                foreach (var st in structures)
                                {
                                    // The match here is on the ID of the looked-up PFS structure,
                                    // while the Structure branch below matches on structureId
                                    // directly.
                                    if (st.ID == structure.ID)
                                    {
                                        if (st is DischargeStructure)
                                        {
                                            // For upstream and downstream sensors, a discharge
                                            // structure accepts Discharge or WaterLevel; anything
                                            // else fails this sensor.
                                            if (quantity == Quantity.Create(PredefinedQuantity.Discharge))
                                                sensor.Type = SensorType.Discharge;
                                            else if(quantity == Quantity.Create(PredefinedQuantity.WaterLevel))
                                                sensor.Type = SensorType.WaterLevel;
                                            else
                                                throw new Exception("Unexpected quantity of discharge structure");
                                            break;
                                        }
                                        else if (st is Gate)
                                        {
                                            if (quantity == Quantity.Create(PredefinedQuantity.GateCrest))
                                                sensor.Type = SensorType.GateOpeningHeight;
                                            else if (quantity == Quantity.Create(PredefinedQuantity.Discharge))
                                                sensor.Type = SensorType.Discharge;
                                            else if (quantity == Quantity.Create(PredefinedQuantity.WaterLevel))
                                                sensor.Type = SensorType.WaterLevel;
                                            else
                                                throw new Exception("Unexpected quantity of gate");
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (locType == M1DSensorLocationType.Structure)
                            {
                                // A sensor on the structure itself is placed AlongLength, and no
                                // ControlStructureType is set for it.
                                sensor.LocType = SensorLocationType.AlongLength;
                                var structures = _mike1DData.Network.StructureCollection.Structures;
                                foreach (var st in structures)
                                {
                                    if (st.ID != structureId)
                                        continue;
                                    if (st is DischargeStructure)
                                    {
                                        // In this branch discharge is read as
                                        // FromDownstreamDischarge, not Discharge as in the
                                        // upstream and downstream branch.
                                        if (quantity == Quantity.Create(PredefinedQuantity.FromDownstreamDischarge))
                                            sensor.Type = SensorType.Discharge;
                                        else if (quantity == Quantity.Create(PredefinedQuantity.WaterLevel))
                                            sensor.Type = SensorType.WaterLevel;
                                        else
                                            throw new Exception("Unexpected quantity of discharge structure");
                                        break;
                                    }
                                    else if (st is Gate || st is IGate)
                                    {
                                        if (quantity == Quantity.Create(PredefinedQuantity.GateCrest))
                                            sensor.Type = SensorType.GateOpeningHeight;
                                        else if (quantity == Quantity.Create(PredefinedQuantity.FromDownstreamDischarge))
                                            sensor.Type = SensorType.Discharge;
                                        else
                                            throw new Exception("Unexpected quantity of gate");
                                        break;
                                    }
                                }
                            }
                            break;
                        // The unsupported location types below all throw; the catch turns each
                        // into a diagnostic error, so they skip the sensor instead of stopping the
                        // import.
                        case M1DSensorLocationType.Action:
                            throw new Exception("Sensor type 'Action' found in MIKE 11 file but not supported by MIKE HYDRO");
                        case M1DSensorLocationType.ActionActiveTime:
                            throw new Exception("Sensor type 'ActionActiveTime' found in MIKE 11 file but not supported by MIKE HYDRO");
                        case M1DSensorLocationType.HDModuleIterationNumber:
                            throw new Exception("Sensor type 'HDModuleIterationNumber' found in MIKE 11 file but not supported by MIKE HYDRO");
                        case M1DSensorLocationType.User:
                            throw new Exception("User defined sensors not supported by MIKE HYDRO");
                        case M1DSensorLocationType.Reach:
                        case M1DSensorLocationType.Ic:
                        case M1DSensorLocationType.AORule:
                        case M1DSensorLocationType.AOModule:
                            throw new NotSupportedException(string.Format("Sensor type {0} not supported by MIKE HYDRO", locType));
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                    // Reached only when no case above has thrown.
                    _mhydroRootPfs.Control.SensorList.Add(sensor);
                }
                catch (Exception e)
                {
                    diagnostics.Error("GE_ERR_Generic", e.Message);
                }
            }
        }

        /// <summary>
        /// Makes one ControlRulePfs per control state machine. The rule's ID is the target ID of
        /// the first state whose action has a target description; machines with no such state are
        /// skipped without a message. Each state then adds one RulePfs, taking its condition from
        /// the matching transition and its action from the state's action. Exceptions are not
        /// caught here, so one bad machine stops the whole import and goes up to the caller.
        /// </summary>
        private void ImportControlRulesAndPID()
        {
            ControlData controlData = _mike1DData.ControlData;
            var controlStateMachines = controlData.ControlStateMachines;

            foreach (ControlStateMachine control in controlStateMachines)
            {
                var controlRule = new ControlRulePfs(_mhydroRootPfs);
                controlRule.Description = string.Empty;
                string targetId = null;
                // Every state's condition is read from this one table of the first state, so a
                // machine must have at least one state, and this table needs at least as many
                // transitions as there are states.
                var stateTransitionTable = control.States[0].TransitionTable;
                for (int i = 0; i < control.States.Count; i++)
                {
                    var state = control.States[i];
                    var action = state.Action;
                    ActionTargetDescription targetDescription;
                    // The search stops at the first state whose action has a target description,
                    // so later states cannot change the target.
                    if (controlData.ActionTargetDescriptions.TryGetValue(action.Id, out targetDescription) && targetId == null)
                    {
                        targetId = targetDescription.TargetId;
                        break;
                    }
                }

                if (targetId != null)
                {
                    controlRule.ID = targetId;
                    controlRule.Description = string.Empty;
                    // The structure's PFS type sets the control type, which
                    // GetControllableParameter then needs in order to read the targets.
                    var structure = _mhydroRootPfs.Structures.GetContolStructureByID(targetId);
                    controlRule.StructureID = structure.ObjectID;
                    string addName;
                    if (structure is GatePfs)
                        controlRule.Type = ControlType.Gate;
                    else if (structure is PumpPfs)
                        controlRule.Type = ControlType.Pump;
                    else if (structure is DirectDischargePfs)
                        controlRule.Type = ControlType.DirectDischarge;
                    else
                        throw new Exception("Error in M11-Hydro importer. Unexpected Structure type for control rule");
                    // The suffix tells apart rules that act on the same structure; for example a
                    // gate target G1 with a MinLevel action gets the ID G1-min.
                    controlRule.Controllableparameter = GetControllableParameter(control, controlRule.Type, out addName);
                    if (!string.IsNullOrEmpty(addName))
                        controlRule.ID += addName;
                    // The rule is added before its states are read, so a throw partway through
                    // leaves a partly filled rule in the list.
                    _mhydroRootPfs.Control.ControlRuleList.Add(controlRule);
                    for (int i = 0; i < control.States.Count; i++)
                    {
                        var state = control.States[i];
                        // State i takes transition i from the first state's table, so states and
                        // transitions are paired by position.
                        var stateTransition = stateTransitionTable.StateTransitions[i];
                        var rule = new RulePfs(_mhydroRootPfs) { Description = string.Empty };
                        controlRule.RuleList.Add(rule);

                        // A transition with no expression leaves Condition unset.
                        if (stateTransition.LogicalCondition != null && stateTransition.LogicalCondition.Expression != null)
                        {
                            rule.Condition = stateTransition.LogicalCondition.Expression.ExpressionString();
                            rule.Condition = ExpressionTimeSeriesFileAsArgument(rule.Condition, controlData);
                        }

                        var action = state.Action;
                        ActionTargetDescription actionTargetDescription;
                        // An action without a target description is valid only when it changes
                        // nothing; any other such action fails the import.
                        if (!controlData.ActionTargetDescriptions.TryGetValue(action.Id, out actionTargetDescription))
                        {
                            if (action.GetType() == typeof(ActionUnchanged))
                                rule.ActionControlType = ActionControlType.NoChange;
                            else if (action.GetType() == typeof(ActionNoOperation))
                                rule.ActionControlType = ActionControlType.NoChange;
                            else
                                throw new Exception("Found action without definition");
                        }
                        else
                        {
                            // Types are compared exactly with GetType, so a subclass of any of
                            // these action types matches none of them and reaches the final throw.
                            if (action.GetType() == typeof(ActionUnchanged))
                                rule.ActionControlType = ActionControlType.NoChange;
                            else if (action.GetType() == typeof(ActionNoOperation))
                                rule.ActionControlType = ActionControlType.NoChange;
                            else if (action.GetType() == typeof(ActionActivate))
                            {
                                rule.ActionControlType = ActionControlType.ToValue;
                                var targetControl = actionTargetDescription.TargetControl;

                                // Targets are compared ignoring case. Open and Close set the value
                                // type, UseQPoint replaces ToValue with QRelation, and Start is
                                // accepted only for pumps, where it becomes PumpOn.
                                if (StringComparer.OrdinalIgnoreCase.Equals(targetControl, "Open"))
                                    rule.ActionValueType = ActionValueType.Open;
                                else if (string.Equals(targetControl, "Close", StringComparison.OrdinalIgnoreCase))
                                    rule.ActionValueType = ActionValueType.Close;
                                else if (string.Equals(targetControl, "UseQPoint", StringComparison.OrdinalIgnoreCase)) // gate
                                    rule.ActionControlType = ActionControlType.QRelation;
                                else if (controlRule.Type == ControlType.Pump && string.Equals(targetControl, "Start", StringComparison.OrdinalIgnoreCase))
                                    rule.ActionControlType = ActionControlType.PumpOn;
                                else
                                    throw new Exception("Unexpected activate action type for control structures");

                            }
                            else if (action.GetType() == typeof(ActionSet))
                            {
                                var actionSet = (ActionSet)action;
                                rule.ActionControlType = ActionControlType.ToValue;
                                // ImportActionSet sets the value type, value, scale and any time
                                // series or table input.
                                ImportActionSet(actionSet, rule);
                            }
                            else if (action.GetType() == typeof(ActionChange))
                            {
                                var actionChange = (ActionChange)action;
                                rule.ActionControlType = ActionControlType.ToValue;
                                rule.ActionValueType = ActionValueType.Change;
                                // The change amount is stored as the raw expression text with a
                                // fixed scale of 1.
                                rule.Value = actionChange.ValueExpression.ExpressionString();
                                rule.Scale = @"1";
                            }
                            else if (action.GetType() == typeof(ActionPID))
                            {
                                rule.ActionControlType = ActionControlType.PIDController;
                                var actionPID = (ActionPID)action;
                                ImportActionPID(actionPID, rule);
                            }
                            else
                            {
                                throw new Exception("Unsupported action type");
                            }
                        }
                    }// end state loop
                }// end targetId not null
            }// end control loop
        }

        /// <summary>
        /// Picks the parameter that a rule controls, from the targets of its actions, and returns a
        /// suffix for the rule ID in addName. Set, Open, Close, Start and UseQPoint targets leave
        /// the default in place. If several states name min and max targets, the last one wins.
        /// Dambreak returns at once, with an empty suffix and no checks.
        /// </summary>
        private ControllableParameter GetControllableParameter(ControlStateMachine control, ControlType controlType, out string addName)
        {
            // The suffix stays empty unless a min, max, start or stop target is found.
            addName = "";
            ControllableParameter controllableParameter;
            // This switch only sets the default per structure type; each state's target may then
            // replace it.
            switch (controlType)
            {
                case ControlType.Gate:
                    controllableParameter = ControllableParameter.None;
                    break;
                case ControlType.DirectDischarge:
                case ControlType.Pump:
                    controllableParameter = ControllableParameter.Discharge;
                    break;
                case ControlType.Dambreak:
                    return ControllableParameter.Dambreak;
                default:
                    throw new ArgumentOutOfRangeException("controlType");
            }

            var controlData = _mike1DData.ControlData;

            for (int i = 0; i < control.States.Count; i++)
            {
                var state = control.States[i];
                var action = state.Action;
                // No-operation states carry no target, so they are skipped before the lookup.
                if (action.GetType() == typeof(ActionNoOperation))
                    continue;

                ActionTargetDescription actionTargetDescription;
                if (controlData.ActionTargetDescriptions.TryGetValue(action.Id, out actionTargetDescription))
                {
                    // UseQPoint is skipped for every structure type, since it switches the rule to
                    // QRelation rather than choosing a parameter.
                    if (StringComparer.OrdinalIgnoreCase.Equals(actionTargetDescription.TargetControl, "UseQPoint"))
                        continue;

                    switch (controlType)
                    {
                        case ControlType.Gate:
                            // In the switches below, continue moves on to the next state of the
                            // outer for loop, while break only leaves the switch, after the
                            // parameter and suffix have been set.
                            switch (actionTargetDescription.TargetControl.ToLower())
                            {
                                case "set":
                                    continue;
                                case "open":
                                    continue;
                                case "close":
                                    continue;
                                case "minlevel":
                                    controllableParameter = ControllableParameter.MinimumLevel;
                                    addName = "-min";
                                    break;
                                case "maxlevel":
                                    controllableParameter = ControllableParameter.MaximumLevel;
                                    addName = "-max";
                                    break;
                                default:
                                    throw new Exception(string.Format("Unsupported control target '{0}' for Gate structure",
                                                                      actionTargetDescription.TargetControl));
                            }
                            break;
                        case ControlType.DirectDischarge:
                            switch (actionTargetDescription.TargetControl.ToLower())
                            {
                                case "set":
                                    continue;
                                case "open":
                                    continue;
                                case "close":
                                    continue;
                                case "mindischarge":
                                // For direct discharge, level targets are treated the same as
                                // discharge targets, and both give the same suffix.
                                case "minlevel":
                                    controllableParameter = ControllableParameter.MinDischarge;
                                    addName = "-min";
                                    break;
                                case "maxdischarge":
                                case "maxlevel":
                                    controllableParameter = ControllableParameter.MaxDischarge;
                                    addName = "-max";
                                    break;
                                default:
                                    throw new Exception(
                                        string.Format("Unsupported control target '{0}' for Direct Discharge structure",
                                                      actionTargetDescription.TargetControl));
                            }
                            break;
                        case ControlType.Dambreak:
                            throw new Exception(string.Format("Unsupported control target '{0}' for Dambreak structure",
                                                                actionTargetDescription.TargetControl));
                        case ControlType.Pump:
                            switch (actionTargetDescription.TargetControl.ToLower())
                            {
                                case "set":
                                    continue;
                                case "start":
                                    continue;
                                case "open":
                                    continue;
                                case "close":
                                    continue;
                                // Pump start and stop levels each have their own suffix, so a
                                // machine that sets both ends up with the one from the later
                                // state.
                                case "startlevel":
                                    controllableParameter = ControllableParameter.StartLevel;
                                    addName = "-start";
                                    break;
                                case "stoplevel":
                                    controllableParameter = ControllableParameter.StopLevel;
                                    addName = "-stop";
                                    break;
                                default:
                                    throw new Exception(string.Format("Unsupported control target '{0}' for Pump structure",
                                                                      actionTargetDescription.TargetControl));
                            }
                            break;
                        default:
                            throw new ArgumentOutOfRangeException("controlType");
                    }
                }
            }
            // With no parameter-setting targets this is the default chosen above: None for gates
            // and Discharge for pumps and direct discharge.
            return controllableParameter;
        }

        /// <summary>
        /// Fills a rule's value from an ActionSet, based on how ExpressionValueType classifies the
        /// expression. Constants go to Value, time-series calls to TSFile and Scale, and table
        /// lookups to TableInput, Scale and TableInputString. Text values pass through Conversions
        /// first; a null scale falls back to "1".
        /// </summary>
        private void ImportActionSet(ActionSet actionSet, RulePfs rulePfs)
        {
            var controlData = _mike1DData.ControlData;
            var expression = actionSet.ValueExpression;
            switch (ExpressionValueType(expression))
            {
                case cvalueType.Value:
                    var value = expression.ExpressionString();
                    rulePfs.ActionValueType = ActionValueType.Value;
                    rulePfs.Value = Conversions(value,controlData);
                    rulePfs.Scale = @"1";
                    break;
                case cvalueType.TimeSeries:
                    rulePfs.ActionValueType = ActionValueType.Timeseries;
                    string functionName, scaleConstant, argument;
                    ExpressionValueTimeseries(expression, out functionName, out argument, out scaleConstant);
                    // A time-series call with an argument is not stored as a file reference; the
                    // whole expression is kept as a plain value instead.
                    if (!string.IsNullOrEmpty(argument))
                    {
                        rulePfs.ActionValueType = ActionValueType.Value;
                        rulePfs.Value = Conversions(expression.ExpressionString(),controlData);
                        rulePfs.Scale = "1";
                        break;
                    }
                    TimeSeriesInfo timeSeriesInfo;
                    // If the function name has no time-series info, the value type stays
                    // Timeseries and no file is set.
                    if (controlData.TimeSeriesInfos
                        .TryGetValue(functionName, out timeSeriesInfo))
                    {
                        rulePfs.TSFile.FilePath = timeSeriesInfo.FilePath.FullFilePath;
                        // Only the one item named in the info is selected from the file.
                        rulePfs.TSFile.SelectedItems = new[] {timeSeriesInfo.ItemNumber};
                        rulePfs.Scale = Conversions((scaleConstant ?? "1"), controlData);
                    }
                    break;
                case cvalueType.Table:
                    rulePfs.ActionValueType = ActionValueType.TableInput;
                    string funcName, scale, tableInputString;
                    ExpressionValueTable(expression, out funcName, out tableInputString, out scale);
                    IAnyTable table;
                    // An unknown table name leaves only the value type set; a table that is not an
                    // XYTable, or that has no X values, still gets its scale and input string.
                    if (controlData.TableInfos.TryGetValue(funcName, out table))
                    {
                        var xyTable = table as XYTable;
                        if ((xyTable != null) && (xyTable.XValues.GetLength(0) > 0))
                        {
                            var nx = xyTable.XValues.GetLength(0);
                            for (int i = 0; i < nx; i++)
                            {
                                // X and Y values are paired by index, so YValues must be at least
                                // as long as XValues.
                                rulePfs.TableInput.Add(
                                    new TableInputItem(_mhydroRootPfs) {Input = xyTable.XValues[i], Output = xyTable.YValues[i]});
                            }
                        }
                        rulePfs.Scale = Conversions((scale ?? "1"), controlData);
                        rulePfs.TableInputString = Conversions((tableInputString ?? ""), controlData);
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
        #endregion
    }
}
