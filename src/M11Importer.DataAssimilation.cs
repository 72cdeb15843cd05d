/*
 * Copies the data-assimilation settings of a loaded 1D setup (`_mike1DData.DataAssimilationData`)
 * into the `_mhydroRootPfs` model tree, and does nothing when DA is switched off. It fills, in
 * this order: general parameters, error equations, measurements, standard deviations, boundary
 * perturbations, hot-start files and the additional HD/RR/AD outputs. The order matters because
 * measurements look up error equations by name, and boundaries look up standard deviations by
 * name, so those lists must already be filled. Integer codes from the source are mapped onto
 * enums, and names that cannot be resolved generally become `Guid.Empty` or stay unset. Only an
 * unresolvable boundary id is reported through the diagnostics.
 */
using System;

using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.MHydro.Data;
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.MHydro.Import.FromM11
{
	public partial class M11Importer
	{
		void _ImportDataAssimilation(Diagnostics daDiagnostics)
		{
			// Returns before touching anything, so an import without DA leaves every DA-related
			// setting in the root at its existing value.
			if (!_mike1DData.UseDA)
			{
				return;
			}
			// Both the data and the simulation include flags are turned on together whenever DA is
			// used.
			_mhydroRootPfs.SimulationModules.RiverPfs.IncludeAssimilation_Data = true;
			_mhydroRootPfs.SimulationModules.RiverPfs.IncludeAssimilation_Sim = true;

			DataAssimilationDataAccess daData = _mike1DData.DataAssimilationData;

			// turn on SWOFORM3 since Data Assimilation will not work with SWOFORM4!
			if (_mhydroRootPfs.SimulationModules.Type != EnumSimulationType.Dynamic1DFull)
			{
				_mhydroRootPfs.SimulationModules.Type = EnumSimulationType.Dynamic1DFull;
			}

			// `Update` 0 with `Method` 0 gives Generate, and `Update` 0 with any other method
			// gives RunSim. `Update` 1 gives Run, and any other `Update` value leaves `Mode` as it
			// was.
			switch (daData.Update)
			{
				case 0:
					// NONE,SYSTEM,BOUNDARY or STATE
					if (daData.Method == 0)  //NONE
					{
						_mhydroRootPfs.DAGeneralParameters.Mode = EnumDataAssimitionMode.Generate;
					}
					else
					{
						_mhydroRootPfs.DAGeneralParameters.Mode = EnumDataAssimitionMode.RunSim;
					}

					break;

				case 1:							// KF Assimilation (previously known as Simulation)
					_mhydroRootPfs.DAGeneralParameters.Mode = EnumDataAssimitionMode.Run;
					break;
			}

			_mhydroRootPfs.DAGeneralParameters.FirstUpdateStep = daData.FirstTimeStep;
			_mhydroRootPfs.DAGeneralParameters.EnsembleSize = daData.EnsembleSize;
			_mhydroRootPfs.DAGeneralParameters.TOF = daData.ForecastTime;
			// Only code 0 selects Autoregressive; every other value, such as 1 or 2, becomes
			// Naive.
			_mhydroRootPfs.DAGeneralParameters.ForecastType = daData.ForecastType == 0 ? EnumDAForecastType.Autoregressive : EnumDAForecastType.Naive;

			DAExtension.GetComponentIdList(_mhydroRootPfs);

			foreach (ErrorEquation errorEquation in daData.ErrorEquations)
			{
				// Each error equation becomes one `DAEquationPfs`, and its parameters are appended
				// below in source order.
				DAEquationPfs DAEquation = new DAEquationPfs(_mhydroRootPfs);

				DAEquation.Equation = errorEquation.Equation;
				DAEquation.From = errorEquation.StartTime;
				DAEquation.To = errorEquation.EndTime;
				DAEquation.Name = errorEquation.Name;

				//now for the parameters
				for (int i = 0; i < errorEquation.ParamenterList.Count; i++)
				{
					EquationParameter eqPara = errorEquation.ParamenterList[i];

					DAEquationParameterPfs pPara = new DAEquationParameterPfs(_mhydroRootPfs);
					pPara.EnableUndo(true);
					pPara.Name = eqPara.Name;
					// The integer type is cast straight to the enum, so a value outside the three
					// handled cases falls through the switch with only the name set.
					pPara.Type = (EquationParameterType)eqPara.Type;
					switch (pPara.Type)
					{
						case EquationParameterType.Constant:
							pPara.Value = eqPara.Value;
							pPara.MaxValue = eqPara.Max;
							pPara.MinValue = eqPara.Min;
							// A method code of 1 marks the parameter as estimated; any other code
							// leaves it fixed at `Value`.
							pPara.Estimated = eqPara.Method == 1;
							break;

						case EquationParameterType.TimeVariable:
							// Without a file name, no time series is attached and `TSfile` keeps
							// its default.
							if (eqPara.FileName != null)
							{
								pPara.TSfile = new LannolorSeDfsSelection(eqPara.FileName.FullFilePath,
																	new[] { eqPara.ItemNumber }, _mhydroRootPfs);
							}
							break;

						case EquationParameterType.TimeVariable1D:
							// `VariableName` 0 is discharge and 1 is water level. Any other code
							// is treated as a generic component, resolved by name to the first
							// matching AD component, or `Guid.Empty` when none matches.
							if (eqPara.VariableName == 0)
							{
								pPara.Item = EnumDAUpdatedItem.Discharge;// flow;
							}
							else if (eqPara.VariableName == 1)
							{
								pPara.Item = EnumDAUpdatedItem.WaterLevel;// waterlevel;
							}
							else
							{
								pPara.Item = EnumDAUpdatedItem.Generic;
								var foundC = _mhydroRootPfs.ADComponentList.FindByName(eqPara.ComponentId);
								pPara.Component = (foundC.Length > 0) ? foundC[0].ObjectID : Guid.Empty;
							}
							if (eqPara.Location != null)
							{
								pPara.Chainage = eqPara.Location.Chainage;
								// Picks the first branch whose name matches case-insensitively and
								// whose chainage range accepts the location. For example, "RIVER1"
								// at 1500 matches branch "River1" only if 1500 is valid on it;
								// otherwise `BranchID` becomes `Guid.Empty`.
								var selBranch = _mhydroRootPfs.BranchList.Find(delegate(BranchPfs v)
								{
									return String.Compare(v.Name, eqPara.Location.ID, true) == 0
											&& v.ChainageMgr.IsValidChainage(eqPara.Location.Chainage);
								});
								pPara.BranchID = selBranch != null ? selBranch.ObjectID : Guid.Empty;
							}

							break;
					}
					// Reassigns the name set earlier so that a null source name is stored as an
					// empty string.
					pPara.Name = string.IsNullOrEmpty(eqPara.Name) ? string.Empty : eqPara.Name;

					DAEquation.DAEquationParameterList.Add(pPara);
				}
				// The equation is added to the root list here, which is what lets the measurement
				// loop find it by name through `ForecastModel`.
				_mhydroRootPfs.DAEquationList.Add(DAEquation);

				DAEquation.EnableUndo(true);
			}

			DAExtension.GetComponentEum2IdPairs(_mhydroRootPfs);

			for (int i = 0; i < daData.Measurements.Count; i++)
			{
				Measurement measurement = daData.Measurements[i];
				DAUpdateParameterPfs pPara = new DAUpdateParameterPfs(_mhydroRootPfs) {
					Name = measurement.ItemName,
					Chainage = measurement.Location.Chainage,

				};
				var selBranch = _mhydroRootPfs.BranchList.Find(delegate(BranchPfs v)
				{
				    return String.Compare(v.Name, measurement.Location.ID, true) == 0
				           && v.ChainageMgr.IsValidChainage(measurement.Location.Chainage);
				});
				pPara.BranchID = selBranch != null ? selBranch.ObjectID : Guid.Empty;
				// The shape is recalculated only when the branch resolves after `BranchID` is set;
				// with `Guid.Empty` it is skipped.
				if (pPara.Branch != null)
				{
				    pPara.ReCalculateShape();
				}

				if (measurement.FileName != null)
				{
					pPara.TSFile = new LannolorSeDfsSelection(measurement.FileName.FullFilePath,
														new[] { measurement.ItemNumber }, _mhydroRootPfs);
				}

				// The gain method code is cast directly to the distribution enum without range
				// checking.
				pPara.Distribution = (EnumDADistributionType)measurement.GainMethod;
				pPara.Amplitude = measurement.Amplitude;
				// The update reach is built around the observation point. With chainage 1000,
				// downstream distance 200 and upstream distance 300, `DSchainage` is 1200 and
				// `USchainage` is 700.
				pPara.DSchainage = measurement.Location.Chainage + measurement.DownstreamDistance;
				pPara.USchainage = measurement.Location.Chainage - measurement.UpstreamDistance;

				pPara.SoftStart = measurement.TimeStepCount;
				// The flag is inverted: limiting the observation to its reach means connected
				// branches are not used.
				pPara.ConnectedBranches = !measurement.LimitObservationToReach;
				// Type 0 is discharge and 1 is water level. Types 2 to 5 are generic, resolved to
				// the first AD component with that name. Other codes leave `UpdatedItem` at its
				// default.
				switch (measurement.Type)
				{
					case 0:
						pPara.UpdatedItem = EnumDAUpdatedItem.Discharge;
						break;
					case 1:
						pPara.UpdatedItem = EnumDAUpdatedItem.WaterLevel;
						break;
					case 2:
					case 3:
					case 4:
					case 5:
						pPara.UpdatedItem = EnumDAUpdatedItem.Generic;
						var foundC = _mhydroRootPfs.ADComponentList.FindByName(measurement.ComponentId);
						pPara.Component = (foundC.Length > 0) ? foundC[0].ObjectID : Guid.Empty;
						break;
				}

				pPara.ErrorForecast = measurement.ApplyErrorForecast != 0;
				// The forecast model is matched by name against the equations added above; with no
				// match, no equation is linked.
				var foundM = _mhydroRootPfs.DAEquationList.FindByName(measurement.ForecastModel);
				pPara.ForecastEquation = foundM.Length == 0 ? Guid.Empty : foundM[0].ObjectID; //must be set equal to error equation name
				// The raw deviation value is stored first and may be rescaled by the
				// deviation-type switch below.
				pPara.DeviationValue = measurement.DeviationValue;
				if (measurement.StdFileName != null)
				{
					pPara.DevTSFile = new LannolorSeDfsSelection(measurement.StdFileName.FullFilePath,
															new[] { measurement.StdItemNumber });
				}

				// For absolute deviations on generic items the value is multiplied by 1e6, so
				// 0.002 becomes 2000. For percentages, only values strictly between 0 and 1 are
				// treated as fractions and converted; 0, 1 and larger values are kept as given.
				switch (measurement.DeviationType)
				{
					case 0:
						pPara.DeviationType = EnumDADeviationType.Absolute;
						if (pPara.UpdatedItem == EnumDAUpdatedItem.Generic)
						{
							pPara.DeviationValue = measurement.DeviationValue * 1e6;
						}
						break;
					case 1:
						pPara.DeviationType = EnumDADeviationType.Percentage;
						//fraction
						if (pPara.DeviationValue < 1 && pPara.DeviationValue > 0)
						{
							pPara.DeviationValue *= ConvertFromFractionToPercent;
						}
						break;
					case 2:
						pPara.DeviationType = EnumDADeviationType.EstimatedFromPerturbation;
						break;
				}
				// A bound value is copied only when its flag is nonzero, so a disabled bound keeps
				// its default value.
				pPara.UseLowerBoundary = measurement.UseLowerBoundary != 0;
				if (pPara.UseLowerBoundary)
				{
					pPara.LowerBoundary = measurement.LowerBoundary;
				}
				pPara.UseUpperBoundary = measurement.UseUpperBoundary != 0;
				if (pPara.UseUpperBoundary)
				{
					pPara.UpperBoundary = measurement.UpperBoundary;
				}

				_mhydroRootPfs.DAUpdateParameterList.Add(pPara);

				pPara.EnableUndo(true);
			}

			#region Std. deviations
			// Each definition is read through `.Value`, and its `Id` becomes the name that
			// boundaries later use to find it.
			foreach (var stdDev in daData.StdDeviationDefinitions)
			{
				DAStandardDeviationPfs item = new DAStandardDeviationPfs(_mhydroRootPfs)
				{
					Name = stdDev.Value.Id
				};
				// The EUM type is matched against the predefined data types; without a match,
				// `DataTypeID` stays unset.
				int dataTypeIdx = DAStandardDeviationListPfs.PreDefinedDataTypes.FindIndex(dataType => stdDev.Value.EumType == dataType.Key);
				if (dataTypeIdx >= 0)
				{
					item.DataTypeID = DAStandardDeviationListPfs.PreDefinedDataTypes[dataTypeIdx].Value;
				}
				item.DeviationValue = stdDev.Value.DeviationValue;

				if (stdDev.Value.FileName != null)
				{
					item.DeviationTS = new LannolorSeDfsSelection(
						stdDev.Value.FileName.FullFilePath,
						new int[] { stdDev.Value.ItemNumber }
						);
				}
				switch (stdDev.Value.DeviationType)
				{
					case StdDevType.Absolute:
						item.DeviationType = EnumDADeviationType.Absolute;
						break;
					case StdDevType.Percentage:
						item.DeviationType = EnumDADeviationType.Percentage;
						// Unlike measurements, a percentage deviation here is always multiplied by
						// the conversion factor, whatever its size.
						item.DeviationValue *= ConvertFromFractionToPercent;
						break;
					case StdDevType.EstimatedFromPerturbation:
						item.DeviationType = EnumDADeviationType.EstimatedFromPerturbation;
						break;
				}
				item.UseUpper = stdDev.Value.UseHigher;
				if (item.UseUpper)
				{
					item.Max = stdDev.Value.Max;
				}
				item.UseLower = stdDev.Value.UseLower;
				if (item.UseLower)
				{
					item.Min = stdDev.Value.Min;
				}

				// Both regularisation times are divided by 3600, so a source value of 7200 is
				// stored as 2.0.
				item.RegTime = stdDev.Value.RegTime / 3600.0;
				item.RegTimeForecast = stdDev.Value.RegTimeForecast / 3600.0;

				// Standard deviations are added before the boundary loop so that `StdDevId`
				// lookups there can succeed.
				_mhydroRootPfs.DAStandardDeviationList.Add(item);
			}

			#endregion

			#region Map Boundaries as Update Parameters
			foreach (Boundary boundary in daData.Boundaries)
			{
				DAPerturbationParameterPfs pertParam = new DAPerturbationParameterPfs(_mhydroRootPfs);
				// A boundary with a null id keeps an unset name, and the later `NameID` lookups
				// compare against that unset name.
				if (boundary.Id != null)
				{
					string boundName;
					// The plain id is tried first. For lateral inflow, the id concatenated with
					// the component id is tried next, so id "B1" and component "X" give key "B1X".
					// If both fail, an error is logged and the parameter is still added without a
					// name.
					if (!DABoundaryIDToName.TryGetValue(boundary.Id, out boundName))
					{
						/* Data assimilation uses the boundary id, where MIKE 1D uses the name
						 * this is the fix in case the names are missing
						 */
						// Lateral inflow boundaries may be keyed by id plus component id. When that
						// combined key is also absent, the boundary is reported like any other.
						if (boundary.StatType == KFBoundaryType.LateralInflow && DABoundaryIDToName.TryGetValue(boundary.Id + boundary.ComponentId, out boundName))
						{
							pertParam.Name = boundName;
						}
						else
						{
							daDiagnostics.Error("GE_ERR_Generic", String.Format("Data Assimilation Boundary {0} not found {1}", boundary.Id, boundary.ComponentId != null ? String.Format("component: {0}", boundary.ComponentId) : ""));
						}

					}
					else
					{
						pertParam.Name = boundName;
					}
				}

				// `idx` is reused for the component, standard deviation and name lookups that
				// follow.
				int idx = 0;

				// `ApplyTo` is chosen by boundary kind. Several kinds also receive a fixed
				// `ItemComponent` identifier built from small integers, selected by comparing the
				// component id against known descriptions.
				switch (boundary.StatType)
				{
					case KFBoundaryType.Water_Level:
						pertParam.ApplyTo = EnumApplyPerturbationTo.BC_WATER_LEVEL;
						break;
					case KFBoundaryType.Discharge:
					case KFBoundaryType.Waterlevel_Discharge:
						pertParam.ApplyTo = EnumApplyPerturbationTo.BC_Q;
						break;
					case KFBoundaryType.Rating_Zero_Flow_Water_Level:
						pertParam.ApplyTo = EnumApplyPerturbationTo.BC_RATING;
						break;
					case KFBoundaryType.LateralInflow:
						// The component id is compared case-insensitively with the id of the
						// predefined SourceSink quantity; anything else is treated as discharge
						// intensity.
						if (StringComparer.OrdinalIgnoreCase.Equals(boundary.ComponentId, Quantity.Create(PredefinedQuantity.SourceSink).Id))
						{
							pertParam.ItemComponent = new Guid(2, 4, 1, new byte[8]);
							pertParam.ApplyTo = EnumApplyPerturbationTo.Lateral_Inflow_Source_Sink;
						}
						else
						{
							pertParam.ItemComponent = new Guid(1, 4, 1, new byte[8]);
							pertParam.ApplyTo = EnumApplyPerturbationTo.Lateral_Inflow_Disch_Intensity;
						}

						// A boundary named "GLOBAL WIND" overrides `ApplyTo` but keeps the
						// `ItemComponent` chosen just above.
						if (StringComparer.OrdinalIgnoreCase.Equals(pertParam.Name, "GLOBAL WIND"))
						{
							pertParam.ApplyTo = EnumApplyPerturbationTo.Catchment_from_Boundary;
						}
						break;
					case KFBoundaryType.RainWind:
						pertParam.ApplyTo = EnumApplyPerturbationTo.Meteorology;
						// Evaporation and temperature are recognised by their EUM descriptions;
						// any other component falls to the last identifier.
						if (StringComparer.OrdinalIgnoreCase.Equals(boundary.ComponentId, eumUtil.Description(eumItem.eumIEvaporation)))
						{
							pertParam.ItemComponent = new Guid(4, 4, 1, new byte[8]);
						}
						else if (StringComparer.OrdinalIgnoreCase.Equals(boundary.ComponentId, eumUtil.Description(eumItem.eumITemperature)))
						{
							pertParam.ItemComponent = new Guid(5, 4, 1, new byte[8]);
						}
						else
						{
							pertParam.ItemComponent = new Guid(8, 4, 1, new byte[8]);
						}
						break;
					case KFBoundaryType.Wind:
						pertParam.ApplyTo = EnumApplyPerturbationTo.Wind;
						// Only a component equal to the discharge description gets the first
						// identifier; every other value gets the second.
						if (StringComparer.OrdinalIgnoreCase.Equals(boundary.ComponentId, eumUtil.Description(eumItem.eumIDischarge)))
						{
							pertParam.ItemComponent = new Guid(6, 4, 1, new byte[8]);
						}
						else
						{  
							pertParam.ItemComponent = new Guid(7, 4, 1, new byte[8]);
						}
						break;
					case KFBoundaryType.ComponentOutflow:
					case KFBoundaryType.ComponentLateralInflow:
					case KFBoundaryType.ComponentConcentration:
					case KFBoundaryType.ComponentSourceSink:
						// The AD component is matched by exact, case-sensitive name. If none
						// matches, `ItemComponent` stays unset, but `ApplyTo` is still Component.
						idx = _mhydroRootPfs.ADComponentList.FindIndex(item => item.Name == boundary.ComponentId);
						if (idx >= 0)
						{
							pertParam.ItemComponent = _mhydroRootPfs.ADComponentList[idx].ObjectID;
						}
						pertParam.ApplyTo = EnumApplyPerturbationTo.Component;
						break;
				}

				string stdDevName = boundary.StdDevId;
				// The standard deviation is found by exact name among those imported above;
				// without a match, `StdDev` stays unset.
				idx = _mhydroRootPfs.DAStandardDeviationList.FindIndex(item => item.Name == stdDevName);
				if (idx >= 0)
				{
					pertParam.StdDev = _mhydroRootPfs.DAStandardDeviationList[idx].ObjectID;
				}

				// `NameID` is resolved against a different model list per kind. Lateral inflow
				// searches the wind-field velocity list and then the direction list by ID.
				// RainWind matches "catchment-component", so catchment "C1" with component "Rain"
				// must be named "C1-Rain". Wind matches the catchment name alone.
				switch (boundary.StatType)
				{
					case KFBoundaryType.Water_Level:
					case KFBoundaryType.Discharge:
					case KFBoundaryType.Rating_Zero_Flow_Water_Level:
					case KFBoundaryType.Waterlevel_Discharge:
					case KFBoundaryType.ComponentOutflow:
					case KFBoundaryType.ComponentLateralInflow:
					case KFBoundaryType.ComponentConcentration:
					case KFBoundaryType.ComponentSourceSink:
						idx = _mhydroRootPfs.BoundaryList.FindIndex(item => item.Name == pertParam.Name);
						if (idx >= 0)
						{
							pertParam.NameID = _mhydroRootPfs.BoundaryList[idx].ObjectID;
						}
						break;
					case KFBoundaryType.LateralInflow:
						idx = _mhydroRootPfs.HDWindField.VelocityList.FindIndex(item => item.ID == pertParam.Name);
						if (idx >= 0)
						{
							pertParam.NameID = _mhydroRootPfs.HDWindField.VelocityList[idx].ObjectID;
						}
						else
						{
							idx = _mhydroRootPfs.HDWindField.DirectionList.FindIndex(item => item.ID == pertParam.Name);
							if (idx >= 0)
							{
								pertParam.NameID = _mhydroRootPfs.HDWindField.DirectionList[idx].ObjectID;
							}
						}
						break;
					case KFBoundaryType.RainWind:
						idx = _mhydroRootPfs.CatchmentList.FindIndex(item => (item.Name + "-" + boundary.ComponentId) == pertParam.Name);
						if (idx >= 0)
						{
							pertParam.NameID = _mhydroRootPfs.CatchmentList[idx].ObjectID;
						}
						break;
					case KFBoundaryType.Wind:
						idx = _mhydroRootPfs.CatchmentList.FindIndex(item => item.Name == pertParam.Name);
						if (idx >= 0)
						{
							pertParam.NameID = _mhydroRootPfs.CatchmentList[idx].ObjectID;
						}
						break;
				}

				// The parameter is added even when its name, `NameID` or `StdDev` could not be
				// resolved.
				_mhydroRootPfs.DAPerturbationParameterList.Add(pertParam);
			}
			#endregion

			//hot start
			_mhydroRootPfs.DAHotstart.GenerateHotStart = daData.GenerateHotStart;
			// Hot-start files are taken only when exactly three entries exist, read in the order
			// RR, HD, AD; any other count leaves the paths as they were.
			_mhydroRootPfs.DAHotstart.UseHotstart = daData.ReadHotStart;

			if (_mhydroRootPfs.DAHotstart.UseHotstart)
			{
				if (daData.HotStartInfos != null && daData.HotStartInfos.Count == 3)
				{
					_mhydroRootPfs.DAHotstart.RRResultFile = daData.HotStartInfos[0].FileName.FullFilePath;
					_mhydroRootPfs.DAHotstart.HDResultFile = daData.HotStartInfos[1].FileName.FullFilePath;
					_mhydroRootPfs.DAHotstart.ADResultFile = daData.HotStartInfos[2].FileName.FullFilePath;
				}
			}

			// The same three-entry rule and RR, HD, AD order apply to the boundary result files
			// written when a hot start is generated.
			if (_mhydroRootPfs.DAHotstart.GenerateHotStart)
			{
				if (daData.HotBndInfos != null && daData.HotBndInfos.Count == 3)
				{
					_mhydroRootPfs.DAHotstart.RRBndResultFile = daData.HotBndInfos[0].FileName.FullFilePath;
					_mhydroRootPfs.DAHotstart.HDBndResultFile = daData.HotBndInfos[1].FileName.FullFilePath;
					_mhydroRootPfs.DAHotstart.ADBndResultFile = daData.HotBndInfos[2].FileName.FullFilePath;
				}
			}

			// These four flags select which HD additional results are written; RR and AD below
			// follow the same pattern.
			_mhydroRootPfs.HDAdditionalResults.HDaddConf = daData.HDOutput.Confidence;
			_mhydroRootPfs.HDAdditionalResults.HDaddDev = daData.HDOutput.StDev;
			_mhydroRootPfs.HDAdditionalResults.HDaddCorr = daData.HDOutput.Correction;
			_mhydroRootPfs.HDAdditionalResults.HDaddGain = daData.HDOutput.KalmanGain;

			// Each confidence fraction is multiplied by `ConvertFromFractionToPercent` and
			// appended to the existing percent list, which is not cleared first.
			daData.HDOutput.Confidences.ForEach(delegate(Confidence item)
			{
				DAPercentPfs percent = new DAPercentPfs(_mhydroRootPfs){Percentage = item.Fraction * ConvertFromFractionToPercent};
				percent.EnableUndo(true);
				_mhydroRootPfs.HDAdditionalResults.HDaddPercent.Add(percent);
			});

			// Mirrors the HD block for rainfall-runoff output, including the fraction-to-percent
			// conversion of each confidence level.
			_mhydroRootPfs.RRAdditionalResult.RRaddConf = daData.RROutput.Confidence;
			_mhydroRootPfs.RRAdditionalResult.RRaddDev = daData.RROutput.StDev;
			_mhydroRootPfs.RRAdditionalResult.RRaddCorr = daData.RROutput.Correction;
			_mhydroRootPfs.RRAdditionalResult.RRaddGain = daData.RROutput.KalmanGain;

			daData.RROutput.Confidences.ForEach(delegate(Confidence item)
			{
				DAPercentPfs percent = new DAPercentPfs(_mhydroRootPfs){Percentage = item.Fraction * ConvertFromFractionToPercent};
				percent.EnableUndo(true);
				_mhydroRootPfs.RRAdditionalResult.RRaddPercent.Add(percent);
			});

			// Mirrors the HD block for AD output, appending one percent entry per confidence
			// level.
			_mhydroRootPfs.ADAdditionalResults.ADaddConf = daData.ADOutput.Confidence;
			_mhydroRootPfs.ADAdditionalResults.ADaddDev = daData.ADOutput.StDev;
			_mhydroRootPfs.ADAdditionalResults.ADaddCorr = daData.ADOutput.Correction;
			_mhydroRootPfs.ADAdditionalResults.ADaddGain = daData.ADOutput.KalmanGain;

			daData.ADOutput.Confidences.ForEach(delegate(Confidence item)
			{
				DAPercentPfs percent = new DAPercentPfs(_mhydroRootPfs){Percentage = item.Fraction * ConvertFromFractionToPercent};
				percent.EnableUndo(true);
				_mhydroRootPfs.ADAdditionalResults.ADaddPercent.Add(percent);
			});
		}
	}
}
