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
        /// Returns true only when no exception occurred and the diagnostics text is empty, so any
        /// reported issue, even a warning, makes the import count as failed.
        /// </summary>
        public bool Import_EcoLabFile(string strEcoLab, out string message)
        {
            LANNOLOR.Mike1D.Generic.Diagnostics a1Diagnostics = new Diagnostics();
            try
            {
                var conn1 = new Connection
                {
                    BridgeName = "ecolab11",
                    FilePath = new FilePath(strEcoLab)
                };

                _mike1DData.EcoLabData = new LANNOLOR.Mike1D.EcoLabDataAccess.EcoLabData { Connection = conn1 };
                _mike1DData.ADComponentData = new LANNOLOR.Mike1D.ADDataAccess.ADComponentData();                 
                var ecoLab11Bridge = new EcoLab11Bridge(_mike1DData.EcoLabData,_mike1DData.ADComponentData) { FilePath = conn1.FilePath };
                ecoLab11Bridge.Open(a1Diagnostics);
                // Cleared after Open, so messages gathered while opening the file are dropped from
                // this list before the data is mapped.
                _diagnosticMessageList.Clear();

                _mhydroRootPfs.WQRiver.WQRiverData.DisableProcesses = ecoLab11Bridge.DisableEcoLab;
                
                Import_EcoLabData(a1Diagnostics);

                // Issues are written after mapping so that problems raised in both opening and
                // mapping end up in the returned message.
                _diagnosticHandler.WriteAllIssuesRecursive(a1Diagnostics);
                _diagnosticHandler.WriteSkippedMessagesSummary();
                message = _GetDiagnosticsAsString();
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // The exception text comes first, followed by whatever diagnostics were gathered
                // before the failure.
                message += "\n\n" + _GetDiagnosticsAsString();

                return false;
            }

            if (!string.IsNullOrEmpty(message))
                return false;

            return true;
        }

        private void Import_EcoLabData(Diagnostics diagnostics)
        {
            // Only the first model in the file is imported; an empty Models list throws here and
            // is reported through the catch in Import_EcoLabFile.
            EcoLabModel ecoModel = _mike1DData.EcoLabData.Models[0];
            _mhydroRootPfs.Simulation.Type = EnumSimulationType.Quality;

            // Only values 1 to 3 are mapped; any other integration method leaves the project's
            // current solution method unchanged.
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
            // Installation root plus the fixed relative templates path, used only to decide
            // whether the template came from the default folder.
            var defaultTemplatesFolder = Path.Combine(LANNOLORConfigFiles.GetInstallationRoot(), @"MIKE Zero\Templates\Ecolab");
            // Plain ordinal comparison of the two folder strings, so a difference in case or a
            // trailing separator marks a template in the default folder as not from it.
            wqRivermodel.TemplateFromDefaultTemplateFolder = string.Compare(Path.GetDirectoryName(wqRivermodel.TemplateFileName), defaultTemplatesFolder) == 0;

            var wqVariableList = WQHelper.NewVariablesFromEcolabFile(wqRivermodel.TemplateFileName);

            foreach (var wqVar in ecoModel.Components)
            {
                var wqVar1 = wqVar;
                // Each component is matched to the template by its id; components with no match in
                // the template are skipped silently, with no diagnostic.
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar1.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverParam newWqVar1 = new WQRiverParam();
                newWqVar1.Name = newWqVar.Name;
                newWqVar1.Description = newWqVar.Description;
                newWqVar1.Unit = newWqVar.Unit;
                newWqVar1.FixedValue = newWqVar.DefaultValue;
                newWqVar1.MinValue = newWqVar.MinValue;
                newWqVar1.MaxValue = newWqVar.MaxValue;
                // Imported values are taken as given, so the scaling factor is always 1.
                newWqVar1.Factor = 1.0d;
                // Only the ADVECTION_DISPERSION transport keyword, ignoring case, makes the
                // variable transported; any other value means not transported.
                newWqVar1.Transport = string.Equals(newWqVar.Transport, "ADVECTION_DISPERSION", StringComparison.InvariantCultureIgnoreCase);
                newWqVar1.StateVariableType = newWqVar.StateVariableType;
                newWqVar1.ID = wqVar.EcoLabId;

                wqRivermodel.InitStateVarGlobalList.Add(newWqVar1);

                // AD Initial Values
                var adComponent = _mike1DData.ADComponentData.Components.Find(a => a.Id == newWqVar1.Description);
                if (adComponent != null)
                {
                    foreach (var reach in adComponent.InitialValues.ReachData)
                    {
                        // Each entry yields one local initial value per chainage point or span,
                        // keeping the template min and max limits.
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

            foreach (var con in ecoModel.Constants)
            {
                var wqVar1 = con;
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar1.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverConstantParam newWqVar1 = new WQRiverConstantParam();
                newWqVar1.Name = newWqVar.Name;
                newWqVar1.Description = newWqVar.Description;
                newWqVar1.Unit = newWqVar.Unit;
                newWqVar1.FixedValue = newWqVar.DefaultValue;
                newWqVar1.MinValue = newWqVar.MinValue;
                newWqVar1.MaxValue = newWqVar.MaxValue;
                newWqVar1.Factor = 1.0d;
                newWqVar1.ID = con.EcoLabId;
                newWqVar1.BuildInID = con.BuildInId;
                newWqVar1.UserSpecified = con.UserSpecified;
                newWqVar1.Global = con.IsGlobal;
                // The interpolation flag applies to the whole constant, not to each local value.
                newWqVar1.Interpolate = con.Values.CanInterpolate;

                wqRivermodel.ConstantGlobalList.Add(newWqVar1);

                // Local values are added for every reach even when the constant is marked global.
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
                var wqVar1 = force;
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar1.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverForcingParam newWqVar1 = new WQRiverForcingParam();
                newWqVar1.Name = newWqVar.Name;
                newWqVar1.Description = newWqVar.Description;
                newWqVar1.Unit = newWqVar.Unit;
                newWqVar1.MinValue = newWqVar.MinValue;
                newWqVar1.MaxValue = newWqVar.MaxValue;
                newWqVar1.Factor = 1.0d;
                // The constant value is kept even for time-series forcings, so switching the type
                // back to constant later still has a value.
                newWqVar1.FixedValue = wqVar1.ConstantValue;

                // Any other time type leaves ParamType at its default.
                if (wqVar1.Timetype == EcoLabForcing.TimeTypes.Timeseries)
                    newWqVar1.ParamType = WQParam.EnumParamType.Dfs0TimeSeries;
                else if (wqVar1.Timetype == EcoLabForcing.TimeTypes.Constant)
                    newWqVar1.ParamType = WQParam.EnumParamType.Constant;

                // The data file path is set only when a file name is given, but the item number is
                // always copied.
                if (!string.IsNullOrEmpty(wqVar1.TsFileName.FileName))
                {
                    newWqVar1.DataFile = wqVar1.TsFileName.FullFilePath;
                }
                newWqVar1.DataFileItemNo = wqVar1.TsItemNumber;

                newWqVar1.ID = wqVar1.EcoLabId;
                newWqVar1.BuildInID = wqVar1.BuildInId;
                newWqVar1.UserSpecified = wqVar1.UserSpecified;
                newWqVar1.Global = wqVar1.IsGlobal;

                wqRivermodel.ForcingGlobalList.Add(newWqVar1);
            }

            foreach (var wqVar in ecoModel.OutputAuxiliary)
            {
                var wqVar1 = wqVar;
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar1.EcoLabId);
                // Auxiliary and process outputs are imported only when the template marks the
                // variable as an output; derived outputs below skip that check.
                if (newWqVar == null || !newWqVar.Output)
                    continue;

                WQRiverOutput newWqVar1 = new WQRiverOutput();
                newWqVar1.Name = newWqVar.Name;
                newWqVar1.Description = newWqVar.Description;
                newWqVar1.Unit = newWqVar.Unit;
                newWqVar1.Selected = wqVar.Select;
                newWqVar1.ID = wqVar.EcoLabId;

                wqRivermodel.OutputAuxiliary.Add(newWqVar1);
            }

            foreach (var wqVar in ecoModel.OutputProcesses)
            {
                var wqVar1 = wqVar;
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar1.EcoLabId);
                if (newWqVar == null || !newWqVar.Output)
                    continue;

                WQRiverOutput newWqVar1 = new WQRiverOutput();
                newWqVar1.Name = newWqVar.Name;
                newWqVar1.Description = newWqVar.Description;
                newWqVar1.Unit = newWqVar.Unit;
                newWqVar1.Selected = wqVar.Select;
                newWqVar1.ID = wqVar.EcoLabId;

                wqRivermodel.OutputProcesses.Add(newWqVar1);
            }

            foreach (var wqVar in ecoModel.OutputDerived)
            {
                var wqVar1 = wqVar;
                var newWqVar = wqVariableList.Find(o => o.EcoLabVariable == wqVar1.EcoLabId);
                if (newWqVar == null)
                    continue;

                WQRiverOutput newWqVar1 = new WQRiverOutput();
                newWqVar1.Name = newWqVar.Name;
                newWqVar1.Description = newWqVar.Description;
                newWqVar1.Unit = newWqVar.Unit;
                newWqVar1.Selected = wqVar.Select;
                newWqVar1.ID = wqVar.EcoLabId;

                wqRivermodel.OutputDerived.Add(newWqVar1);
            }

            // The model is added only after all of its lists are filled.
            _mhydroRootPfs.WQRiver.WQRiverData.WQRiverModelList.Add(wqRivermodel);
            //Force write clob
            _mhydroRootPfs.WQRiver.Clob = _mhydroRootPfs.WQRiver.GetClobString();
        }
        #endregion
    }
}
