/*
 * Translates source model data held in _mike1DData into objects under the target root
 * _mhydroRootPfs, and every new target object is created against that root. A PID control action
 * is imported by first classifying its reference expression as a plain value, a time series lookup
 * or a table lookup, then calling the matching extractor and rewriting any TSLookup references
 * into file-based lookups. The other helpers map structure types and enums, find the branch that
 * holds a structure, and copy level, weir, reservoir and pump tables row by row. Diagnostics are
 * gathered as plain strings in _diagnosticMessageList, which Import_DAFile clears and refills
 * before joining them into its message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Math.Expression;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.MHydro.Import.FromM11.Properties;

namespace LANNOLOR.MHydro.Import.FromM11
{
    /// <summary>
    /// Importer to Mhydro
    /// </summary>
    public partial class M11Importer
    {
        /// <summary>
        /// Builds a new PID parameter set from the action, links it to the rule, and fills the
        /// rule's action value from the action's reference expression. The integration and
        /// derivation periods are stored in hours, so a 90-minute integration period gives Ti =
        /// 1.5.
        /// </summary>
        private void ImportActionPID(ActionPID actionPID, RulePfs rulePfs)
        {
            // The time series and table catalogues in this control data resolve the ids named
            // inside lookup expressions.
            ControlData controlData = _mike1DData.ControlData;

            //create new pid
            PIDParameterPfs mHydroPIDParameter =
                new PIDParameterPfs(_mhydroRootPfs) { Name = _mhydroRootPfs.Control.PIDParameterList.GetNextObjectName() };
            mHydroPIDParameter.Ti = actionPID.IntegrationPeriod.TotalHours;
            mHydroPIDParameter.Td = actionPID.DerivationPeriod.TotalHours;
            mHydroPIDParameter.A1 = actionPID.WeightTimeStep1;
            mHydroPIDParameter.A2 = actionPID.WeightTimeStep2;
            mHydroPIDParameter.A3 = actionPID.WeightTimeStep3;
            mHydroPIDParameter.K = actionPID.ProportionalityFactor;

            //add pid to rule
            rulePfs.PIDObjectID = mHydroPIDParameter.ObjectID;
            // The rule stores only the parameter's ObjectID, so the parameter is added to the
            // root's PID list to make that id resolvable.
            _mhydroRootPfs.Control.PIDParameterList.Add(mHydroPIDParameter);

            //set pid settings

            rulePfs.PIDControlInput = ControlExtensions.ExpressionString(actionPID.RegulatedExpression);

            // ExpressionValueType and the extractor for the chosen case check the same tree shape,
            // so a case picked here should not reach the extractors' generic "Error in ..."
            // throws.
            var referenceExpression = actionPID.ReferenceExpression;
            switch (ExpressionValueType(referenceExpression))
            {
                case cvalueType.Value:
                    // The whole reference expression becomes the rule condition, with TSLookup
                    // calls rewritten to TSFileLookup, and a scale of 1.
                    string reference = ControlExtensions.ExpressionString(referenceExpression);
                    rulePfs.ActionValueType = ActionValueType.Value;
                    rulePfs.Condition = Conversions(reference, controlData);
                    rulePfs.Condition = ExpressionTimeSeriesFileAsArgument(rulePfs.Condition, controlData);
                    rulePfs.Scale = "1";
                    break;
                case cvalueType.TimeSeries:
                    rulePfs.ActionValueType = ActionValueType.Timeseries;
                    string tsId;
                    string phaseLag;
                    string scale;
                    ExpressionValueTimeseries(referenceExpression, out tsId, out phaseLag, out scale);

                    // A second TSLookup argument is a phase lag, which cannot be expressed as a
                    // selected file item. The rule then falls back to a value action whose
                    // condition is the whole rewritten expression.
                    if (!string.IsNullOrEmpty(phaseLag))
                    {
                        var expressionText = ControlExtensions.ExpressionString(referenceExpression);
                        rulePfs.ActionValueType = ActionValueType.Value;
                        rulePfs.Condition = Conversions(expressionText, controlData);
                        rulePfs.Scale = "1";
                    }
                    else
                    {
                        TimeSeriesInfo timeSeriesInfo;
                        // If the id is not in the catalogue, the rule keeps Timeseries as its type
                        // but its file, items and scale are left unchanged.
                        if (controlData.TimeSeriesInfos.TryGetValue(tsId, out timeSeriesInfo))
                        {
                            FilePath tsFilePath = timeSeriesInfo.FilePath;
                            // Only the single item that the time series id refers to is selected
                            // in the file.
                            int[] itemNumbers = new int[] { timeSeriesInfo.ItemNumber };
                            rulePfs.TSFile.FilePath = tsFilePath.FullFilePath;
                            rulePfs.TSFile.SelectedItems = itemNumbers;
                            // With no multiplication in the expression the scale is null and
                            // defaults to "1". For "TSLookup('id') * 2" the scale is the
                            // serialised right operand, "2" in this case.
                            rulePfs.Scale = Conversions(scale ?? "1", controlData);
                        }
                    }

                    break;
                case cvalueType.Table:
                    rulePfs.ActionValueType = ActionValueType.Table;

                    string tableId;
                    string tableInput;
                    // The scale variable declared in the time series case is reused here, because
                    // all switch sections share one scope.
                    ExpressionValueTable(referenceExpression, out tableId, out tableInput, out scale);
                    // The table input is the second TableLookup argument, serialised and with any
                    // TSLookup inside it rewritten.
                    rulePfs.TableInputString = Conversions(tableInput, controlData);
                    IAnyTable table;
                    if (controlData.TableInfos.TryGetValue(tableId, out table))
                    {
                        XYTable xyTable = table as XYTable;
                        // Only XY tables with at least one row are copied. For other table kinds,
                        // or an unknown id, TableInput and Scale stay as they were.
                        if (null != xyTable && xyTable.XValues.GetLength(0) > 0)
                        {
                            // Each X value becomes an Input and the Y value at the same index
                            // becomes its Output, in the table's order.
                            for (int i = 0; i < xyTable.XValues.GetLength(0); i++)
                            {
                                rulePfs.TableInput.Add(new TableInputItem(_mhydroRootPfs)
                                {
                                    Input = xyTable.XValues[i],
                                    Output = xyTable.YValues[i]
                                });
                            }
                            rulePfs.Scale = Conversions(scale ?? "1", controlData);
                        }
                    }
                    break;
                default:
                    // Only reachable if the enumeration has more members than the three handled
                    // here.
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Classifies an expression by the shape of its top node. A TableLookup or TSLookup call,
        /// alone or as the left operand of a multiplication, selects Table or TimeSeries.
        /// Everything else is a Value. "TSLookup('a') * 3" is TimeSeries, while "3 * TSLookup('a')"
        /// is Value because only the left operand is checked.
        /// </summary>
        private static cvalueType ExpressionValueType(MathExpression expression)
        {
            ITypedExpression typedExpression = expression.Evaluator;

            if (typedExpression is IFunction && ((IFunction)typedExpression).Name == "TableLookup")
                return cvalueType.Table;
            if (typedExpression is IFunction && ((IFunction)typedExpression).Name == "TSLookup")
                return cvalueType.TimeSeries;
            if (typedExpression is IBinaryOperator && ((IBinaryOperator)typedExpression).Operator == BinaryOperatorType.Multiply)
            {
                IBinaryOperator b = (IBinaryOperator)typedExpression;
                if (b.Left is IFunction && ((IFunction)b.Left).Name == "TableLookup")
                    return cvalueType.Table;
                if (b.Left is IFunction && ((IFunction)b.Left).Name == "TSLookup")
                    return cvalueType.TimeSeries;
            }

            return cvalueType.Value;
        }

        /// <summary>
        /// Splits a TableLookup reference into the table id, the serialised input argument and an
        /// optional serialised right-hand scale. The expression must be a TableLookup call with at
        /// least two arguments, optionally times a scale.
        /// </summary>
        private static void ExpressionValueTable(MathExpression expression, out string tableId, out string input, out string scale)
        {
            scale = null;
            ITypedExpression typedExpression = expression.Evaluator;

            IFunction f;
            if (typedExpression is IBinaryOperator && ((IBinaryOperator)typedExpression).Operator == BinaryOperatorType.Multiply)
            {
                IBinaryOperator b = (IBinaryOperator)typedExpression;
                f = b.Left as IFunction;
                // The scale is taken from the right operand before the left side is checked, so it
                // is set even when the method then throws.
                scale = Serializer.ToString(b.Right);
            }
            else
            {
                f = typedExpression as IFunction;
            }

            if (null != f && f.Name == "TableLookup" && f.Arguments.Count >= 2)
            {
                Constant<string> tableConstant = f.Arguments[0] as Constant<string>;
                // The id must be a string literal. Any computed first argument is rejected,
                // because the id is looked up by value in the table catalogue.
                if (tableConstant == null)
                    throw new Exception("TableLookup function requires a first argument as a constant string being the table id");
                tableId = tableConstant.Value;
                input = Serializer.ToString(f.Arguments[1]);
            }
            else throw new Exception("Error in TableLookup function ");
        }

        /// <summary>
        /// Splits a TSLookup reference into the time series id, an optional serialised phase lag
        /// (second argument) and an optional serialised right-hand scale. Both optional values stay
        /// null when absent.
        /// </summary>
        private static void ExpressionValueTimeseries(MathExpression expression, out string tsId, out string phaseLag, out string scale)
        {
            phaseLag = null;
            scale = null;

            ITypedExpression typedExpression = expression.Evaluator;
            IFunction f;
            if (typedExpression is IBinaryOperator && ((IBinaryOperator)typedExpression).Operator == BinaryOperatorType.Multiply)
            {
                IBinaryOperator b = (IBinaryOperator)typedExpression;
                f = b.Left as IFunction;
                scale = Serializer.ToString(b.Right);
            }
            else
            {
                f = typedExpression as IFunction;
            }

            // One argument is enough here, unlike TableLookup, because the phase lag is optional.
            if (null != f && f.Name == "TSLookup" && f.Arguments.Count >= 1)
            {
                Constant<string> tsConstant = f.Arguments[0] as Constant<string>;
                if (tsConstant == null)
                    throw new Exception("TSLookup function requires a first argument as a constant string being the time series id");
                tsId = tsConstant.Value;
                if (f.Arguments.Count >= 2)
                    phaseLag = Serializer.ToString(f.Arguments[1]);
            }
            else throw new Exception("Error in TSLookup function ");
        }

        /// <summary>
        /// Single entry point for the text conversions applied to control expressions. At present
        /// it only performs the TSLookup rewriting.
        /// </summary>
        private static string Conversions(string expr, ControlData controlData)
        {
            return ExpressionTimeSeriesFileAsArgument(expr, controlData);
        }

        /// <summary>
        /// Scans the text left to right and replaces each "TSLookup('id'" prefix with
        /// "TSFileLookup('file','item'", where file and item come from the id's catalogue entry.
        /// For "TSLookup('a',2)" with a mapped to file f and item q, the result is
        /// "TSFileLookup('f','q',2)", and the remaining arguments and closing bracket are copied
        /// unchanged.
        /// </summary>
        private static string ExpressionTimeSeriesFileAsArgument(string expr, ControlData controlData)
        {
            StringBuilder sb = new StringBuilder(expr.Length);
            int startIdx = 0;
            int tsIdx;
            // startIdx marks where the next unconsumed text begins. Each match consumes text only
            // up to and including the id's closing quote.
            while (0 <= (tsIdx = expr.IndexOf("TSLookup('", startIdx)))
            {
                // The id ends at the first quote after the opening one.
                int tsIdEndIdx = expr.IndexOf("'", tsIdx + "TSLookup('".Length);
                if (tsIdEndIdx < 0)
                {
                    Console.Out.WriteLine("Could not find end-of-string delimiter (')");
                    // On a missing delimiter or an unknown id the loop stops, and everything from
                    // startIdx on is appended unchanged after the line that follows the loop. Any
                    // later TSLookup calls therefore stay unconverted.
                    break;
                }
                string unescapedTsId = Serializer.UnescapeString(expr.Substring(tsIdx + "TSLookup('".Length, tsIdEndIdx - (tsIdx + "TSLookup('".Length)));

                TimeSeriesInfo tsInfo;
                if (!controlData.TimeSeriesInfos.TryGetValue(unescapedTsId, out tsInfo))
                {
                    Console.Out.WriteLine("Could not find ts-ID '{0}'", unescapedTsId);
                    break;
                }
                // Unlike the time series action case, which uses FullFilePath, this uses the
                // FilePath's Path property.
                string fileName = tsInfo.FilePath.Path;
                string itemName = tsInfo.ItemName;

                sb.Append(expr.Substring(startIdx, tsIdx - startIdx));
                sb.Append("TSFileLookup('");
                // File and item names are escaped so that quotes in them cannot end the string
                // literal early.
                sb.Append(Serializer.EscapeString(fileName));
                sb.Append("','");
                sb.Append(Serializer.EscapeString(itemName));
                sb.Append("'");
                startIdx = tsIdEndIdx + 1;
            }

            sb.Append(expr.Substring(startIdx));

            return sb.ToString();
        }

        /// <summary>
        /// Gets the start connection data for the reach (upstream connection)
        /// </summary>
        /// <param name="reach">reach</param>
        /// <param name="connId">The id for the start connection found in this function</param>
        /// <param name="connChainage">The chainage for the start connection found in this function</param>
        /// <returns>True if the connection was get successfully</returns>
        public bool GetBranchStartConnectionData(IReach reach, ref string connId, ref double connChainage)
        {
            // A missing reach or start connection gives false, and the ref values are left as they
            // were.
            if (null == reach || null == reach.StartConnection)
            {
                return false;
            }
            try
            {
                connId = reach.StartConnection.Location.ID;
                connChainage = reach.StartConnection.Location.Chainage;
                return true;
            }
            catch (Exception)
            {
                // Any exception while reading the connection's location, for example a null
                // Location, also gives false instead of propagating.
                return false;
            }
        }

        /// <summary>
        /// Gets the end connection data for the reach(downstream connection)
        /// </summary>
        /// <param name="reach">reach</param>
        /// <param name="connId">The id for the end connection found in this function</param>
        /// <param name="connChainage">The chainage for the end connection found in this function</param>
        /// <returns>True if the connection was get successfully</returns>
        public bool GetBranchEndConnectionData(IReach reach, ref string connId, ref double connChainage)
        {
            // Mirrors GetBranchStartConnectionData, but reads the end connection.
            if (null == reach || null == reach.EndConnection)
            {
                return false;
            }
            try
            {
                connId = reach.EndConnection.Location.ID;
                connChainage = reach.EndConnection.Location.Chainage;
                return true;
            }
            catch (Exception)
            {
                // Any exception while reading the end location gives false. connId may already
                // have been written if the failure happened when reading the chainage.
                return false;
            }
        }

        /// <summary>
        /// Convert MIKE 1D culvert type to Hydro culvert type
        /// </summary>
        /// <param name="culGeoType">culvert geo type</param>
        /// <returns>equivalent culvert geo type for hydro</returns>
        public GeoType M1DCulvertGeoTypeToHydroGeoType(CulvertSectionTypes culGeoType)
        {
            // Both rectangular variants map to the same rectangular geometry. Any other section
            // type throws.
            switch (culGeoType)
            {
                case CulvertSectionTypes.Circular:
                    return GeoType.Circular;
                case CulvertSectionTypes.Egg:
                    return GeoType.EggShape;
                case CulvertSectionTypes.Rectangular:
                case CulvertSectionTypes.RectangularWithWeir:
                    return GeoType.Rectangular;
                case CulvertSectionTypes.Tabulated:
                    return GeoType.Tabulated;
                default:
                    throw new Exception("Culvert Section Types not known yet");
            }
        }

        /// <summary>
        /// convert MIKE 1D culvert flow type to Hydro culvert flow type
        /// </summary>
        /// <param name="flowType">culvert 1D flow type</param>
        /// <returns>equivalent culvert geo type for hydro</returns>
        public static CulvertQHRelationType M1DCulvertFlowTypeToHydroFlowType(CulvertFlowType flowType)
        {
            // Unknown flow maps to Minimum and multi-flow maps to Maximum. Every other handled
            // value maps to its like-named relation type, and anything else throws.
            switch (flowType)
            {
                case CulvertFlowType.CulvertFlowUnknown:
                    return CulvertQHRelationType.Minimum;
                case CulvertFlowType.CulvertMultiFlow:
                    return CulvertQHRelationType.Maximum;
                case CulvertFlowType.CulvertFlowFree:
                    return CulvertQHRelationType.Free;
                case CulvertFlowType.CulvertFlowSubmerged:
                    return CulvertQHRelationType.Submerged;
                case CulvertFlowType.CulvertFlowPartlySubmerged:
                    return CulvertQHRelationType.PartSubmerge;
                default:
                    throw new Exception("Invalid Culvert Flow Type");
            }
        }

        /// <summary>
        /// Gives the length of span in the unit selected by timeStepUnit. Month and Decade are both
        /// measured in days, so a 10-day span gives 10 for either. A 90-second span gives 1.5 for
        /// Minute and 90 for Second. Any other unit throws.
        /// </summary>
        private double GetTimeStep(TimeSpan span, EnumSimulationTimeStepLengthType_RR timeStepUnit)
        {
            switch (timeStepUnit)
            {
                case EnumSimulationTimeStepLengthType_RR.Month:
                    return span.TotalDays;
                case EnumSimulationTimeStepLengthType_RR.Decade:
                    return span.TotalDays;
                case EnumSimulationTimeStepLengthType_RR.Minute:
                    return span.TotalMinutes;
                case EnumSimulationTimeStepLengthType_RR.Second:
                    return span.TotalSeconds;
                default:
                    throw new Mike1DException("Unexpected value");
            }
        }

        /// <summary>
        /// Converts each level/width pair, in the source order, into a weir geometry point with W
        /// from the width and H from the level. An empty source gives an empty list.
        /// </summary>
        private List<WeirGeometry> LevelWidthsToWeirGeometryList(ILevelWidths iLevelWidths)
        {
            var weirGeometries = new List<WeirGeometry>();
            for (int i = 0; i < iLevelWidths.Count; i++)
            {
                var levelWidth = iLevelWidths[i];
                weirGeometries.Add(new WeirGeometry(_mhydroRootPfs) { W = levelWidth.Width, H = levelWidth.Level });
            }

            return weirGeometries;
        }

        /// <summary>
        /// Replaces the weir's QH relations instead of appending. Each overflow level becomes one
        /// relation, with Discharge stored as Q and the other fields copied by name.
        /// </summary>
        private void SetWeirQHRelationsValue(WeirPfs weirPfs, IFreeOverFlowData overflowDatas)
        {
            weirPfs.WeirQHRelationsList.Clear();

            for (int i = 0; i < overflowDatas.Count; i++)
            {
                IFreeOverFlowLevelData freeOverFlowLevelData = overflowDatas[i];
                weirPfs.WeirQHRelationsList.Add(new WeirQHRelations(_mhydroRootPfs)
                {
                    Area = freeOverFlowLevelData.Area,
                    HNeg = freeOverFlowLevelData.HNeg,
                    HPos = freeOverFlowLevelData.HPos,
                    HWeir = freeOverFlowLevelData.HWeir,
                    Q = freeOverFlowLevelData.Discharge,
                    Width = freeOverFlowLevelData.Width
                });
            }
        }

        /// <summary>
        /// Walks the reaches to find the target branch that holds the structure, and sets
        /// chainageStructure to the chainage used for the match. Name comparisons ignore case, and
        /// chainage ranges include both ends.
        /// </summary>
        private BranchPfs FindStructureLocatedBranch(IStructure struc, IReaches reaches, out double chainageStructure)
        {
            var structLoc = struc.Location;
            string structBranchID = structLoc.ID;
            chainageStructure = structLoc.Chainage;
            bool caseInsensitive = true;
            // The foreach cast expects every element of reaches to be a Reach.
            foreach (Reach reach in reaches)
            {
                if (null == reach.LocationSpan)
                    continue; // cannot have a Reach without a location

                if (string.Compare(reach.LocationSpan.ID, structBranchID, caseInsensitive) != 0)
                    continue;

                // A structure at chainage 500 matches a reach spanning 0–500 or 500–900, because
                // only chainages strictly outside the span are skipped.
                if (reach.LocationSpan.GetStartLocation().Chainage > chainageStructure || reach.LocationSpan.GetEndLocation().Chainage < chainageStructure)
                    continue;

                // Suppose that a culvert is attached to a reach which is then connected to the main network with a
                // alternative branch connection
                // In this case we might have a reach LOCATED on a branch not containing the structure. To handle this
                // we locate the branch beginning at the start of the reach corresponding to the of a match in the branch
                // ID. 
                //
                //   +--------- br1 --------->
                //                  |
                //                  V
                //                  PPPPP
                //                  +API---- br2 --------->
                //                  PPPPP
                //                  |
                //                  |
                //                  R <<reach>> <<culvert>>
                //
                //
                var culvertReach = reach as IStructureReach;
                // For a structure reach, the search moves to the location of the reach's start
                // connection. The changed id and chainage also carry over to any later reaches
                // checked in this loop, and to the out chainage.
                bool reachIsCulvert = culvertReach != null;
                if (reachIsCulvert)
                {
                    var reachStart = reach.StartConnection;
                    if (null == reachStart)
                        return null;
                    var loc = reachStart.Location;
                    if (null == loc)
                        return null;
                    structBranchID = loc.ID;
                    chainageStructure = loc.Chainage;
                }

                foreach (BranchPfs branch in _mhydroRootPfs.BranchList)
                {
                    if (0 != string.Compare(branch.Name, structBranchID, caseInsensitive))
                        continue;
                    // The same inclusive range test is repeated on the target branch, because its
                    // chainage range can differ from the reach span.
                    if (branch.StartChainage > chainageStructure || branch.EndChainage < chainageStructure)
                        continue;

                    // verify that the structure and the branch are in the same topo
                    if (0 != string.Compare(branch.TopoID, struc.TopoID, caseInsensitive))
                        continue;

                    return branch;
                }

                // We didnt' find the branch. Keep locating down the reaches

            }

            // Null means no reach led to a target branch that matched on name, chainage and
            // topology.
            return null;
        }

        /// <summary>
        /// Wraps FindStructureLocatedBranch and returns Guid.Empty when no branch is found. The out
        /// chainage is set either way.
        /// </summary>
        private Guid FindStructureLocatedBranchID(IStructure struc, IReaches reaches, out double chainage)
        {
            var branch = FindStructureLocatedBranch(struc, reaches, out chainage);
            if (null == branch)
                return Guid.Empty;
            return branch.ObjectID;
        }

        /// <summary>
        /// Copies a water level/surface area table into the reservoir storage as an
        /// elevation/storage function. Each X value becomes an Elevation and the Y value at the
        /// same index becomes its Storage.
        /// </summary>
        private void ImportStructureReservoirData(ReservoirStoragePfs reservoirStorageData, ReservoirData m1dReservoirData)
        {
            // If either side or either needed table is missing, the storage is left completely
            // untouched.
            if (reservoirStorageData == null || reservoirStorageData.ReservoirList == null ||
                m1dReservoirData == null || m1dReservoirData.WaterLevelSurfaceAreaTable == null)
                return;

            reservoirStorageData.StorageType = StorageType.HAS_Function;
            // Existing rows are removed first, so repeated imports do not pile up duplicate rows.
            reservoirStorageData.ReservoirList.Clear();

            // Without a coordinate, ApplyXY and the stored X/Y keep their previous values.
            if (m1dReservoirData.Coordinate != null)
            {
                reservoirStorageData.ApplyXY = true;
                reservoirStorageData.StorageX = m1dReservoirData.Coordinate.X;
                reservoirStorageData.StorageY = m1dReservoirData.Coordinate.Y;
            }
            for (int i = 0; i < m1dReservoirData.WaterLevelSurfaceAreaTable.Count; i++)
            {
                reservoirStorageData.ReservoirList.Add(new ElevationStorage(_mhydroRootPfs)
                {
                    Elevation = m1dReservoirData.WaterLevelSurfaceAreaTable.XValues[i],
                    Storage = m1dReservoirData.WaterLevelSurfaceAreaTable.YValues[i]
                });
            }
        }

        /// <summary>
        /// Appends one pump relation per table row, with X as dH and Y as Q. The target list is not
        /// cleared, so existing relations are kept.
        /// </summary>
        private void HQXYTableToPumpRelations(XYTable hQXYRelation, MHydroListBase<PumpRelation> PumpRelations)
        {
            for (int i = 0; i < hQXYRelation.Count; i++)
            {
                PumpRelations.Add(new PumpRelation(_mhydroRootPfs)
                {
                    dH = hQXYRelation.XValues[i],
                    Q = hQXYRelation.YValues[i]
                });
            }
        }

        /// <summary>
        /// Checks the weir interfaces in a fixed order, and the first match wins. Non-weir
        /// structures throw, which matches the weir group in FindStructureCategory.
        /// </summary>
        private static WeirType WeirStructureToWeirType(IStructure structure)
        {
            if (structure is IBroadCrestedWeir)
                return WeirType.BroadCreste;
            if (structure is IVillemonteWeir)
                return WeirType.Villemonte;
            if (structure is IHonmaWeir)
                return WeirType.Honma;
            if (structure is IExtendedHonmaWeir)
                return WeirType.ExtendedHonma;
            throw new Mike1DException("Unknown weir structure type");
        }

        /// <summary>
        /// Gets the river 1D structure category of a structure
        /// </summary>
        /// <param name="m1dStructure">M1D structure</param>
        /// <returns>River1D structure category</returns>
        public static River1DStructureCategory FindStructureCategory(IStructure m1dStructure)
        {
            // Checks run in sequence and return at the first match, so a structure matching
            // several tests gets the earliest category. Culvert, Pump and DischargeStructure are
            // checked as concrete classes and the rest as interfaces.
            if (m1dStructure is IBroadCrestedWeir ||
                m1dStructure is IVillemonteWeir ||
                m1dStructure is IHonmaWeir ||
                m1dStructure is IExtendedHonmaWeir)
                return River1DStructureCategory.WeirCategory;
            if (m1dStructure is Culvert)
                return River1DStructureCategory.CulvertCategory;
            if (m1dStructure is Pump)
                return River1DStructureCategory.PumpCategory;
            if (m1dStructure is IBridgeStructure)
                return River1DStructureCategory.BridgesCategory;
            if (m1dStructure is DischargeStructure)
                return River1DStructureCategory.UserDefinedCategory;
            else if (m1dStructure is IDamBreakBase)
                return River1DStructureCategory.DamBreakCategory;
            else if (m1dStructure is IGate)
                return River1DStructureCategory.ControlCategory;
            else if (m1dStructure is ITabulated)
                return River1DStructureCategory.TabulatedCategory;
            else if (m1dStructure is IEnergyLoss)
                return River1DStructureCategory.EnergyLossCategory;

            // Reached only when none of the listed types match.
            throw new Mike1DException("Unknown structure type");
        }

        /// <summary>
        /// Adds only the message text to the list that _GetDiagnosticsAsString joins. The message
        /// type is not stored.
        /// </summary>
        private void _WriteMessage(DiagnosticsHandler.MessageType msgType, string message)
        {
            _diagnosticMessageList.Add(message);
        }

        /// <summary>
        /// Joins the collected messages with one line break after each. An empty list gives an
        /// empty string.
        /// </summary>
        private string _GetDiagnosticsAsString()
        {
            StringBuilder sb = new StringBuilder(_diagnosticMessageList.Count);
            foreach (string s in _diagnosticMessageList)
            {
                sb.AppendLine(s);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns false only if the user cancels the reprojection prompt. Otherwise it returns
        /// true, and the feature projection is updated only while the root has no branches.
        /// </summary>
        private bool _ImportProjection(string nwkProjection)
        {
            // The OK/Cancel box is shown only when this helper returns true for the root and the
            // network's projection.
            if (ImportUtil.ShowReprojectionOptionDialog(_mhydroRootPfs, nwkProjection))
            {
                DialogResult dr =
                    MessageBox.Show(Resources.ImportNetwork_ReProjectionMessage, Resources.ImportNetwork_ImportProjection, MessageBoxButtons.OKCancel);
                if (dr == DialogResult.Cancel)
                {
                    return false;
                }
            }

            // Once branches exist, the existing projection is kept and the update below is
            // skipped.
            if (_mhydroRootPfs.BranchList.Count > 0)
                return true;

            ImportUtil.UpdateFeatureProjectionAfterImporting(_mhydroRootPfs, nwkProjection);

            return true;
        }

        /// <summary>
        /// Imports a data assimilation file
        /// </summary>
        /// <param name="filePath">The data assimilation file path</param>
        /// <param name="message">Message which will be shown after importing</param>
        /// <returns>True if the data assimilation file was imported successfully</returns>
        public bool Import_DAFile(string filePath, out string message)
        {
            message = string.Empty;
            Diagnostics diagnostics = new Diagnostics();

            // On first use the importer creates fresh boundary, component and network containers
            // and opens a connection for this file. On later calls those containers and the
            // existing connection are reused, and only the bridge's FilePath changes.
            if (null == _mike1DData.DataAssimilationData)
            {
                _mike1DData.UseDA = true;
                _mike1DData.DataAssimilationData = new DataAssimilationDataAccess();
                _mike1DData.BoundaryData = new BoundaryData();
                _mike1DData.ADComponentData = new ADComponentData();
                _mike1DData.Network = new Network();
                _mike1DData.DataAssimilationData.Connection = Connection.Create(filePath);
            }

            // The bridge reads the file into the shared containers, and problems are collected in
            // diagnostics instead of being thrown. The step that follows converts what was read.
            DataAssimilationBridge bridge = new DataAssimilationBridge(_mike1DData.DataAssimilationData, _mike1DData.BoundaryData, _mike1DData.ADComponentData, _mike1DData.Network.CatchmentConnections) { FilePath = new FilePath(filePath) };
            bridge.Open(diagnostics);
            _ImportDataAssimilation(diagnostics);

            // The message holds this file's diagnostics, and errors among them make the import fail.
            _diagnosticMessageList.Clear();
            // All issues are written out, nested ones included, followed by a summary of skipped
            // messages, to fill the cleared list that builds the message text.
            _diagnosticHandler.WriteAllIssuesRecursive(diagnostics);
            _diagnosticHandler.WriteSkippedMessagesSummary();
            message = _GetDiagnosticsAsString();
            // Warnings alone still count as success. Only errors found anywhere in the diagnostics
            // tree make the result false.
            return diagnostics.ErrorCountRecursive == 0;
        }
    }
}
