/*
 * Copies hydrodynamic parameter settings from an M11 project into the _mhydroRootPfs setup model.
 * It reads the values from _mike1DData.HDParameters and from the HD11Bridge argument.
 * Import_HDParameters fills one group at a time: bed resistance, initial conditions, wind
 * friction, groundwater leakage, solver and wave approximation settings, additional output flags,
 * flood map grids and DEM items, and time series output files. Every per-reach section resolves
 * the reach name to a branch ID through one lookup, built at the start from _nameGuidDict or
 * BranchList; reaches that cannot be resolved are skipped, usually with a warning. BranchList,
 * ADComponentList and ResultPfs are read, so they must already be filled before this runs.
 */
using System;
using System.Collections.Generic;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.MHydro.Import.FromM11.Properties;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        /// <summary>
        /// Import from M11 data project
        /// </summary>
        public void Import_HDParameters(HD11Bridge hd11Bridge)
        {
            // Every value below comes from hdParameterData, except the structure, map and time
            // series settings, which come from hd11Bridge.
            HDParameterData hdParameterData = _mike1DData.HDParameters;
            // The source formulation only picks the global formula; the per-point entries added
            // further down carry just a number, not a formula.
            ResistanceFormulation bedResistanceType = hdParameterData.BedResistance.ResistanceFormulation;
            switch (bedResistanceType)
            {
                case ResistanceFormulation.Chezy:
                    _mhydroRootPfs.HDBedResistanceList.GlobalFormula = EnumBedResistanceFormula.Chezy;
                    break;
                case ResistanceFormulation.Manning:
                    _mhydroRootPfs.HDBedResistanceList.GlobalFormula = EnumBedResistanceFormula.Manning;
                    break;
                case ResistanceFormulation.Strickler:
                    _mhydroRootPfs.HDBedResistanceList.GlobalFormula = EnumBedResistanceFormula.Strickler;
                    break;
                case ResistanceFormulation.HydraulicRadius_White_Colebrook:
                case ResistanceFormulation.HydraulicRadius_Colebrook_White:
                case ResistanceFormulation.HydraulicRadius_Cone:
                case ResistanceFormulation.HydraulicRadius_Darcy:
                    // All four hydraulic-radius formulations, and any unknown one, map to
                    // HydraulicRadius, so this step does not keep the difference between them.
                    _mhydroRootPfs.HDBedResistanceList.GlobalFormula = EnumBedResistanceFormula.HydraulicRadius;
                    break;
                case ResistanceFormulation.Unknown:
                default:
                    _mhydroRootPfs.HDBedResistanceList.GlobalFormula = EnumBedResistanceFormula.HydraulicRadius;
                    break;
            }
            // The approach is always set to Uniform, whatever the source zone approach.
            _mhydroRootPfs.HDBedResistanceList.GlobalApproach = EnumBedResistanceApproach.Uniform;
            // With the Global zone approach, the single GlobalResistanceValue is used. Otherwise
            // the first element of ResistanceValues.GlobalValue is used, so that collection must
            // hold at least one entry or indexing throws.
            if (hdParameterData.BedResistance.ResistanceZoneApproach == ResistanceZoneApproachType.Global)
            {
                _mhydroRootPfs.HDBedResistanceList.GlobalResistanceNumber = hdParameterData.BedResistance.GlobalResistanceValue;
            }
            else
            {
                _mhydroRootPfs.HDBedResistanceList.GlobalResistanceNumber = hdParameterData.BedResistance.ResistanceValues.GlobalValue[0];
            }
            // Maps each lower-cased branch name to its ObjectID. When two names differ only in
            // case, such as "Main" and "MAIN", the first branch in BranchList keeps the key "main"
            // and later ones are ignored.
            Dictionary<string, Guid> allBranchDict = new Dictionary<string, Guid>();
            foreach (BranchPfs branchPfs in _mhydroRootPfs.BranchList)
            {
                if (!allBranchDict.ContainsKey(branchPfs.Name.ToLower()))
                {
                    allBranchDict.Add(branchPfs.Name.ToLower(), branchPfs.ObjectID);
                }
            }
            // A non-empty _nameGuidDict takes precedence over the dictionary built from
            // BranchList. Lookups below lower-case the reach ID before calling TryGetValue, so
            // keys must be stored in that form unless the dictionary ignores case itself.
            Dictionary<string, Guid> branchIdByName = null;
            if (_nameGuidDict != null && _nameGuidDict.Count > 0)
            {
                branchIdByName = _nameGuidDict;
            }
            else
            {
                branchIdByName = allBranchDict;
            }
            // Each reach data set adds one HDBedResistancePfs per chainage to HDBedResistanceList,
            // after the global settings above.
            foreach (NetworkReachDataSet<double[]> resistanceDataSet in hdParameterData.BedResistance.ResistanceValues.ReachData)
            {
                Guid branchID;
                // An unresolved reach is skipped. The warning is only written when the reach
                // actually holds chainages, so empty unmatched reaches pass silently.
                if (!branchIdByName.TryGetValue(resistanceDataSet.ReachId.ToLower(), out branchID))
                {
                    if (resistanceDataSet.Chainages.Count > 0)
                    {
                        _WriteMessage(DiagnosticsHandler.MessageType.Warning, string.Format(Resources.ImportHDParameter_BedResistanceIgnored, resistanceDataSet.ReachId, resistanceDataSet.ReachId));
                    }
                    continue;
                }
                foreach (double chainage in resistanceDataSet.Chainages)
                {
                    // The point starts with an empty PointShape and its chainage is set in the
                    // initializer. ReCalculateShape is then called, so it runs with the final
                    // chainage rather than the default.
                    HDBedResistancePfs bedResistancePfs = new HDBedResistancePfs(branchID, new ThinkGeo.MapSuite.Core.PointShape(), _mhydroRootPfs)
                    {
                        Chainage = chainage
                    };
                    bedResistancePfs.ReCalculateShape();
                    double[] resistanceNumber;
                    // The return value of GetValue is ignored. Only element 0 of the returned
                    // array is kept as the resistance number.
                    resistanceDataSet.GetValue(chainage, out resistanceNumber);
                    bedResistancePfs.ResistanceNumber = resistanceNumber[0];
                    _mhydroRootPfs.HDBedResistanceList.Add(bedResistancePfs);
                }
            }

            // The global level is set from LevelDepth whether it holds a level or a depth;
            // GlobalLevelType records which one it is.
            _mhydroRootPfs.HdInitialConditionList.GlobalDischargeType = EnumDischargeType.Discharge;
            // Initial discharge is always imported as discharge type Discharge, both globally and
            // per point.
            _mhydroRootPfs.HdInitialConditionList.GlobalDischarge = hdParameterData.InitialConditions.Discharge.GlobalValue.Discharge;
            // LevelBased picks level type Level; otherwise LevelDepth is stored as Depth while
            // still going into GlobalWaterLevel.
            _mhydroRootPfs.HdInitialConditionList.GlobalLevelType = hdParameterData.InitialConditions.WaterLevelDepth.GlobalValue.LevelBased ? EnumLevelType.Level : EnumLevelType.Depth;
            _mhydroRootPfs.HdInitialConditionList.GlobalWaterLevel = hdParameterData.InitialConditions.WaterLevelDepth.GlobalValue.LevelDepth;
            // Initial-condition points are created only at the chainages of the discharge data. A
            // chainage that appears only in the water-level data gets no point of its own.
            foreach (NetworkReachDataSet<HDInitDischarge> discDataSet in hdParameterData.InitialConditions.Discharge.ReachData)
            {
                Guid branchId;
                if (branchIdByName.TryGetValue(discDataSet.ReachId.ToLower(), out branchId))
                {
                    foreach (double chainage in discDataSet.Chainages)
                    {
                        HDInitialConditionsPfs initialCond = new HDInitialConditionsPfs(branchId, new ThinkGeo.MapSuite.Core.PointShape(), _mhydroRootPfs)
                        {
                            Chainage = chainage
                        };
                        initialCond.ReCalculateShape();
                        HDInitDischarge discData;
                        // When GetValue finds no value, Discharge keeps the constructor default
                        // while the point is still added.
                        if (discDataSet.GetValue(chainage, out discData))
                        {
                            initialCond.Discharge = discData.Discharge;
                        }
                        initialCond.DischargeType = EnumDischargeType.Discharge;
                        HDWaterLevelDepth lvData;
                        // The water level is looked up at the same reach and chainage, using the
                        // reach ID in its original case. If nothing is found, WaterLevel stays
                        // unset.
                        if (hdParameterData.InitialConditions.WaterLevelDepth.GetValue(new Location(discDataSet.ReachId, chainage), out lvData))
                        {
                            initialCond.WaterLevel = lvData.LevelDepth;
                        }
                        _mhydroRootPfs.HdInitialConditionList.Add(initialCond);
                    }
                }
                else if (discDataSet.Chainages.Count > 0)
                {
                    _WriteMessage(DiagnosticsHandler.MessageType.Warning, string.Format(Resources.ImportHDParameter_InitialConditionIgnored, discDataSet.ReachId, discDataSet.ReachId));
                }
            }

            // The wind shear switch and the global scaling factor are copied as they are; the
            // per-reach factors follow.
            _mhydroRootPfs.HDWindField.IncludeWindShearStress = hdParameterData.IncludeWind;
            _mhydroRootPfs.HdWindFrictionList.GlobalWindScalingFactor = hdParameterData.WindFrictionTopoFactor.GlobalValue;
            // Declared once outside the loops and reused as the out target. It is assigned to a
            // point only when GetValue succeeds.
            double windScalingFactor = 0.0;
            foreach (NetworkReachDataSet<double> windFactorDataSet in hdParameterData.WindFrictionTopoFactor.ReachData)
            {
                Guid branchId;
                if (branchIdByName.TryGetValue(windFactorDataSet.ReachId.ToLower(), out branchId))
                {
                    foreach (double chainage in windFactorDataSet.Chainages)
                    {
                        // BranchList is indexed by the resolved branch ID. Unlike the bed
                        // resistance and initial condition points, this point's position comes
                        // straight from the branch's chainage manager via GetPointAt.
                        BranchPfs parent = _mhydroRootPfs.BranchList[branchId];
                        HDWindFrictionPfs windFrictionPfs = new HDWindFrictionPfs(branchId, parent.ChainageMgr.GetPointAt(chainage), _mhydroRootPfs);
                        // The point's visibility is tied to whether GetPointAt produced a shape.
                        windFrictionPfs.SetVisible(2, windFrictionPfs.Shape != null);
                        windFrictionPfs.Chainage = chainage;
                        if (windFactorDataSet.GetValue(chainage, out windScalingFactor))
                        {
                            windFrictionPfs.WindScalingFactor = windScalingFactor;
                        }
                        _mhydroRootPfs.HdWindFrictionList.Add(windFrictionPfs);
                    }
                }
                else if (windFactorDataSet.Chainages.Count > 0)
                {
                    _WriteMessage(DiagnosticsHandler.MessageType.Warning, string.Format(Resources.ImportHDParameter_WindFrictionIgnored, windFactorDataSet.ReachId, windFactorDataSet.ReachId));
                }
            }

            // Groundwater leakage copies the on/off switch and the global coefficient, then adds
            // one entry per reach value.
            _mhydroRootPfs.GWLeakageList.IncludeGWLeakage = hdParameterData.IncludeGroundWaterLeakage;
            _mhydroRootPfs.GWLeakageList.LeakageCoeff = hdParameterData.GroundWaterLeakageFactor.GlobalValue;
            foreach (NetworkReachDataSet<double> reachDataSet in hdParameterData.GroundWaterLeakageFactor.ReachData)
            {
                Guid branchId;
                // This section warns for every unresolved reach, even one with no values, unlike
                // the other per-reach sections.
                if (!branchIdByName.TryGetValue(reachDataSet.ReachId.ToLower(), out branchId))
                {
                    _WriteMessage(DiagnosticsHandler.MessageType.Warning, string.Format(Resources.ImportHDParameter_GWLeakageIgnored, reachDataSet.ReachId));
                    continue;
                }
                foreach (ReachLocationValue<double> locationValue in reachDataSet.Values)
                {
                    GroundWaterLeakagePfs groundWaterLeakagePfs = new GroundWaterLeakagePfs(_mhydroRootPfs);
                    groundWaterLeakagePfs.BranchID = branchId;
                    // Only StartChainage of each reach value is used, so every entry is a point at
                    // the start of its span.
                    groundWaterLeakagePfs.Chainage = locationValue.StartChainage;
                    groundWaterLeakagePfs.LeakageCoeff = locationValue.Value;
                    _mhydroRootPfs.GWLeakageList.Add(groundWaterLeakagePfs);
                }
            }

            // Structure iteration settings come from the bridge. The remaining solver settings
            // come from SolverSettings.
            _mhydroRootPfs.SimulationCcp.ZetaMin = hd11Bridge.MinimumHeadlossForStructures;
            _mhydroRootPfs.SimulationCcp.MaxIterStruc = hd11Bridge.MaximumIterationsForStructures;
            _mhydroRootPfs.SimulationCcp.Delhs = hd11Bridge.DelhsForStructures;
            _mhydroRootPfs.SimulationCcp.Delta = hdParameterData.SolverSettings.GlobalDelta;
            _mhydroRootPfs.SimulationCcp.Delh = hdParameterData.SolverSettings.Delh;
            _mhydroRootPfs.SimulationCcp.Alpha = hdParameterData.SolverSettings.Alpha;
            _mhydroRootPfs.SimulationCcp.Theta = hdParameterData.SolverSettings.FullyDynamicTheta;
            _mhydroRootPfs.SimulationCcp.FroudeExp = hdParameterData.SolverSettings.FroudeExp;
            _mhydroRootPfs.SimulationCcp.FroudeMax = hdParameterData.SolverSettings.FroudeMax;
            // This must follow the two Froude assignments, because it reads them back. EnConvSup
            // is on when either value is positive: FroudeMax 0 with FroudeExp 2 gives true, and
            // both 0 gives false.
            _mhydroRootPfs.SimulationCcp.EnConvSup = _mhydroRootPfs.SimulationCcp.FroudeMax > 0.0 || _mhydroRootPfs.SimulationCcp.FroudeExp > 0.0;
            _mhydroRootPfs.SimulationCcp.Eps = hdParameterData.SolverSettings.DiffusiveWaveEpsilon;
            _mhydroRootPfs.SimulationCcp.NoIterations = hdParameterData.SolverSettings.NumberOfTimeStepIterations;

            WaveApproximationType approximationType = hdParameterData.WaveApproximation.GlobalValue;
            // The switch has no default, so a value outside these four cases leaves
            // GlobalWaveApproximation as it was.
            switch (approximationType)
            {
                case WaveApproximationType.FullySaint_Venant:
                    _mhydroRootPfs.SimulationCcp.GlobalWaveApproximation = EnumWaveApproximation.FullyDynamic;
                    break;
                case WaveApproximationType.RelaxedDiffusiveWave:
                    _mhydroRootPfs.SimulationCcp.GlobalWaveApproximation = EnumWaveApproximation.RelaxedDiffusive;
                    break;
                case WaveApproximationType.KinematicWave:
                    _mhydroRootPfs.SimulationCcp.GlobalWaveApproximation = EnumWaveApproximation.Kinematic;
                    break;
                case WaveApproximationType.DiffusiveWave:
                    _mhydroRootPfs.SimulationCcp.GlobalWaveApproximation = EnumWaveApproximation.Diffusive;
                    break;
            }

            // Each resolved reach value becomes a WaveApproximationPfs covering StartChainage to
            // EndChainage. As in the global switch, values outside the four mapped cases are
            // dropped without a message.
            foreach (NetworkReachDataSet<WaveApproximationType> waveDataSet in hdParameterData.WaveApproximation.ReachData)
            {
                Guid branchId;
                if (!branchIdByName.TryGetValue(waveDataSet.ReachId.ToLower(), out branchId))
                {
                    if (waveDataSet.Chainages.Count > 0)
                    {
                        _WriteMessage(DiagnosticsHandler.MessageType.Warning, string.Format(Resources.ImportHDParameter_WaveApproximationIgnored, waveDataSet.ReachId, waveDataSet.ReachId));
                    }
                }
                else
                {
                    foreach (ReachLocationValue<WaveApproximationType> dataPoint in waveDataSet.Values)
                    {
                        WaveApproximationType value = dataPoint.Value;
                        switch (value)
                        {
                            case WaveApproximationType.FullySaint_Venant:
                                _mhydroRootPfs.SimulationCcp.WaveApproximationList.Add(new WaveApproximationPfs(branchId, dataPoint.StartChainage, dataPoint.EndChainage, EnumWaveApproximation.FullyDynamic, _mhydroRootPfs));
                                break;
                            case WaveApproximationType.RelaxedDiffusiveWave:
                                _mhydroRootPfs.SimulationCcp.WaveApproximationList.Add(new WaveApproximationPfs(branchId, dataPoint.StartChainage, dataPoint.EndChainage, EnumWaveApproximation.RelaxedDiffusive, _mhydroRootPfs));
                                break;
                            case WaveApproximationType.KinematicWave:
                                _mhydroRootPfs.SimulationCcp.WaveApproximationList.Add(new WaveApproximationPfs(branchId, dataPoint.StartChainage, dataPoint.EndChainage, EnumWaveApproximation.Kinematic, _mhydroRootPfs));
                                break;
                            case WaveApproximationType.DiffusiveWave:
                                _mhydroRootPfs.SimulationCcp.WaveApproximationList.Add(new WaveApproximationPfs(branchId, dataPoint.StartChainage, dataPoint.EndChainage, EnumWaveApproximation.Diffusive, _mhydroRootPfs));
                                break;
                        }
                    }
                }
            }

            // The additional output flags are copied one to one from AdditionalOutput, with no
            // conversion.
            _mhydroRootPfs.HDAdditionalResults.Velocity = hdParameterData.AdditionalOutput.VelocityHPoints;
            _mhydroRootPfs.HDAdditionalResults.VelocityStruct = hdParameterData.AdditionalOutput.VelocityStructurePoints;
            _mhydroRootPfs.HDAdditionalResults.Discharge = hdParameterData.AdditionalOutput.DischargeHPoints;
            _mhydroRootPfs.HDAdditionalResults.DischargeStruct = hdParameterData.AdditionalOutput.DischargeStructurePoints;
            _mhydroRootPfs.HDAdditionalResults.FlowArea = hdParameterData.AdditionalOutput.FlowArea;
            _mhydroRootPfs.HDAdditionalResults.FlowAreaStruct = hdParameterData.AdditionalOutput.FlowAreaStructurePoints;
            _mhydroRootPfs.HDAdditionalResults.FlowWidth = hdParameterData.AdditionalOutput.FlowWidth;
            _mhydroRootPfs.HDAdditionalResults.WLSlope = hdParameterData.AdditionalOutput.WaterLevelSlope;
            _mhydroRootPfs.HDAdditionalResults.Radius = hdParameterData.AdditionalOutput.HydraulicRadius;
            _mhydroRootPfs.HDAdditionalResults.Resistance = hdParameterData.AdditionalOutput.ResistanceNumber;
            _mhydroRootPfs.HDAdditionalResults.Conveyance = hdParameterData.AdditionalOutput.Conveyance;
            _mhydroRootPfs.HDAdditionalResults.Froude = hdParameterData.AdditionalOutput.FroudeHPoints;
            _mhydroRootPfs.HDAdditionalResults.VolumeGrid = hdParameterData.AdditionalOutput.Volume;
            _mhydroRootPfs.HDAdditionalResults.VolumeTot = hdParameterData.AdditionalOutput.VolumeTotal;
            _mhydroRootPfs.HDAdditionalResults.MassErrGrid = hdParameterData.AdditionalOutput.MassError;
            _mhydroRootPfs.HDAdditionalResults.MassErrTot = hdParameterData.AdditionalOutput.MassErrorTotal;
            _mhydroRootPfs.HDAdditionalResults.AccMassErrGrid = hdParameterData.AdditionalOutput.MassErrorAccumulated;
            _mhydroRootPfs.HDAdditionalResults.AccMassErrTot = hdParameterData.AdditionalOutput.MassErrorAccumulatedTotal;
            _mhydroRootPfs.HDAdditionalResults.TimeStep = hdParameterData.AdditionalOutput.TimeStep;
            _mhydroRootPfs.HDAdditionalResults.NRJLevel = hdParameterData.AdditionalOutput.EnergyLevel;
            _mhydroRootPfs.HDAdditionalResults.NRJLevelSlope = hdParameterData.AdditionalOutput.EnergyLevelSlope;

            // General map settings come from the bridge. A null flooded-area grid name is stored
            // as an empty string.
            _mhydroRootPfs.MapResult.MapGeneration = hd11Bridge.GenerateMapOutput;
            _mhydroRootPfs.MapResult.ApplyDEM = hd11Bridge.ApplyDemDataRiverXs;
            _mhydroRootPfs.MapResult.DEMInput = hd11Bridge.ApplyDemInputGroundElevation;
            _mhydroRootPfs.MapResult.MapAdditionalFloodedAreas = hd11Bridge.ApplyAdditionalFloodedAreas;
            _mhydroRootPfs.MapResult.MapAdditionalFloodedAreasFilename = hd11Bridge.FloodedAreaHelpGrid ?? string.Empty;
            // Each map output file becomes one MapResultItemPfs. Its grid is given by origin,
            // rotation, cell size and cell counts.
            foreach (MapOutputFile mapOutputFile in hdParameterData.FloodMap.MapOutputFiles)
            {
                MapResultItemPfs mapResultPfs = new MapResultItemPfs(_mhydroRootPfs);
                mapResultPfs.X0 = mapOutputFile.Origin.X;
                mapResultPfs.Y0 = mapOutputFile.Origin.Y;
                mapResultPfs.Rotation = mapOutputFile.Rotation;
                mapResultPfs.CellSize = mapOutputFile.GridSize;
                // OriginAndCellCounts is used because the grid is given by origin, rotation, cell
                // size and cell counts.
                mapResultPfs.ExtentDef = EnumMapResultExtentDef.OriginAndCellCounts;
                // Nx becomes the J cell count and Ny the K cell count.
                mapResultPfs.NoOfJCells = mapOutputFile.Nx;
                mapResultPfs.NoOfKCells = mapOutputFile.Ny;
                mapResultPfs.Filename = mapOutputFile.FilePath.Path ?? string.Empty;
                mapResultPfs.MapResultType = mapOutputFile.MapType;
                // The file frequency is a multiple of the model result frequency. For example,
                // Frequency 3 with ResultFrequency 10 gives a storing frequency of 30, in the
                // ResultUnit assigned below.
                mapResultPfs.StoringFrequency = mapOutputFile.Frequency * _mhydroRootPfs.ResultPfs.ResultFrequency;
                mapResultPfs.MapResultItem = mapOutputFile.MapItem;
                // The default period maps to the whole simulation. Otherwise the Start and End
                // times below define the period.
                mapResultPfs.MapResultPeriod = (mapOutputFile.IsDefaultPeriod ? EnumMapResultPeriod.Simulation : EnumMapResultPeriod.UserDefined);
                mapResultPfs.Start = mapOutputFile.MapStartTime;
                mapResultPfs.End = mapOutputFile.MapEndTime;
                mapResultPfs.FrequencyType = _mhydroRootPfs.ResultPfs.ResultUnit;
                mapResultPfs.Area.IsDefined = true;
                // Called only after all grid properties and Area.IsDefined are set, so the shape
                // is built from the complete definition.
                mapResultPfs.UpdateShapeFromProperty();
                ADComponentPfs component = null;
                // The component is an index into ADComponentList. A negative index or one past the
                // end links to Guid.Empty; with two components, index 2 gives Guid.Empty.
                if (mapOutputFile.Component >= 0 && _mhydroRootPfs.ADComponentList.Count > mapOutputFile.Component)
                {
                    component = _mhydroRootPfs.ADComponentList[mapOutputFile.Component];
                }
                if (component != null)
                {
                    mapResultPfs.Component = component.ObjectID;
                }
                else
                {
                    mapResultPfs.Component = Guid.Empty;
                }
                _mhydroRootPfs.MapResult.Add(mapResultPfs);
            }

            // Each DEM entry becomes a MapResultDEMItemPfs, and a null filename is stored as an
            // empty string.
            foreach (DemData demData in hdParameterData.FloodMap.DemData)
            {
                MapResultDEMItemPfs mapResultDemItemPfs = new MapResultDEMItemPfs(_mhydroRootPfs);
                mapResultDemItemPfs.Order = demData.Order;
                mapResultDemItemPfs.DEMTS.FilePath = demData.Filename ?? string.Empty;
                // Item names are read only when the DEM file exists on disk; otherwise Item keeps
                // its default.
                if (System.IO.File.Exists(mapResultDemItemPfs.DEMTS.FilePath))
                {
                    mapResultDemItemPfs.Item = mapResultDemItemPfs.DEMTS.ItemsNameStr;
                }                
                // An order of zero or below is replaced by short.MaxValue, the largest order
                // value, before the list is sorted.
                if (mapResultDemItemPfs.Order <= 0)
                {
                    mapResultDemItemPfs.Order = short.MaxValue;
                }
                _mhydroRootPfs.MapResult.MapResultDEMItemList.Add(mapResultDemItemPfs);
            }
            // The sort runs once, after every DEM item has been added.
            _mhydroRootPfs.MapResult.MapResultDEMItemList.Sort(new MapResultDEMItemPfsSorter());

            // Without output files, no TimeSeriesOutputPfs is created and the item and span
            // settings are not read.
            if (hd11Bridge.TimeSeriesOutputFiles != null)
            {
                foreach (TSOutputFile tsoutputFile in hd11Bridge.TimeSeriesOutputFiles)
                {
                    // Only the filename and format differ between files. Text settings, period,
                    // items, selection and grid points are all read from the bridge, so every file
                    // gets the same copies of them.
                    TimeSeriesOutputPfs timeSeriesOutputPfs = new TimeSeriesOutputPfs(_mhydroRootPfs);
                    timeSeriesOutputPfs.TSFileName = tsoutputFile.Filename;
                    // The format is matched by exact, case-sensitive text. Anything other than
                    // these two names, including null, becomes format Other.
                    if (tsoutputFile.Format == "dfs Timeseries Bridge")
                    {
                        timeSeriesOutputPfs.TSFormat = EnumTimeSeriesFormat.Dfs0;
                    }
                    else if (tsoutputFile.Format == "Ascii Format 1 Timeseries Bridge")
                    {
                        timeSeriesOutputPfs.TSFormat = EnumTimeSeriesFormat.AsciiFormat1;
                    }
                    else
                    {
                        timeSeriesOutputPfs.TSFormat = EnumTimeSeriesFormat.Other;
                    }
                    timeSeriesOutputPfs.Min = hd11Bridge.TextFileSetting.Minimum;
                    timeSeriesOutputPfs.Max = hd11Bridge.TextFileSetting.Maximum;
                    timeSeriesOutputPfs.TimeMin = hd11Bridge.TextFileSetting.TimeMin;
                    timeSeriesOutputPfs.TimeMax = hd11Bridge.TextFileSetting.TimeMax;
                    timeSeriesOutputPfs.Delimiter = hd11Bridge.TextFileSetting.Delimiter;
                    timeSeriesOutputPfs.Width = hd11Bridge.TextFileSetting.ColumnWidth;
                    // A limited period uses the Start and End times below. Those times are copied
                    // in both cases.
                    if (hd11Bridge.LimitedTimeSeriesPeriod)
                    {
                        timeSeriesOutputPfs.Period = EnumTimeSeriesPeriod.Limited;
                    }
                    else
                    {
                        timeSeriesOutputPfs.Period = EnumTimeSeriesPeriod.Simulation;
                    }
                    timeSeriesOutputPfs.Start = hd11Bridge.StartTimeTSOutput;
                    timeSeriesOutputPfs.End = hd11Bridge.EndTimeTSOutput;
                    if (hd11Bridge.TimeSeriesOutputItems != null)
                    {
                        foreach (TSOutputItem tsoutputItem in hd11Bridge.TimeSeriesOutputItems)
                        {
                            TimeSeriesItemPfs timeSeriesItemPfs = new TimeSeriesItemPfs(_mhydroRootPfs);
                            // Items whose DefaultName has a numeric value above 19 are reported
                            // and skipped. The TimeSeriesItemPfs already created for them is not
                            // added anywhere.
                            if ((int)tsoutputItem.DefaultName > 19)
                            {
                                _WriteMessage(DiagnosticsHandler.MessageType.Warning, string.Format(Resources.ImportHDParameter_TSItemTypeNotSupport, tsoutputItem.DefaultName.ToString()));
                            }
                            else
                            {
                                timeSeriesItemPfs.Item = tsoutputItem.DefaultName;
                                timeSeriesItemPfs.ItemName = tsoutputItem.UserDefinedName;
                                timeSeriesItemPfs.NoDec = tsoutputItem.DecimalNo;
                                timeSeriesOutputPfs.ItemList.Add(timeSeriesItemPfs);
                            }
                        }
                    }

                    // The grid point selection is converted by numeric enum value, with no check
                    // on range.
                    timeSeriesOutputPfs.Selection = (EnumGridPointSelection)hd11Bridge.GridPointOutputType;
                    if (hd11Bridge.TimeSeriesOutputSpans != null)
                    {
                        foreach (ILocationSpan timeSeriesOutputSpan in hd11Bridge.TimeSeriesOutputSpans)
                        {
                            TimeSeriesGridPointPfs timeSeriesGridPointPfs = new TimeSeriesGridPointPfs(_mhydroRootPfs);
                            // Spans keep the branch name as text, with no lookup through
                            // branchIdByName and no warning for names that do not match a branch.
                            timeSeriesGridPointPfs.TSBranchName = timeSeriesOutputSpan.ID;
                            timeSeriesGridPointPfs.TSBranchUp = timeSeriesOutputSpan.StartChainage;
                            timeSeriesGridPointPfs.TSBranchDwn = timeSeriesOutputSpan.EndChainage;
                            timeSeriesOutputPfs.GridPointList.Add(timeSeriesGridPointPfs);
                        }
                    }

                    // The file is added only after its items and grid points are filled in.
                    _mhydroRootPfs.TimeSeriesOutputList.Add(timeSeriesOutputPfs);
                }
            }
        }
    }
}
