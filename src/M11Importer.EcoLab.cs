/*
 * Imports an EcoLab setup into the water quality river model of the root setup. Import_EcoLabFile
 * builds a connection to the file and replaces the EcoLab and AD component data on _mike1DData. It
 * opens a bridge that fills that data, then calls Import_EcoLabData. Import_EcoLabData reads only
 * the first EcoLab model and maps its components, constants, forcings and output lists onto a new
 * WQRiverModel, matching EcoLab ids against variables read from the template file. Diagnostics
 * gathered along the way become the returned message, and any non-empty message makes the import
 * report failure.
 */
using System;
using System.Windows.Forms;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using System.IO;
using LANNOLOR.DHIfl;
using LANNOLOR.MHydro.Data.WQ;
using LANNOLOR.MHydro.Data.WQ.WQModel;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.EcoLabDataAccess;
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        #region EcoLab
        /// <summary>
        /// Returns true only when no exception is thrown and the diagnostics text is empty. On an
        /// exception, message holds the exception text, a blank line, then the diagnostics gathered
        /// so far.
        /// </summary>
        public bool Import_EcoLabFile(string strEcoLab, out string message)
        {
            Diagnostics diagnostics = new Diagnostics();
            try
            {
                var connection = new Connection
                {
                    BridgeName = "ecolab11",
                    FilePath = new FilePath(strEcoLab)
                };

                // New objects replace any EcoLab and AD component data already on _mike1DData, so
                // data from an earlier import is dropped. The bridge is given these same
                // instances, and Open fills them.
                _mike1DData.EcoLabData = new EcoLabData { Connection = connection };
                _mike1DData.ADComponentData = new ADComponentData();                 
                var ecoLab11Bridge = new EcoLab11Bridge(_mike1DData.EcoLabData,_mike1DData.ADComponentData) { FilePath = connection.FilePath };
                // Open must run before DisableEcoLab is read and before Import_EcoLabData, because
                // that method reads Models[0], the components and the AD initial values from the
                // data filled here.
                ecoLab11Bridge.Open(diagnostics);
                // Earlier messages are cleared after Open and before the issues of this import are
                // written out below.
                _diagnosticMessageList.Clear();

                _mhydroRootPfs.WQRiver.WQRiverData.DisableProcesses = ecoLab11Bridge.DisableEcoLab;
                
                Import_EcoLabData(diagnostics);

                // Issues are written first so that the summary and the message string built from
                // them include this import's diagnostics.
                _diagnosticHandler.WriteAllIssuesRecursive(diagnostics);
                _diagnosticHandler.WriteSkippedMessagesSummary();
                message = _GetDiagnosticsAsString();
            }
            catch (Exception ex)
            {
                message = ex.Message;
                message += "\n\n" + _GetDiagnosticsAsString();

                return false;
            }

            // Any text counts as failure, including text that holds no error. The model added by
            // Import_EcoLabData still stays on the setup.
            if (!string.IsNullOrEmpty(message))
                return false;

            return true;
        }

        private void Import_EcoLabData(Diagnostics diagnostics)
        {
            // Only the first model is imported. An empty Models list throws here, and the catch in
            // Import_EcoLabFile turns that into the returned message.
            EcoLabModel ecoModel = _mike1DData.EcoLabData.Models[0];
            _mhydroRootPfs.Simulation.Type = EnumSimulationType.Quality;

            // The integration method is compared as an integer. The values 1, 2 and 3 pick a
            // solution method, and any other value leaves the current SolutionMethod unchanged.
            switch ((int)ecoModel.IntegrationMethod)
            {
                case 1:
                    _mhydroRootPfs.WQRiver.WQRiverData.SolutionMethod = EnumSolutionMethod.ModifiedUpwind;
                    break;
                case 2:
                    _mhydroRootPfs.WQRiver.WQRiverData.SolutionMethod = EnumSolutionMethod.BackwardEuler;
                    break;
                case 3:
                    _mhydroRootPfs.WQRiver.WQRiverData.SolutionMethod = EnumSolutionMethod.Reactive;
                    break;
            }

            _mhydroRootPfs.WQRiver.WQRiverData.UpdateFrequency = ecoModel.UpdateTimeStepFrequency;
            
            var wqRivermodel = new WQRiverModel(_mhydroRootPfs);
            wqRivermodel.TemplateFileName = ecoModel.EcoLabTemplateFilePath.FullFilePath;
            var defaultTemplatesFolder = Path.Combine(LANNOLORConfigFiles.GetInstallationRoot(), @"MIKE Zero\Templates\Ecolab");
            // This is true only when the template's directory matches the installation's Ecolab
            // template folder exactly, under a case-sensitive compare. A different letter case or
            // a trailing separator gives false.
            wqRivermodel.TemplateFromDefaultTemplateFolder = string.Compare(Path.GetDirectoryName(wqRivermodel.TemplateFileName), defaultTemplatesFolder) == 0;

            // Every entry below is kept only if its EcoLabId equals some template variable's
            // EcoLabVariable. Find returns the first such variable, and entries with no match are
            // skipped silently.
            var wqVariableList = WQHelper.NewVariablesFromEcolabFile(wqRivermodel.TemplateFileName);

            foreach (var wqVar in ecoModel.Components)
            {
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverParam newWqParam = new WQRiverParam();
                newWqParam.Name = newWqVar.Name;
                newWqParam.Description = newWqVar.Description;
                newWqParam.Unit = newWqVar.Unit;
                // The global value comes from the template default, not from the EcoLab file. The
                // file's component values enter only through the local initial values below.
                newWqParam.FixedValue = newWqVar.DefaultValue;
                newWqParam.MinValue = newWqVar.MinValue;
                newWqParam.MaxValue = newWqVar.MaxValue;
                newWqParam.Factor = 1.0d;
                // Transport is true only for ADVECTION_DISPERSION in any letter case. Any other
                // text, or null, gives false.
                newWqParam.Transport = string.Equals(newWqVar.Transport, "ADVECTION_DISPERSION", StringComparison.InvariantCultureIgnoreCase);
                newWqParam.StateVariableType = newWqVar.StateVariableType;
                newWqParam.ID = wqVar.EcoLabId;

                wqRivermodel.InitStateVarGlobalList.Add(newWqParam);

                // AD Initial Values
                var adComponent = _mike1DData.ADComponentData.Components.Find(a => a.Id == newWqParam.Description);
                // The AD component is matched on the template variable's Description, not its
                // Name. When no component matches, the variable keeps only its global entry.
                if (adComponent != null)
                {
                    foreach (var reach in adComponent.InitialValues.ReachData)
                    {
                        // Each entry pairs a key with a segment held in Value. Every segment
                        // becomes one local entry on the reach, spanning its start to end
                        // chainage, with min and max taken from the template.
                        foreach (var segmentedValue in reach.ChainageSortedValues)
                        {
                            WQRiverParamLocation newWqVarLoc = new WQRiverParamLocation(_mhydroRootPfs);
                            newWqVarLoc.Name = newWqVar.Name;
                            newWqVarLoc.Factor = 1.0d;
                            newWqVarLoc.BranchName = reach.ReachId;
                            newWqVarLoc.IsSpan = segmentedValue.Value.IsSpan;
                            newWqVarLoc.Chainage = segmentedValue.Value.StartChainage;
                            newWqVarLoc.ToChainage = segmentedValue.Value.EndChainage;
                            newWqVarLoc.FixedValue = segmentedValue.Value.Value;
                            newWqVarLoc.MinValue = newWqVar.MinValue;
                            newWqVarLoc.MaxValue = newWqVar.MaxValue;

                            wqRivermodel.InitStateVarLocalList.Add(newWqVarLoc);
                        }
                    }
                }
            }

            // Each constant adds one global entry plus one local entry per segment of each reach.
            // Unlike components, these local values come straight from the constant's own Values.
            foreach (var con in ecoModel.Constants)
            {
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == con.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverConstantParam newWqParam = new WQRiverConstantParam();
                newWqParam.Name = newWqVar.Name;
                newWqParam.Description = newWqVar.Description;
                newWqParam.Unit = newWqVar.Unit;
                newWqParam.FixedValue = newWqVar.DefaultValue;
                newWqParam.MinValue = newWqVar.MinValue;
                newWqParam.MaxValue = newWqVar.MaxValue;
                newWqParam.Factor = 1.0d;
                newWqParam.ID = con.EcoLabId;
                newWqParam.BuildInID = con.BuildInId;
                newWqParam.UserSpecified = con.UserSpecified;
                newWqParam.Global = con.IsGlobal;
                newWqParam.Interpolate = con.Values.CanInterpolate;

                wqRivermodel.ConstantGlobalList.Add(newWqParam);

                foreach (var reach in con.Values.ReachData)
                {
                    foreach (var segmentedValue in reach.Values)
                    {
                        WQRiverParamLocation newWqVarLoc = new WQRiverParamLocation(_mhydroRootPfs);
                        newWqVarLoc.Name = newWqVar.Name;
                        newWqVarLoc.Factor = 1.0d;
                        newWqVarLoc.BranchName = reach.ReachId;
                        newWqVarLoc.IsSpan = segmentedValue.IsSpan;
                        newWqVarLoc.Chainage = segmentedValue.StartChainage;
                        newWqVarLoc.ToChainage = segmentedValue.EndChainage;
                        newWqVarLoc.FixedValue = segmentedValue.Value;
                        newWqVarLoc.MinValue = newWqVar.MinValue;
                        newWqVarLoc.MaxValue = newWqVar.MaxValue;

                        wqRivermodel.ConstantLocalList.Add(newWqVarLoc);
                    }
                }
            }

            foreach (var force in ecoModel.Forcings)
            {
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == force.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverForcingParam newWqParam = new WQRiverForcingParam();
                newWqParam.Name = newWqVar.Name;
                newWqParam.Description = newWqVar.Description;
                newWqParam.Unit = newWqVar.Unit;
                newWqParam.MinValue = newWqVar.MinValue;
                newWqParam.MaxValue = newWqVar.MaxValue;
                newWqParam.Factor = 1.0d;
                // A forcing's fixed value comes from the file's ConstantValue, not from the
                // template default used for components and constants.
                newWqParam.FixedValue = force.ConstantValue;

                // A time type other than Timeseries or Constant leaves ParamType at whatever
                // WQRiverForcingParam starts with.
                if (force.Timetype == EcoLabForcing.TimeTypes.Timeseries)
                    newWqParam.ParamType = WQParam.EnumParamType.Dfs0TimeSeries;
                else if (force.Timetype == EcoLabForcing.TimeTypes.Constant)
                    newWqParam.ParamType = WQParam.EnumParamType.Constant;

                // DataFile is set only when a file name is present. The item number is copied in
                // either case.
                if (!string.IsNullOrEmpty(force.TsFileName.FileName))
                {
                    newWqParam.DataFile = force.TsFileName.FullFilePath;
                }
                newWqParam.DataFileItemNo = force.TsItemNumber;

                newWqParam.ID = force.EcoLabId;
                newWqParam.BuildInID = force.BuildInId;
                newWqParam.UserSpecified = force.UserSpecified;
                newWqParam.Global = force.IsGlobal;

                wqRivermodel.ForcingGlobalList.Add(newWqParam);
            }

            foreach (var wqVar in ecoModel.OutputAuxiliary)
            {
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar.EcoLabId);
                // Auxiliary and process outputs are skipped when the template variable has Output
                // unset. Derived outputs below need only a matching variable.
                if (newWqVar == null || !newWqVar.Output)
                    continue;

                WQRiverOutput newWqOutput = new WQRiverOutput();
                newWqOutput.Name = newWqVar.Name;
                newWqOutput.Description = newWqVar.Description;
                newWqOutput.Unit = newWqVar.Unit;
                newWqOutput.Selected = wqVar.Select;
                newWqOutput.ID = wqVar.EcoLabId;

                wqRivermodel.OutputAuxiliary.Add(newWqOutput);
            }

            foreach (var wqVar in ecoModel.OutputProcesses)
            {
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar.EcoLabId);
                if (newWqVar == null || !newWqVar.Output)
                    continue;

                WQRiverOutput newWqOutput = new WQRiverOutput();
                newWqOutput.Name = newWqVar.Name;
                newWqOutput.Description = newWqVar.Description;
                newWqOutput.Unit = newWqVar.Unit;
                newWqOutput.Selected = wqVar.Select;
                newWqOutput.ID = wqVar.EcoLabId;

                wqRivermodel.OutputProcesses.Add(newWqOutput);
            }

            foreach (var wqVar in ecoModel.OutputDerived)
            {
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverOutput newWqOutput = new WQRiverOutput();
                newWqOutput.Name = newWqVar.Name;
                newWqOutput.Description = newWqVar.Description;
                newWqOutput.Unit = newWqVar.Unit;
                newWqOutput.Selected = wqVar.Select;
                newWqOutput.ID = wqVar.EcoLabId;

                wqRivermodel.OutputDerived.Add(newWqOutput);
            }

            // The model is added only after all its lists are filled. The Clob string is then
            // rebuilt from the setup so that it includes the new model.
            _mhydroRootPfs.WQRiver.WQRiverData.WQRiverModelList.Add(wqRivermodel);
            //Force write clob
            _mhydroRootPfs.WQRiver.Clob = _mhydroRootPfs.WQRiver.GetClobString();
        }
        #endregion
    }
}
