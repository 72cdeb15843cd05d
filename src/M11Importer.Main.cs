/*
 * Copies settings from a loaded Mike1D model (_mike1DData) into the MHydro setup tree
 * (_mhydroRootPfs), both shared fields of this partial importer class. Import_ADParameters turns
 * advection-dispersion components, decay, initial values, dispersion and extra output flags into
 * setup entries, matching reaches to branches already held in the setup's branch list. The two
 * public file imports wrap overloads of the same name: they clear the shared diagnostics list, run
 * the import and report success only when no exception was thrown and the list is still empty. The
 * private steps fill in module flags, file paths, simulation period and time stepping, initial
 * conditions, hotstarts and result specifications, and convert structure types.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.DataAssimilationModule;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        /// <summary>
        /// Import Advection-Dispersion Parameters
        /// </summary>
        /// <param name="ad11Bridge">M11 AD Bridge</param>
        public void Import_ADParameters(AdvectionDispersionAD11Bridge ad11Bridge)
        {
            // Maps each lowercased branch name to its original spelling, so reach IDs match
            // branches regardless of case. For example, "River1" is stored under "river1", and a
            // reach ID "RIVER1" resolves to "River1". The branch list must already be filled; if
            // it is empty, no reach data can match.
            var downCaseReachNames = new Dictionary<string, string>();
            foreach (BranchPfs branch in _mhydroRootPfs.BranchList)
            {
                // Two branches that differ only in case share one key. The first one is kept, and
                // the check stops Add from throwing on the duplicate key.
                if (!downCaseReachNames.ContainsKey(branch.Name.ToLower()))
                    downCaseReachNames.Add(branch.Name.ToLower(), branch.Name);
            }

            var adComponentData = _mike1DData.ADComponentData;
            // For each component this creates one setup component, then its global and
            // per-chainage decay, then its global and per-chainage initial values. All of them are
            // linked through the component's ObjectID.
            foreach (ADComponent comp in adComponentData.Components)
            {
                // The new component's ObjectID is the key that ties every decay and
                // initial-condition entry below to this component.
                var pfsComponent = new ADComponentPfs(_mhydroRootPfs);
                pfsComponent.Name = comp.Id;
                pfsComponent.Type = comp.EumQuantity.Item;
                pfsComponent.Unit = comp.EumQuantity.Unit;
                _mhydroRootPfs.ADComponentList.Add(pfsComponent);

                // A global decay entry already present for this ObjectID is reused and
                // overwritten. A new one is added only if none is found, so each component
                // ObjectID keeps at most one global decay entry.
                if (comp.DecayCoefficient.HasGlobalValue)
                {
                    ADDecayPfs pfsDecay =
                        _mhydroRootPfs.ADDecayList.GlobalValues.Find(globalDecay => globalDecay.ComponentID == pfsComponent.ObjectID);
                    if (pfsDecay == null)
                    {
                        pfsDecay = new ADDecayPfs(_mhydroRootPfs);
                        pfsDecay.ComponentID = pfsComponent.ObjectID;
                        _mhydroRootPfs.ADDecayList.GlobalValues.Add(pfsDecay);
                    }
                    // Example: a global decay of 0.00001 per second becomes 0.036 per hour.
                    pfsDecay.Decay = comp.DecayCoefficient.GlobalValue*3600; //Convert from per second to per hour
                }

                // Each reach data set becomes one decay entry per chainage, stored under the
                // matching branch's original spelling.
                foreach (NetworkReachDataSet<double> set in comp.DecayCoefficient.ReachData)
                {
                    string branchName;
                    // If a reach has no matching branch, a warning is written only when the set
                    // has chainages. Empty sets for unknown reaches are skipped without any
                    // message.
                    if (!downCaseReachNames.TryGetValue(set.ReachId.ToLower(), out branchName))
                    {
                        if (set.Chainages.Count > 0)
                            _WriteMessage(DiagnosticsHandler.MessageType.Warning, String.Format(Properties.Resources.ImportADParameter_Decay, set.ReachId));
                    }
                    else
                    {
                        foreach (double chainage in set.Chainages)
                        {
                            double foundValue = 0;
                            // A chainage for which GetValue returns false is skipped without a
                            // message.
                            if (set.GetValue(chainage, out foundValue))
                            {
                                var pfsDecay = new ADDecayPfs(_mhydroRootPfs);
                                pfsDecay.BranchName = branchName;
                                pfsDecay.Chainage = chainage;
                                pfsDecay.ComponentID = pfsComponent.ObjectID;
                                // Same per-second to per-hour factor as the global value. Example:
                                // 0.0002 per second becomes 0.72 per hour.
                                pfsDecay.Decay = foundValue*3600; //Convert from per second to per hour
                                _mhydroRootPfs.ADDecayList.Add(pfsDecay);
                            }
                        }
                    }
                }

                // Initial values follow the same find-or-create rule as global decay but are
                // copied without unit conversion.
                if (comp.InitialValues.HasGlobalValue)
                {
                    ADInitialConditionPfs pfsInitValue =
                        _mhydroRootPfs.ADInitialConditionList.GlobalValues.Find(v => v.ComponentID == pfsComponent.ObjectID);
                    if (pfsInitValue == null)
                    {
                        pfsInitValue = new ADInitialConditionPfs(_mhydroRootPfs);
                        pfsInitValue.ComponentID = pfsComponent.ObjectID;
                        _mhydroRootPfs.ADInitialConditionList.GlobalValues.Add(pfsInitValue);
                    }
                    pfsInitValue.InitValue = comp.InitialValues.GlobalValue;
                }

                // Local initial values follow the same reach lookup and warning rule as local
                // decay, using their own warning text.
                foreach (NetworkReachDataSet<double> set in comp.InitialValues.ReachData)
                {
                    string branchName;
                    if (!downCaseReachNames.TryGetValue(set.ReachId.ToLower(), out branchName))
                    {
                        if (set.Chainages.Count > 0)
                            _WriteMessage(DiagnosticsHandler.MessageType.Warning, String.Format(Properties.Resources.ImportADParameter_InitialCondition, set.ReachId));
                    }
                    else
                    {
                        foreach (double chainage in set.Chainages)
                        {
                            double foundValue = 0;
                            if (set.GetValue(chainage, out foundValue))
                            {
                                var pfsInitValue = new ADInitialConditionPfs(_mhydroRootPfs);
                                pfsInitValue.BranchName = branchName;
                                pfsInitValue.Chainage = chainage;
                                pfsInitValue.ComponentID = pfsComponent.ObjectID;
                                pfsInitValue.InitValue = foundValue;
                                _mhydroRootPfs.ADInitialConditionList.Add(pfsInitValue);
                            }
                        }
                    }
                }
            }

            // The global dispersion values are written straight onto the dispersion list's own
            // properties rather than added as an entry. Without a global value, the existing
            // settings stay as they are.
            if (adComponentData.DispersionParameters.HasGlobalValue)
            {
                _mhydroRootPfs.ADDispersionList.DispersionFactor = adComponentData.DispersionParameters.GlobalValue.Factor;
                _mhydroRootPfs.ADDispersionList.Exp = adComponentData.DispersionParameters.GlobalValue.Exponent;
                _mhydroRootPfs.ADDispersionList.MinDispCoef = adComponentData.DispersionParameters.GlobalValue.MinimumCoefficient;
                _mhydroRootPfs.ADDispersionList.MaxDispCoef = adComponentData.DispersionParameters.GlobalValue.MaximumCoefficient;
            }

            // Local dispersion is not tied to a component. It becomes one entry per branch and
            // chainage, holding factor, exponent and the minimum and maximum coefficients.
            foreach (NetworkReachDataSet<ADDispersionParameters> set in adComponentData.DispersionParameters.ReachData)
            {
                string branchName;
                if (!downCaseReachNames.TryGetValue(set.ReachId.ToLower(), out branchName))
                {
                    if (set.Chainages.Count > 0)
                        _WriteMessage(DiagnosticsHandler.MessageType.Warning, String.Format(Properties.Resources.ImportADParameter_Dispersion, set.ReachId));
                }
                else
                {
                    foreach (double chainage in set.Chainages)
                    {
                        // foundValue is only read when GetValue returns true.
                        ADDispersionParameters foundValue = null;
                        if (set.GetValue(chainage, out foundValue))
                        {
                            var pfsDispersion = new ADDispersionPfs(_mhydroRootPfs);
                            pfsDispersion.BranchName = branchName;
                            pfsDispersion.Chainage = chainage;
                            pfsDispersion.DispFactor = foundValue.Factor;
                            pfsDispersion.Exp = foundValue.Exponent;
                            pfsDispersion.MinDispCoef = foundValue.MinimumCoefficient;
                            pfsDispersion.MaxDispCoef = foundValue.MaximumCoefficient;
                            _mhydroRootPfs.ADDispersionList.Add(pfsDispersion);
                        }
                    }
                }
            }

            // Each additional output flag is copied one to one onto the matching AD
            // additional-results setting. This runs even when there are no components.
            _mhydroRootPfs.ADAdditionalResults.TotalMassNo = adComponentData.AdditionalOutput.MassTotal;
            _mhydroRootPfs.ADAdditionalResults.GridMassNo = adComponentData.AdditionalOutput.Mass;
            _mhydroRootPfs.ADAdditionalResults.TotalMassErrNo = adComponentData.AdditionalOutput.MassBalanceTotal;
            _mhydroRootPfs.ADAdditionalResults.TotalAccMassErrNo = adComponentData.AdditionalOutput.MassBalanceTotalAccumulated;
            _mhydroRootPfs.ADAdditionalResults.GridMassErrNo = adComponentData.AdditionalOutput.MassBalance;
            _mhydroRootPfs.ADAdditionalResults.GridAccMassErrNo = adComponentData.AdditionalOutput.MassBalanceAccumulated;
            _mhydroRootPfs.ADAdditionalResults.TotalOrderDecay = adComponentData.AdditionalOutput.DecayTotal;
            _mhydroRootPfs.ADAdditionalResults.TotalAccOrderDecNo = adComponentData.AdditionalOutput.DecayTotalAccumulated;
            _mhydroRootPfs.ADAdditionalResults.GridOrderDecay = adComponentData.AdditionalOutput.Decay;
            _mhydroRootPfs.ADAdditionalResults.GridAccOrderDecNo = adComponentData.AdditionalOutput.DecayAccumulated;
        }

        /// <summary>
        /// Import an Advection Dispersion M11 file to MHydro
        /// </summary>
        /// <param name="filePath">Path to ad11 file</param>
        /// <param name="message">Possible error message</param>
        /// <returns>True if succesful</returns>
        public bool Import_ADFile(string filePath, out string message)
        {
            // success starts false, so both an exception and any collected diagnostics leave the
            // result false.
            bool success = false;
            message = String.Empty;
            try
            {
                // The list is cleared first so that messages from an earlier import do not make
                // this import count as failed.
                _diagnosticMessageList.Clear();
                Import_ADFile(new FilePath(filePath), new Diagnostics());
                // Any entry left in _diagnosticMessageList, whatever its kind, makes the result
                // false.
                success = _diagnosticMessageList.Count == 0;
                message = _GetDiagnosticsAsString();
            }
            catch (Exception e)
            {
                // On an exception, message holds only the exception text, not the collected
                // diagnostics.
                message = e.Message;
            }
            return success;
        }

        /// <summary>
        /// Import a Rainfall Runoff M11 file to MHydro
        /// </summary>
        /// <param name="filePath">Path to the rr11 file</param>
        /// <param name="message">Possible error message</param>
        /// <returns>True if succesful</returns>
        public bool Import_RRFile(string filePath, out string message)
        {
            // Same pattern as Import_ADFile: false unless the overload completes and the
            // diagnostics list stays empty.
            bool success = false;
            message = String.Empty;
            try
            {
                // Clearing here keeps earlier messages from counting against this import.
                _diagnosticMessageList.Clear();
                Import_RRFile(new FilePath(filePath), new Diagnostics());
                success = _diagnosticMessageList.Count == 0;
                message = _GetDiagnosticsAsString();
            }
            catch (Exception e)
            {
                // On an exception the exception text replaces any diagnostics text, and the result
                // stays false.
                message = e.Message;
            }
            return success;
        }

        /// <summary>
        /// Start the importing of all the options for an M11 file
        /// </summary>
        private void Import_Modules_And_M11InputFiles()
        {
            // Marks the setup as a Mike11 simulation before the module flags are copied.
            _mhydroRootPfs.Simulation.Type = EnumSimulationType.Mike11;

            //Modules usage
            _mhydroRootPfs.Simulation11.Hydrodynamic = _mhydroRootPfs.Simulation11.Hydrodynamic_Sim = _mike1DData.UseHD;
            // A null description is stored as an empty string.
            _mhydroRootPfs.SimulationDesc.Description = string.IsNullOrEmpty(_mike1DData.Description) ? string.Empty : _mike1DData.Description;
            // Each module flag (AD, water quality, RR, data assimilation) sets both its data flag
            // and its simulation flag to the same value.
            _mhydroRootPfs.Simulation11.IncludeAD_Data = _mike1DData.UseAD;
            _mhydroRootPfs.Simulation11.IncludeAD_Sim = _mike1DData.UseAD;
            _mhydroRootPfs.Simulation11.IncludeWQ_Data = _mike1DData.UseEL;
            _mhydroRootPfs.Simulation11.IncludeWQ_Sim = _mike1DData.UseEL;
            _mhydroRootPfs.Simulation11.RR_Data = _mike1DData.UseRR;
            _mhydroRootPfs.Simulation11.RR_Sim = _mike1DData.UseRR;
            _mhydroRootPfs.Simulation11.IncludeAssimilation_Data = _mike1DData.UseDA;
            _mhydroRootPfs.Simulation11.IncludeAssimilation_Sim = _mike1DData.UseDA;

            //Cross sections
            if (_mike1DData.CrossSectionsFilePath != null)
            {
                // The path is only set when the model has one. Otherwise any path already in the
                // setup is kept.
                _mhydroRootPfs.CrossSectionList.FilePath = _mike1DData.CrossSectionsFilePath.FullFilePath;                
            }

            // The load runs whenever branches exist, whether or not a path was set just above.
            if (_mhydroRootPfs.BranchList.Count > 0)
            {
                //In case of no branches, then the cross-sections are loaded correctly on the Simulation Tab, where they can be seen
                _mhydroRootPfs.CrossSectionList.LoadFromFile();
            }

            //RR results
            if (_mike1DData.RainfallRunoffResultDataFilePath != null)
            {
                // The RR result file is recorded whenever one is given. Decoupling is only ever
                // switched on here and is never reset to false.
                _mhydroRootPfs.DecoupledSim.RR_ResultFile = _mike1DData.RainfallRunoffResultDataFilePath.FullFilePath;
                if (!_mike1DData.UseRR)
                {
                    //We want to only use results, so we do not run the RR module but instead import only the results from the RR module, in
                    //the coupled simulation.
                    _mhydroRootPfs.DecoupledSim.DecoupleRR_HD = true;
                }
            }
        }

        /// <summary>
        /// Start the importing of the simulation period and time stepping
        /// </summary>
        private void Import_SimulationPeriod_And_TimeStepping()
        {
            //Simulation period
            _mhydroRootPfs.SimulationPeriod.StartTime = _mike1DData.SimulationStart;
            // The rest of this method reads the time step unit code from additional data and
            // converts the constant or adaptive step lengths into that unit.
            _mhydroRootPfs.SimulationPeriod.EndTime = _mike1DData.SimulationEnd;

            // The unit code is stored as additional data and parsed from its string form. If it is
            // missing, not an integer or outside 0 to 3, no step lengths are written by the first
            // switch.
            object obj = _mike1DData.GetAdditionalData("M11TimestepUnitInt");
            int intUnit = 0;
            if (obj != null && int.TryParse(obj.ToString(), out intUnit))
            {
                // Codes 0, 1, 2 and 3 select days, hours, minutes and seconds. Constant stepping
                // sets LengthType and TimeStep, while adaptive stepping sets Unit, Minimum and
                // Maximum. Tabular stepping writes nothing here.
                switch (intUnit)
                {
                    case 0:
                        //Initial Time Step
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Constant)
                        {
                            _mhydroRootPfs.SimulationTimeStep.LengthType = EnumSimulationTimeStepLengthType_RR.Day;
                            // Example: a 12-hour initial step is stored as 0.5 with the unit set
                            // to days.
                            _mhydroRootPfs.SimulationTimeStep.TimeStep = _mike1DData.TimeStepping.InitialTimeStep.TotalDays;
                        }
                        //Adaptive
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Adaptive)
                        {
                            _mhydroRootPfs.SimulationTimeStep.Unit = EnumSimulationTimeStepLengthType_RR.Day;
                            _mhydroRootPfs.SimulationTimeStep.Minimum = _mike1DData.TimeStepping.DtMin.TotalDays;
                            _mhydroRootPfs.SimulationTimeStep.Maximum = _mike1DData.TimeStepping.DtMax.TotalDays;
                        }
                        break;
                    case 1:
                        //Initial Time Step
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Constant)
                        {
                            _mhydroRootPfs.SimulationTimeStep.LengthType = EnumSimulationTimeStepLengthType_RR.Hour;
                            // Example: a 30-minute initial step under code 1 is stored as 0.5
                            // hours.
                            _mhydroRootPfs.SimulationTimeStep.TimeStep = _mike1DData.TimeStepping.InitialTimeStep.TotalHours;
                        }
                        //Adaptive
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Adaptive)
                        {
                            _mhydroRootPfs.SimulationTimeStep.Unit = EnumSimulationTimeStepLengthType_RR.Hour;
                            // Example: DtMin of 90 seconds and DtMax of 2 hours become 0.025 and 2
                            // hours.
                            _mhydroRootPfs.SimulationTimeStep.Minimum = _mike1DData.TimeStepping.DtMin.TotalHours;
                            _mhydroRootPfs.SimulationTimeStep.Maximum = _mike1DData.TimeStepping.DtMax.TotalHours;
                        }
                        break;
                    case 2:
                        //Initial Time Step
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Constant)
                        {
                            _mhydroRootPfs.SimulationTimeStep.LengthType = EnumSimulationTimeStepLengthType_RR.Minute;
                            // Example: an initial step of 2 minutes 30 seconds is stored as 2.5
                            // minutes.
                            _mhydroRootPfs.SimulationTimeStep.TimeStep = _mike1DData.TimeStepping.InitialTimeStep.TotalMinutes;
                        }
                        //Adaptive
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Adaptive)
                        {
                            _mhydroRootPfs.SimulationTimeStep.Unit = EnumSimulationTimeStepLengthType_RR.Minute;
                            _mhydroRootPfs.SimulationTimeStep.Minimum = _mike1DData.TimeStepping.DtMin.TotalMinutes;
                            _mhydroRootPfs.SimulationTimeStep.Maximum = _mike1DData.TimeStepping.DtMax.TotalMinutes;
                        }
                        break;
                    case 3:
                        //Initial Time Step
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Constant)
                        {
                            _mhydroRootPfs.SimulationTimeStep.LengthType = EnumSimulationTimeStepLengthType_RR.Second;
                            // Fractions of a second are kept, since TotalSeconds is a double.
                            _mhydroRootPfs.SimulationTimeStep.TimeStep = _mike1DData.TimeStepping.InitialTimeStep.TotalSeconds;
                        }
                        //Adaptive
                        if (_mike1DData.TimeStepping.Type == TimeSteppingType.Adaptive)
                        {
                            _mhydroRootPfs.SimulationTimeStep.Unit = EnumSimulationTimeStepLengthType_RR.Second;
                            _mhydroRootPfs.SimulationTimeStep.Minimum = _mike1DData.TimeStepping.DtMin.TotalSeconds;
                            _mhydroRootPfs.SimulationTimeStep.Maximum = _mike1DData.TimeStepping.DtMax.TotalSeconds;
                        }
                        break;
                }
            }

            // This switch sets the step type no matter what unit code was found. Any type other
            // than constant, tabular or adaptive throws and ends the import.
            switch (_mike1DData.TimeStepping.Type)
            {
                case TimeSteppingType.Constant:
                    _mhydroRootPfs.SimulationTimeStep.Type = EnumSimulationTimeStepType.Constant;
                    break;
                case TimeSteppingType.Tabular:
                    _mhydroRootPfs.SimulationTimeStep.Type = EnumSimulationTimeStepType.FromFile;
                    // The step file selection is only set when a name is given and File.Exists
                    // finds it, with relative names resolved against the current directory.
                    // Otherwise TimeStepFile keeps its previous value.
                    if(!string.IsNullOrEmpty(_mike1DData.TimeStepping.TabulatedTSFilename) && File.Exists(_mike1DData.TimeStepping.TabulatedTSFilename))
                        _mhydroRootPfs.SimulationTimeStep.TimeStepFile = new LannolorSeDfsSelection(_mike1DData.TimeStepping.TabulatedTSFilename, new [] {_mike1DData.TimeStepping.ItemNo});
                    break;
                case TimeSteppingType.Adaptive:
                    _mhydroRootPfs.SimulationTimeStep.Type = EnumSimulationTimeStepType.Adaptive;
                    // Each adaptive check flag and its limit are copied one to one: boundary
                    // relative change, discharge change, relative discharge change, water level
                    // change, relative water level change, and the HD and AD Courant numbers.
                    _mhydroRootPfs.SimulationTimeStep.UseResidBC_BC = _mike1DData.TimeStepping.PerformBoundaryCheck;
                    _mhydroRootPfs.SimulationTimeStep.ResidBC_BC = _mike1DData.TimeStepping.BoundaryMaxRelativeChange;
                    _mhydroRootPfs.SimulationTimeStep.ForBC = _mike1DData.TimeStepping.BoundaryMaxRelativeChangeLimit;
                    _mhydroRootPfs.SimulationTimeStep.UseDelQ = _mike1DData.TimeStepping.PerformDischargeCheck;
                    _mhydroRootPfs.SimulationTimeStep.DelQ = _mike1DData.TimeStepping.DischargeMaxChange;
                    _mhydroRootPfs.SimulationTimeStep.UseDelQ_Q = _mike1DData.TimeStepping.PerformDischargeRelativeCheck;
                    _mhydroRootPfs.SimulationTimeStep.DelQ_Q = _mike1DData.TimeStepping.DischargeMaxRelativeChange;
                    _mhydroRootPfs.SimulationTimeStep.ForQ = _mike1DData.TimeStepping.DischargeMaxRelativeChangeLimit;
                    _mhydroRootPfs.SimulationTimeStep.UseDelH = _mike1DData.TimeStepping.PerformWaterLevelCheck;
                    _mhydroRootPfs.SimulationTimeStep.DelH = _mike1DData.TimeStepping.WaterLevelMaxChange;
                    _mhydroRootPfs.SimulationTimeStep.UseDelH_H = _mike1DData.TimeStepping.PerformWaterLevelRelativeCheck;
                    _mhydroRootPfs.SimulationTimeStep.DelH_H = _mike1DData.TimeStepping.WaterLevelMaxRelativeChange;
                    _mhydroRootPfs.SimulationTimeStep.ForH = _mike1DData.TimeStepping.WaterLevelMaxRelativeChangeLimit;
                    _mhydroRootPfs.SimulationTimeStep.UseCourantHD = _mike1DData.TimeStepping.PerformCourantHDCheck;
                    _mhydroRootPfs.SimulationTimeStep.CourantHD = _mike1DData.TimeStepping.CourantHDMax;
                    _mhydroRootPfs.SimulationTimeStep.UseCourantAD = _mike1DData.TimeStepping.PerformCourantADCheck;
                    _mhydroRootPfs.SimulationTimeStep.CourantAD = _mike1DData.TimeStepping.CourantADMax;
                    break;
                default:
                    throw new Exception("Unsupported time step type");
            }

            // The RR time step multiplier is only copied when RR data exists, whatever the time
            // stepping type.
            if (_mike1DData.RainfallRunoffData != null)
            {
                _mhydroRootPfs.SimulationTimeStep.TimeStepMultiplierRR = _mike1DData.RainfallRunoffData.TimeStepMultiplier;
            }
        }

        /// <summary>
        /// Start the importing of the initial conditions, hotstart files and result outputs
        /// </summary>
        private void Import_InitialConditions()
        {
            //HD initial conditions
            if (_mike1DData.HDParameters != null)
            {
                // A steady-state start sets the global initial-condition type to Steady. Otherwise
                // it is per branch and chainage.
                if (_mike1DData.HDParameters.InitialConditions.UseSteadyStateSolution)
                {
                    _mhydroRootPfs.HdInitialConditionList.GlobalValueType = EnumGlobalValueType.Steady;
                }
                else
                {
                    _mhydroRootPfs.HdInitialConditionList.GlobalValueType = EnumGlobalValueType.PerBranchAndChainage;
                }

                // The local-value and hotstart switches are copied on their own and do not depend
                // on the global type chosen above.
                _mhydroRootPfs.HdInitialConditionList.UseLocalValue = _mike1DData.HDParameters.InitialConditions.UseParameterSolution;
                _mhydroRootPfs.HdInitialConditionList.UseHotStartSolution = _mike1DData.HDParameters.InitialConditions.UseHotStartSolution;
                // Each hotstart is appended with its own date and UseSimStart set to false. The
                // list is not cleared first, so a second call adds the entries again.
                foreach (HotstartInfo info in _mike1DData.HDParameters.InitialConditions.HotstartInfos)
                {
                    _mhydroRootPfs.HdInitialConditionList.HotstartList.Add(new HotstartPfs(_mhydroRootPfs) {HotstartDate = info.Time, UseSimStart = false, HotstartFile = info.FileName.FullFilePath});
                }
            }

            //RR initial conditions
            if (_mike1DData.RainfallRunoffData != null)
            {
                // RR hotstarts are switched on only when at least one hotstart exists. They are
                // appended in the same way as the HD hotstarts.
                if (_mike1DData.RainfallRunoffData.Parameters.HotstartInfos.Count > 0)
                {
                    _mhydroRootPfs.RRHotstartFiles.UseHotstartFiles = true;
                    foreach (HotstartInfo info in _mike1DData.RainfallRunoffData.Parameters.HotstartInfos)
                    {
                        _mhydroRootPfs.RRHotstartFiles.HotstartList.Add(new HotstartPfs(_mhydroRootPfs) { HotstartDate = info.Time, UseSimStart = false, HotstartFile = info.FileName.FullFilePath });
                    }
                }
                else
                {
                    // With RR data but no hotstarts, the flag is explicitly turned off.
                    _mhydroRootPfs.RRHotstartFiles.UseHotstartFiles = false;
                }
            }
        }

        /// <summary>
        /// Copies the HD, AD and RR default result specifications into the setup's result settings,
        /// keeping file names only and switching them to .res1d.
        /// </summary>
        private void Import_Results()
        {
            _mhydroRootPfs.ResultPfs.UseDefaultResultFolder = true; //We always have just a single specification for each quantity
            // Custom names are used because each file name comes from the model's own result
            // specification.
            _mhydroRootPfs.ResultPfs.UseDefaultNames = false;

            foreach (ResultSpecification spec in _mike1DData.ResultSpecifications)
            {
                //Create file name from give file name, strip out path
                string resultPath = spec.Connection.FilePath.Path;
                // Only the file name is kept, and its extension is replaced. Example: a path
                // ending in "run.res11" becomes "run.res1d".
                string resultName = Path.GetFileName(resultPath);
                resultName = Path.ChangeExtension(resultName, ".res1d");

                // The frequency is copied as a count. Its meaning comes from the unit chosen next.
                int frequency = spec.StoringFrequency;
                EnumResultUnit resultUnit;

                // A frequency type not listed below falls back to seconds.
                switch (spec.StoringFrequencyType)
                {
                    case StoringFrequencyUnitTypes.Seconds:
                        resultUnit = EnumResultUnit.Second;
                        break;
                    case StoringFrequencyUnitTypes.Minutes:
                        resultUnit = EnumResultUnit.Minute;
                        break;
                    case StoringFrequencyUnitTypes.Hours:
                        resultUnit = EnumResultUnit.Hour;
                        break;
                    case StoringFrequencyUnitTypes.Days:
                        resultUnit = EnumResultUnit.Day;
                        break;
                    case StoringFrequencyUnitTypes.TimeSteps:
                        resultUnit = EnumResultUnit.TimeStep;
                        break;
                    default:
                        resultUnit = EnumResultUnit.Second;
                        break;
                }

                // Only these three IDs are used, and every other specification is ignored. If two
                // specifications share an ID, the later one overwrites the earlier.
                if (spec.ID == "DefaultHDResults")
                {
                    _mhydroRootPfs.ResultPfs.ResultsFileName = resultName;
                    _mhydroRootPfs.ResultPfs.ResultFrequency = frequency;
                    _mhydroRootPfs.ResultPfs.ResultUnit = resultUnit;
                }
                else if (spec.ID == "DefaultADResults")
                {
                    _mhydroRootPfs.ResultPfs.ADResultsFileName = resultName;
                    _mhydroRootPfs.ResultPfs.ADResultFrequency = frequency;
                    _mhydroRootPfs.ResultPfs.ADResultUnit = resultUnit;
                }
                else if (spec.ID == "DefaultRRResults")
                {
                    _mhydroRootPfs.ResultPfs.RRResultsFileName = resultName;
                    _mhydroRootPfs.ResultPfs.RRResultFrequency = frequency;
                    _mhydroRootPfs.ResultPfs.RRResultUnit = resultUnit;
                }
            }
        }

        /// <summary>
        /// General structures become Regime. Every other value is cast through its integer value,
        /// so the result depends on the two enums sharing numeric values, and a value with no
        /// matching StructType member still casts to an unnamed enum value.
        /// </summary>
        private StructType ConvertStructureType(StructureTypes structureType)
        {
            if (structureType == StructureTypes.General)
                return StructType.Regime;

            return (StructType) (int) structureType;
        }
    }
}
