/*
 * Converts the rainfall-runoff catchments held in _mike1DData into catchment entries on
 * _mhydroRootPfs, in two passes over the same catchment list. The first pass builds one
 * CatchmentPfs per named, non-combined catchment. It puts every catchment at one shared point,
 * copies the parameters of its runoff model type, and attaches the time series found in the
 * bridge's catchment source boundaries. The second pass builds combined catchments, linking only
 * those sub-catchments already added by the first pass, so the passes must run in that order. NAM
 * catchment names are also recorded in DABoundaryIDToName.
 */
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Projections;
using LANNOLOR.SetupEditorEx.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.StructureModule;
using MCA = LANNOLOR.Mike1D.CrossSectionModule;
using Boundary = LANNOLOR.Mike1D.BoundaryModule;
using MHydro = LANNOLOR.MHydro.Data;
using ThinkGeo.MapSuite;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.MHydro.Import.FromM11
{
   public partial class M11Importer
   {
      /// <summary>
      /// rr11Bridge is only read, for its CatchmentSourceBoundaries list. diagnostics gets at most
      /// one warning, at the very end. The method reads from _mike1DData and writes into
      /// _mhydroRootPfs.CatchmentList and _mhydroRootPfs.CombinedCatchmentList.
      /// </summary>
      private void Import_RRData(RainfallRunoffRR11Bridge rr11Bridge, Diagnostics diagnostics)
      {
        RainfallRunoffData rainfallRunoff = _mike1DData.RainfallRunoffData;

        // The working area decides where the generated catchment shapes and outlet points are
        // placed. No real geometry is imported, so every catchment gets the same anchor point.
        WorkingAreaPfs workingArea = _mhydroRootPfs.WorkingArea;
        double x;
        double y;
        // The centre of the working area is used only when the area is defined and spans more than
        // 1 unit on both axes. For example, X0=0, X1=1000, Y0=0, Y1=400 gives the point (500,
        // 200). A degenerate area of width 0.5 falls through to the projection branch.
        if (workingArea.IsDefined && System.Math.Abs(workingArea.X1 - workingArea.X0) > 1 && System.Math.Abs(workingArea.Y1 - workingArea.Y0) > 1)
        {
          x = (workingArea.X0 + workingArea.X1) / 2;
          y = (workingArea.Y0 + workingArea.Y1) / 2;
        }
        else if (!MapProjection.IsLocal(_mhydroRootPfs.CoordinateSystem.FeatureProjection))
        {
          // For a non-local projection, the projection's origin is read in geographic coordinates
          // and then converted to projected coordinates. This puts the anchor in the same space as
          // the shapes created below.
          MapProjection mapProjection = new MapProjection(_mhydroRootPfs.CoordinateSystem.FeatureProjection, true);
          double m11_x0, m11_y0;
          mapProjection.GetOrigin(out m11_x0, out m11_y0);
          mapProjection.Geo2Proj(m11_x0, m11_y0, out x, out y);
        }
        else
        {
          // A local coordinate system has no origin to derive, so all catchments are placed at (0,
          // 0).
          x = 0;
          y = 0;
        }

        // A for loop with an index is used rather than foreach because the index can be advanced
        // inside the body. A time-area or kinematic-wave catchment consumes the CatchmentDischarge
        // entry that directly follows it. The Count > 0 test adds nothing beyond i < Count.
        for (int i = 0; rainfallRunoff.Catchments.Count > 0 && i < rainfallRunoff.Catchments.Count; i++)
        {
          // Declared fresh for each catchment, so an abstraction boundary found for one NAM
          // catchment never carries over to the next. Only the NAM case assigns it.
          Boundary.CatchmentSourceBoundary daAbstractionBoundary = null;

          // Entries that are not Catchment instances, or that have a null or empty name, are
          // skipped entirely. A name is needed because boundaries and combined catchments are
          // matched to catchments by name.
          if (!(rainfallRunoff.Catchments[i] is Catchment m11UntypedCatch &&
                !string.IsNullOrEmpty(m11UntypedCatch.Name)))
            continue;

          var catchment = new CatchmentPfs(_mhydroRootPfs) {Name = m11UntypedCatch.Name};
          // The source area is divided by 1,000,000 to store Area. Shape creation multiplies it
          // back, so 2,500,000 becomes Area 2.5 while the shape is built for 2,500,000.
          // UseShapeArea is turned off so that this stored value, not the generated shape's area,
          // is the one used.
          catchment.Area = m11UntypedCatch.Area / 1000000;
          catchment.UseShapeArea = false;
          catchment.Shape = createCatchmentShape(x, y, catchment.Area * 1000000);
          catchment.OutletNode = new PointShape(x, y);
          catchment.CalibrationPlot = m11UntypedCatch.ObservedData.CalibrationPlot;
          // An observed discharge series is attached only when a file path exists and the item
          // number is positive. An item number of 0 or less leaves the observed series unset.
          if (m11UntypedCatch.ObservedData.FilePath != null && m11UntypedCatch.ObservedData.ItemNumber > 0)
            catchment.RainfallRunoff_Timeseries.ObservedDischargeTimeSeries = new LannolorSeDfsSelection(
              m11UntypedCatch.ObservedData.FilePath.FullFilePath, m11UntypedCatch.ObservedData.ItemNumber);

          // The concrete catchment subtype selects the runoff model. A subtype not matched here
          // passes through with no model-specific parameters set, but is still added at the end of
          // the iteration.
          switch (m11UntypedCatch)
          {
            case CatchmentTimeArea ta:
            {
              {
                catchment.RainfallRunoffModel = EnumRainfallRunoffModelType.DefinedImpervious;
                // The impervious area is scaled by ConvertFromFractionToPercent. The initial loss
                // is scaled by ConvertFromMetersToMilimeters. The concentration time and reduction
                // factor are copied unchanged.
                catchment.RainfallRunoff_TimeArea.ImpArea = ta.ImperviousArea * ConvertFromFractionToPercent;
                catchment.RainfallRunoff_TimeArea.TimeConc = ta.ConcentrationTime;
                catchment.RainfallRunoff_TimeArea.IniLoss = ta.InitialLossMax * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_TimeArea.ReducFactor = ta.ReductionFactor;
              }
              // Only the three listed curve types are mapped. Any other value leaves TACurve at
              // whatever the new CatchmentPfs already holds.
              switch (ta.TimeAreaCurveType)
              {
                case CatchmentTimeArea.TimeAreaCurveTypes.Curve1:
                  catchment.RainfallRunoff_TimeArea.TACurve = EnumTimeAreaCurveType.Curve1;
                  break;
                case CatchmentTimeArea.TimeAreaCurveTypes.Curve2:
                  catchment.RainfallRunoff_TimeArea.TACurve = EnumTimeAreaCurveType.Curve2;
                  break;
                case CatchmentTimeArea.TimeAreaCurveTypes.Curve3:
                  catchment.RainfallRunoff_TimeArea.TACurve = EnumTimeAreaCurveType.Curve3;
                  break;
              }
            }
              break;

            case CatchmentKinematicWave kinematicWave:
            {
              {
                catchment.RainfallRunoffModel = EnumRainfallRunoffModelType.KinematicWave;
                // Each surface class is read through the catchment's indexer by SurfaceType. The
                // values go into fixed properties: I-prefixed names take the steep and flat
                // impervious surfaces, P-prefixed names take the low, medium and high pervious
                // surfaces.
                catchment.RainfallRunoff_KinematicWave.Length = kinematicWave.Length;
                catchment.RainfallRunoff_KinematicWave.Slope = kinematicWave.Slope * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.AISteep = kinematicWave[CatchmentKinematicWave.SurfaceType.Steep].AreaFraction * ConvertFromFractionToPercent;
                catchment.RainfallRunoff_KinematicWave.AIFlat = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatImpervious].AreaFraction * ConvertFromFractionToPercent;
                catchment.RainfallRunoff_KinematicWave.APLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].AreaFraction * ConvertFromFractionToPercent;
                catchment.RainfallRunoff_KinematicWave.APMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].AreaFraction * ConvertFromFractionToPercent;
                catchment.RainfallRunoff_KinematicWave.APHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].AreaFraction * ConvertFromFractionToPercent;
                // The friction type is always set to Manning, and the ManningM values of the five
                // surfaces are copied as they are.
                catchment.RainfallRunoff_KinematicWave.FrictionType = EnumFrictionType.Manning;
                catchment.RainfallRunoff_KinematicWave.MISteep = kinematicWave[CatchmentKinematicWave.SurfaceType.Steep].ManningM;
                catchment.RainfallRunoff_KinematicWave.MIFlat = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatImpervious].ManningM;
                catchment.RainfallRunoff_KinematicWave.MPLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].ManningM;
                catchment.RainfallRunoff_KinematicWave.MPMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].ManningM;
                catchment.RainfallRunoff_KinematicWave.MPHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].ManningM;
                catchment.RainfallRunoff_KinematicWave.WISteep = kinematicWave[CatchmentKinematicWave.SurfaceType.Steep].WettingCapacity * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.WIFlat = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatImpervious].WettingCapacity * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.WPLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].WettingCapacity * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.WPMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].WettingCapacity * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.WPHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].WettingCapacity * ConvertFromMetersToMilimeters;
                // Storage capacity is copied only for the four flat surfaces. The steep surface
                // has no storage target here, so its storage capacity is not read.
                catchment.RainfallRunoff_KinematicWave.SIFlat = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatImpervious].StorageCapacity * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.SPLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].StorageCapacity * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.SPMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].StorageCapacity * ConvertFromMetersToMilimeters;
                catchment.RainfallRunoff_KinematicWave.SPHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].StorageCapacity * ConvertFromMetersToMilimeters;
                // Horton start and end infiltration rates exist only for the three pervious
                // surfaces, and each is multiplied by the fixed factor 3.6e+06. For example, 1e-6
                // becomes 3.6. The wet and dry exponents that follow are copied without scaling.
                catchment.RainfallRunoff_KinematicWave.StartIPLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].HortonStartInfiltrationRate * 3.6e+06;
                catchment.RainfallRunoff_KinematicWave.StartIPMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].HortonStartInfiltrationRate * 3.6e+06;
                catchment.RainfallRunoff_KinematicWave.StartIPHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].HortonStartInfiltrationRate * 3.6e+06;
                catchment.RainfallRunoff_KinematicWave.EndIPLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].HortonEndInfiltrationRate * 3.6e+06;
                catchment.RainfallRunoff_KinematicWave.EndIPMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].HortonEndInfiltrationRate * 3.6e+06;
                catchment.RainfallRunoff_KinematicWave.EndIPHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].HortonEndInfiltrationRate * 3.6e+06;
                catchment.RainfallRunoff_KinematicWave.ExpIPLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].HortonWetExponent;
                catchment.RainfallRunoff_KinematicWave.ExpIPMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].HortonWetExponent;
                catchment.RainfallRunoff_KinematicWave.ExpIPHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].HortonWetExponent;
                catchment.RainfallRunoff_KinematicWave.InvPLow = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervLow].HortonDryExponent;
                catchment.RainfallRunoff_KinematicWave.InvPMedium = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervMedium].HortonDryExponent;
                catchment.RainfallRunoff_KinematicWave.InvPHigh = kinematicWave[CatchmentKinematicWave.SurfaceType.FlatPervHigh].HortonDryExponent;
              }
            }
              break;

            case CatchmentNam podNam:
            {
              // The NAM catchment's name is recorded as both key and value. The ContainsKey guard
              // means a repeated name is added only once.
              if (!DABoundaryIDToName.ContainsKey(podNam.Name))
              {
                DABoundaryIDToName.Add(podNam.Name, podNam.Name);
              }
              {
                catchment.RainfallRunoffModel = EnumRainfallRunoffModelType.NAM;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.SurfaceStorageMax = podNam.SurfaceStorageMax;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.RootZoneStorageMax = podNam.RootZoneStorageMax;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.OverLandflowRunoffCoeff = podNam.OverLandflowRunoffCoeff;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.TimeConstantInterFlow = podNam.TimeConstantInterFlow;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.TimeConstantFirstReservoir = podNam.TimeConstantFirstReservoir;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.TimeConstantSecondReservoir = podNam.TimeConstantSecondReservoir;
                // UseCK2 is derived, not copied. It is true only when the two reservoir time
                // constants differ by more than ConvertFromPercentToFraction, so equal constants
                // leave the second reservoir switched off.
                catchment.RainfallRunoff_NAM_SurfaceRootZone.UseCK2 = System.Math.Abs(podNam.TimeConstantFirstReservoir - podNam.TimeConstantSecondReservoir) > ConvertFromPercentToFraction;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.ThresholdOverlandFlow = podNam.ThresholdOverlandFlow;
                catchment.RainfallRunoff_NAM_SurfaceRootZone.ThresholdInterFlow = podNam.ThresholdInterFlow;
                catchment.RainfallRunoff_NAM_Groundwater.ThresholdGroundWaterRecharge = podNam.ThresholdGroundWaterRecharge;
                catchment.RainfallRunoff_NAM_Groundwater.TimeConstantBaseFlow = podNam.TimeConstantBaseFlow;
                catchment.RainfallRunoff_NAM_Groundwater.GwCAreaRatio = podNam.GwCAreaRatio;
                catchment.RainfallRunoff_NAM_Groundwater.SpecificYield = podNam.SpecificYield;
                catchment.RainfallRunoff_NAM_Groundwater.MaxGwDepthForZeroBaseFlow = podNam.MaxGwDepthForZeroBaseFlow;
                catchment.RainfallRunoff_NAM_Groundwater.UseSeasonalGwDepthForZeroBaseFlow = podNam.UseSeasonalGwDepthForZeroBaseFlow;
                // The seasonal groundwater depths are copied only when the seasonal option is on.
                // The loop assumes SeasonalVariationList and SeasonalRelativeGwDepth both hold at
                // least 12 entries, one per month.
                if (podNam.UseSeasonalGwDepthForZeroBaseFlow)
                {
                  for (int j = 0; j < 12; j++)
                  {
                    catchment.SeasonalVariationList[j].SeasonalRelativeGwDepth = podNam
                      .SeasonalRelativeGwDepth[j];
                  }
                }

                catchment.RainfallRunoff_NAM_Groundwater.MinGwDepthForZeroBaseFlow = podNam.MinGwDepthForZeroBaseFlow;
                catchment.RainfallRunoff_NAM_Groundwater.CapilarFluxParameter = podNam.CapilarFluxParameter;
                catchment.RainfallRunoff_NAM_Groundwater.UseAbstraction = podNam.UseAbstraction;
                // Fixed constant abstraction is set as the default first. It is replaced below
                // only if a monthly item is found, so catchments without an abstraction boundary
                // keep the default.
                catchment.RainfallRunoff_NAM_Groundwater.AbstractionInputType = EnumAbstractionInputType.FixedConstantAbstraction;
                // Find returns the first boundary that lists this catchment's name and is of type
                // Abstraction. If no boundary matches, the result is null and the monthly block is
                // skipped.
                daAbstractionBoundary =
                  rr11Bridge.CatchmentSourceBoundaries.Find(c => c.CatchmentIds.IndexOf(m11UntypedCatch.Name) >= 0 &&
                                                                 c.CatchmentSourceBoundaryType ==
                                                                 CatchmentSourceBoundaryTypes.Abstraction) as
                    CatchmentSourceBoundary;
                if (daAbstractionBoundary != null)
                {
                  foreach (IBoundaryItem item in daAbstractionBoundary.Items)
                  {
                    // Each periodic monthly item switches the input type to monthly variation and
                    // overwrites all 12 monthly abstraction values. If several such items exist,
                    // the last one wins.
                    if (item is BoundaryItemPeriodicMonthly mod)
                    {
                      catchment.RainfallRunoff_NAM_Groundwater.AbstractionInputType =
                        EnumAbstractionInputType.MonthlyVariation;
                      for (int j = 0; j < 12; j++)
                      {
                        catchment.SeasonalVariationList[j].MonthlyAbstraction = mod.MonthlyValues[j];
                      }
                    }
                  }
                }

                catchment.RainfallRunoff_NAM_Groundwater.LowerGwRechargeCoef = podNam.LowerGwRechargeCoef;
                // The lower baseflow flag follows the recharge coefficient: any nonzero value,
                // negative included, turns it on, and exactly 0 turns it off.
                if (catchment.RainfallRunoff_NAM_Groundwater.LowerGwRechargeCoef != 0)
                {
                  catchment.RainfallRunoff_NAM_Groundwater.UseLowerBaseflow = true;
                }
                else
                {
                  catchment.RainfallRunoff_NAM_Groundwater.UseLowerBaseflow = false;
                }
                catchment.RainfallRunoff_NAM_Groundwater.TimeConstantLowerBaseFlow = podNam.TimeConstantLowerBaseFlow;

                catchment.RainfallRunoff_NAM_SnowMelt.IncludeSnow = podNam.IncludeSnow;
                catchment.RainfallRunoff_NAM_SnowMelt.ConstDegreeDayCoef = podNam.ConstDegreeDayCoef;
                catchment.RainfallRunoff_NAM_SnowMelt.BaseTemperature = podNam.BaseTemperature;
                catchment.RainfallRunoff_NAM_SnowMelt.UseSeasonalDegreeDayCoeff =
                  podNam.UseSeasonalDegreeDayCoeff;
                {
                  // Monthly degree-day coefficients are copied only when the seasonal option is on
                  // and the coefficients do not come from a time series. Otherwise the input type
                  // is left untouched, and the time series, if any, is attached later by the
                  // boundary loop.
                  if (podNam.UseSeasonalDegreeDayCoeff && !podNam.SeasonalDegreeDayCoeffTimeSeries)
                  {
                    catchment.RainfallRunoff_NAM_SnowMelt.SeasonalDegreeDayCoeffInputType =
                      EnumSeasonalDegreeDayCoeffInputType.MonthlyVariation;
                    for (int m = 0; m < 12; m++)
                    {
                      catchment.SeasonalVariationList[m].SeasonalDegreeDayCoeff = podNam
                        .SeasonalDegreeDayCoeff[m];
                    }
                  }
                }
                catchment.RainfallRunoff_NAM_SnowMelt.IncludeRadiation = podNam.IncludeRadiation;
                catchment.RainfallRunoff_NAM_SnowMelt.RadiationCoeff = podNam.RadiationCoeff;
                catchment.RainfallRunoff_NAM_SnowMelt.IncludeRainfallDegreeDay = podNam.IncludeRainfallDegreeDay;
                catchment.RainfallRunoff_NAM_SnowMelt.RainfallDegreeDayCoeff = podNam.RainfallDegreeDayCoeff;

                // Elevation zones are enabled only with more than one snow zone. A catchment with
                // a single zone still gets its zone values copied by the loop below.
                catchment.RainfallRunoff_NAM_ElevationZones.UseElevationZones = podNam.NumberOfSnowZones > 1;
                catchment.RainfallRunoff_NAM_ElevationZones.LevelForReferenceTemperature =
                  podNam.Additional.LevelForReferenceTemperature;
                catchment.RainfallRunoff_NAM_ElevationZones.DryTemperatureLapseRate =
                  podNam.Additional.DryTemperatureLapseRate;
                catchment.RainfallRunoff_NAM_ElevationZones.WetTemperatureLapseRate =
                  podNam.Additional.WetTemperatureLapseRate;
                catchment.RainfallRunoff_NAM_ElevationZones.LevelForReferencePrecipitation =
                  podNam.Additional.LevelForReferencePrecipitation;
                catchment.RainfallRunoff_NAM_ElevationZones.PrecipitationCorrectionRate =
                  podNam.Additional.PrecipitationCorrectionRate;

                catchment.NumberOfSnowZones = podNam.NumberOfSnowZones;
                // The loop indexes ZoneList and each per-zone array from 0 to NumberOfSnowZones -
                // 1, so each needs at least that many entries. With 0 zones the loop body never
                // runs.
                for (int j = 0; j < podNam.NumberOfSnowZones; j++)
                {
                  catchment.ZoneList[j].ZoneElevation = podNam
                    .ZoneElevation[j];
                  catchment.ZoneList[j].ZoneArea = podNam.ZoneArea[j];
                  catchment.ZoneList[j].ZoneMinimumStorage =
                    podNam.ZoneMinimumStorage[j];
                  catchment.ZoneList[j].ZoneMaximumStorage =
                    podNam.ZoneMaximumStorage[j];
                  catchment.ZoneList[j].ZoneMaxWaterInSnow =
                    podNam.ZoneMaxWaterInSnow[j];
                  catchment.ZoneList[j].ZoneDryTemperatureCorrection =
                    podNam.ZoneDryTemperatureCorrection[j];
                  catchment.ZoneList[j].ZoneWetTemperatureCorrection =
                    podNam.ZoneWetTemperatureCorrection[j];
                  catchment.ZoneList[j].ZonePrecipitationCorrection =
                    podNam.ZonePrecipitationCorrection[j];
                  // Each lapse-rate and correction flag turns on as soon as any zone's correction
                  // exceeds ConvertFromMetersToKilometers in absolute value. The loop never turns
                  // a flag off. For example, zone corrections of 0 and -0.5 with a smaller
                  // threshold enable the flag because of the second zone.
                  if (!catchment.RainfallRunoff_NAM_ElevationZones.UseDryTemperatureLapseRate &&
                      System.Math.Abs(podNam.ZoneDryTemperatureCorrection[j]) > ConvertFromMetersToKilometers)
                  {
                    catchment.RainfallRunoff_NAM_ElevationZones.UseDryTemperatureLapseRate = true;
                  }

                  if (!catchment.RainfallRunoff_NAM_ElevationZones.UseWetTemperatureLapseRate &&
                      System.Math.Abs(podNam.ZoneWetTemperatureCorrection[j]) > ConvertFromMetersToKilometers)
                  {
                    catchment.RainfallRunoff_NAM_ElevationZones.UseWetTemperatureLapseRate = true;
                  }

                  if (!catchment.RainfallRunoff_NAM_ElevationZones.UsePrecipitationCorrectionRate &&
                      System.Math.Abs(podNam.ZonePrecipitationCorrection[j]) > ConvertFromMetersToKilometers)
                  {
                    catchment.RainfallRunoff_NAM_ElevationZones.UsePrecipitationCorrectionRate = true;
                  }
                }

                catchment.RainfallRunoff_NAM_Irrigation.UseIrrigationModule = podNam.UseIrrigationModule;
                catchment.RainfallRunoff_NAM_Irrigation.InfiltrationRateAtFieldCapacity =
                  podNam.InfiltrationRateAtFieldCapacity;
                // The three source percentages are each multiplied by ConvertFromPercentToFraction
                // before storing, while the external river name and chainage are copied unchanged.
                catchment.RainfallRunoff_NAM_Irrigation.LocalGroundWater =
                  podNam.PercentageFromLocalGroundWater * ConvertFromPercentToFraction;
                catchment.RainfallRunoff_NAM_Irrigation.LocalRiver =
                  podNam.PercentageFromLocalRiver * ConvertFromPercentToFraction;
                catchment.RainfallRunoff_NAM_Irrigation.ExternalRiver =
                  podNam.PercentageFromExternalRiver * ConvertFromPercentToFraction;
                catchment.RainfallRunoff_NAM_Irrigation.BranchName = podNam.ExternalRiverName;
                catchment.RainfallRunoff_NAM_Irrigation.Chainage = podNam.ExternalChainage;
                catchment.RainfallRunoff_NAM_Irrigation.UseCropCoeffsAndLosses =
                  podNam.UseCropCoeffsAndLosses;
                // Crop coefficients and the three loss shares are copied month by month only when
                // the option is on. All four arrays must have 12 entries.
                if (podNam.UseCropCoeffsAndLosses)
                {
                  for (int j = 0; j < 12; j++)
                  {
                    catchment.SeasonalVariationList[j].CropCoeffs = podNam.CropCoeffs[j];
                    catchment.SeasonalVariationList[j].LossesToGroundwater = podNam.LossesToGroundwater[j];
                    catchment.SeasonalVariationList[j].LossesToOverlandFlow = podNam.LossesToOverlandFlow[j];
                    catchment.SeasonalVariationList[j].LossesToEvaporation = podNam.LossesToEvaporation[j];
                  }
                }

                catchment.RainfallRunoff_NAM_InitialConditions.Initial_RelativeSurfaceStorageContent =
                  podNam.Initial.RelativeSurfaceStorageContent;
                catchment.RainfallRunoff_NAM_InitialConditions.Initial_RelativeRootZoneStorageContent =
                  podNam.Initial.RelativeRootZoneStorageContent;
                catchment.RainfallRunoff_NAM_InitialConditions.Initial_OverlandFlow =
                  podNam.Initial.OverlandFlow;
                catchment.RainfallRunoff_NAM_InitialConditions.Initial_InterFlow =
                  podNam.Initial.InterFlow;
                // The cast to CatchmentNamInitial is done only for BaseFlow. If Initial were some
                // other type, the as cast would yield null and the member access would throw.
                catchment.RainfallRunoff_NAM_InitialConditions.Initial_BaseFlow =
                  (podNam.Initial as CatchmentNamInitial).BaseFlow;
                catchment.RainfallRunoff_NAM_InitialConditions.Initial_LowerBaseFlow =
                  podNam.Initial.LowerBaseFlow;
                // The catchment-level initial snow storage always takes the first zone's value.
                catchment.RainfallRunoff_NAM_InitialConditions.Initial_SnowStorage =
                  podNam.Initial.SnowStorage[0];
                // Per-zone water retention and snow storage are copied only when the retention
                // array length equals the zone count. On a mismatch only the first-zone snow value
                // above is kept.
                if (podNam.Initial.WaterRetention.Length == podNam.NumberOfSnowZones)
                {
                  for (int j = 0; j < podNam.NumberOfSnowZones; j++)
                  {
                    catchment.ElevationZoneList[j].Initial_WaterRetention =
                      podNam.Initial.WaterRetention[j];
                    catchment.ElevationZoneList[j].Initial_SnowStorage =
                      podNam.Initial.SnowStorage[j];
                  }
                }

                // Each autocalibration parameter contributes three values: whether it is fitted,
                // and its lower and upper bounds. These are copied one to one, followed by the
                // objective function switches, flow limits and evaluation limit.
                catchment.RainfallRunoff_NAM_AutoCalibration.UseAutocal = podNam.Autocal.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_U_MAX_fit = podNam.Autocal.SurfaceStorageMax.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_U_Max_lower = podNam.Autocal.SurfaceStorageMax.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_U_Max_upper = podNam.Autocal.SurfaceStorageMax.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_L_MAX_fit = podNam.Autocal.RootZoneStorageMax.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_L_Max_lower = podNam.Autocal.RootZoneStorageMax.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_L_Max_upper = podNam.Autocal.RootZoneStorageMax.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CQOF_fit = podNam.Autocal.OverLandflowRunoffCoeff.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CQOF_lower = podNam.Autocal.OverLandflowRunoffCoeff.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CQOF_upper = podNam.Autocal.OverLandflowRunoffCoeff.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKIF_fit = podNam.Autocal.TimeConstantInterFlow.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKIF_lower = podNam.Autocal.TimeConstantInterFlow.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKIF_upper = podNam.Autocal.TimeConstantInterFlow.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CK1_fit = podNam.Autocal.TimeConstantFirstReservoir.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CK1_lower = podNam.Autocal.TimeConstantFirstReservoir.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CK1_upper = podNam.Autocal.TimeConstantFirstReservoir.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TOF_fit = podNam.Autocal.ThresholdOverlandFlow.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TOF_lower = podNam.Autocal.ThresholdOverlandFlow.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TOF_upper = podNam.Autocal.ThresholdOverlandFlow.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TIF_fit = podNam.Autocal.ThresholdInterFlow.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TIF_lower = podNam.Autocal.ThresholdInterFlow.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TIF_upper = podNam.Autocal.ThresholdInterFlow.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TG_fit = podNam.Autocal.ThresholdGroundWaterRecharge.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TG_lower = podNam.Autocal.ThresholdGroundWaterRecharge.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_TG_upper = podNam.Autocal.ThresholdGroundWaterRecharge.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKBF_fit = podNam.Autocal.TimeConstantBaseFlow.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKBF_lower = podNam.Autocal.TimeConstantBaseFlow.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKBF_upper = podNam.Autocal.TimeConstantBaseFlow.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CK2_fit = podNam.Autocal.TimeConstantSecondReservoir.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CK2_lower = podNam.Autocal.TimeConstantSecondReservoir.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CK2_upper = podNam.Autocal.TimeConstantSecondReservoir.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CQLOW_fit = podNam.Autocal.LowerGwRechargeCoef.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CQLOW_lower = podNam.Autocal.LowerGwRechargeCoef.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CQLOW_upper = podNam.Autocal.LowerGwRechargeCoef.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKLOW_fit = podNam.Autocal.TimeConstantLowerBaseFlow.Enabled;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKLOW_lower = podNam.Autocal.TimeConstantLowerBaseFlow.LowerBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_CKLOW_upper = podNam.Autocal.TimeConstantLowerBaseFlow.UpperBound;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_UseWBL = podNam.Autocal.ObjectiveFunctions.OverallWaterBalance;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_UseRMSE = podNam.Autocal.ObjectiveFunctions.OverallRMSE;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_UsePeakFlow = podNam.Autocal.ObjectiveFunctions.PeakFlowRMSE;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_UseLowFlow = podNam.Autocal.ObjectiveFunctions.LowFlowRMSE;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_PeakFlowLimit = podNam.Autocal.PeakFlowLimit;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_LowFlowLimit = podNam.Autocal.LowFlowLimit;
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_MaxNoEvaluation = podNam.Autocal.MaxNumEvaluation;
                // Only the Days component of the excluded initial time is transferred, so any part
                // of a day is dropped.
                catchment.RainfallRunoff_NAM_AutoCalibration.Autocal_NumberOfDaysExcluded = podNam.Autocal.InitialExcludedTime.Days;
              }
            }
              break;

            case CatchmentUHM uhm:
            {
              {
                catchment.RainfallRunoffModel = EnumRainfallRunoffModelType.UnitHydrograph;
                catchment.RainfallRunoff_UHM_Parameters.AreaReductionFactor = uhm.AreaReductionFactor;
                catchment.RainfallRunoff_UHM_Parameters.BaseFlow = uhm.BaseFlow;
                // The hydrograph type, loss model and lag time type are each mapped through their
                // own switch. An unlisted value leaves the target at the new catchment's existing
                // setting.
                switch (uhm.HydrographType)
                {
                  case CatchmentUHM.HydrographTypes.Table:
                    catchment.RainfallRunoff_UHM_Parameters.HydrographType = EnumHydrographType.Table;
                    break;
                  case CatchmentUHM.HydrographTypes.SCS:
                    catchment.RainfallRunoff_UHM_Parameters.HydrographType = EnumHydrographType.SCS;
                    break;
                  case CatchmentUHM.HydrographTypes.Triangular:
                    catchment.RainfallRunoff_UHM_Parameters.HydrographType = EnumHydrographType.Triangular;
                    break;
                }
                // A hydrograph table series is attached only when a file name is present. An empty
                // or null name leaves HydrographTable unset.
                if (!string.IsNullOrEmpty(uhm.HydrographTsFileName))
                {
                  catchment.RainfallRunoff_UHM_Parameters.HydrographTable = new LannolorSeDfsSelection(uhm.HydrographTsFileName, uhm.HydrographTsItemNumber);
                }
                switch (uhm.LossModel)
                {
                  case CatchmentUHM.LossModels.Horton:
                    catchment.RainfallRunoff_UHM_Parameters.LossModelType = EnumLossModelType.Horton;
                    break;
                  case CatchmentUHM.LossModels.Runoff_Coefficient:
                    catchment.RainfallRunoff_UHM_Parameters.LossModelType = EnumLossModelType.RunOffCoefficient;
                    break;
                  case CatchmentUHM.LossModels.Hydrology:
                    catchment.RainfallRunoff_UHM_Parameters.LossModelType = EnumLossModelType.Hydrology;
                    break;
                  case CatchmentUHM.LossModels.SCS_CN:
                    catchment.RainfallRunoff_UHM_Parameters.LossModelType = EnumLossModelType.SCS_CN;
                    break;
                }
                catchment.RainfallRunoff_UHM_Parameters.InitialLoss = uhm.InitialLoss * ConvertFromMetersToMilimeters;
                // The constant loss is scaled by ConvertFromMetersToMilimeters and then divided by
                // ConvertFromSecondsToHours. The lag time further down is instead multiplied by
                // ConvertFromSecondsToHours.
                catchment.RainfallRunoff_UHM_Parameters.ConstantLoss = uhm.ConstantLoss * ConvertFromMetersToMilimeters / ConvertFromSecondsToHours;
                catchment.RainfallRunoff_UHM_Parameters.RunoffCoefficient = uhm.RunoffCoefficient;
                catchment.RainfallRunoff_UHM_Parameters.LossCurveNumber = uhm.CurveNumber;
                catchment.RainfallRunoff_UHM_Parameters.InitialAMC = uhm.InitialAMC;
                catchment.RainfallRunoff_UHM_Parameters.InitialAbstractionDepth = uhm.InitialAbstractionDepth * ConvertFromMetersToMilimeters;
                switch (uhm.LagTimeType)
                {
                  case CatchmentUHM.LagTimeTypes.Fixed:
                    catchment.RainfallRunoff_UHM_Parameters.LagTimeType = EnumLagTimeType.FixedLagTime;
                    break;
                  case CatchmentUHM.LagTimeTypes.Calculated:
                    catchment.RainfallRunoff_UHM_Parameters.LagTimeType = EnumLagTimeType.CalculatedLagTime;
                    break;
                }
                catchment.RainfallRunoff_UHM_Parameters.LagTime = uhm.LagTime * ConvertFromSecondsToHours;
                catchment.RainfallRunoff_UHM_Parameters.LagTimeCurveNumber = uhm.LagTimeCurveNumber;
                catchment.RainfallRunoff_UHM_Parameters.HLength = uhm.Length * ConvertFromMetersToKilometers;
                catchment.RainfallRunoff_UHM_Parameters.Slope = uhm.Slope * ConvertFromFractionToPercent;
              }
            }
              break;
            // Combined catchments are not built in this pass. Skipping them here, before the add
            // at the end of the loop, keeps them out of CatchmentList; the second loop below
            // builds them.
            case CatchmentCombined cc:
              continue;
          }

          // Only time-area and kinematic-wave catchments carry urban parameters, read through
          // ICatchmentUrbanData. The snow-melt coefficient is scaled by
          // ConvertFromMetersToMilimeters and divided by ConvertFromSecondsToDays, and the
          // additional flow is copied unchanged.
          if (catchment.RainfallRunoffModel == EnumRainfallRunoffModelType.DefinedImpervious
            || catchment.RainfallRunoffModel == EnumRainfallRunoffModelType.KinematicWave)
          {
            catchment.RainfallRunoff_AdditionalUrbanParams.InculdeEvaporation = (m11UntypedCatch as ICatchmentUrbanData).EvaporationFromTimeSeries;
            catchment.RainfallRunoff_AdditionalUrbanParams.IncludeSnowMelt = (m11UntypedCatch as ICatchmentUrbanData).UseSnowModule;
            catchment.RainfallRunoff_AdditionalUrbanParams.SnowMeltCoeff = (m11UntypedCatch as ICatchmentUrbanData).SnowMeltCoefficient * ConvertFromMetersToMilimeters / ConvertFromSecondsToDays;
            catchment.RainfallRunoff_AdditionalUrbanParams.ConstantFlow = m11UntypedCatch.AdditionalFlow;
          }
          if (catchment.RainfallRunoffModel == EnumRainfallRunoffModelType.DefinedImpervious
            || catchment.RainfallRunoffModel == EnumRainfallRunoffModelType.KinematicWave)
          {
            // A CatchmentDischarge entry directly after an urban catchment supplies its population
            // as LoadInhabitant. The extra i++ makes the loop skip that entry. For example, the
            // list [A time-area, A discharge, B NAM] gives A its persons and goes on to B.
            if (rainfallRunoff.Catchments.Count > i + 1)
            {
              if (rainfallRunoff.Catchments[i + 1] is CatchmentDischarge podNextCatch)
              {
                catchment.RainfallRunoff_AdditionalUrbanParams.LoadInhabitant = podNextCatch.Persons;
                i++;
              }
            }

          }
          // Boundaries are matched when their CatchmentIds contain either the catchment name
          // itself or the name with "CatchmentDischarge" appended.
          List<ICatchmentSourceBoundary> daBoundaries =
            rr11Bridge.CatchmentSourceBoundaries.FindAll(c => c.CatchmentIds.IndexOf(m11UntypedCatch.Name) >= 0
                                                              || c.CatchmentIds.IndexOf(m11UntypedCatch.Name + "CatchmentDischarge") >=
                                                              0); // CatchmentDischarge is used for M11 wastewater boundary
          foreach (ICatchmentSourceBoundary daBoundary in daBoundaries)
          {
            CatchmentSourceBoundary m11boundary = daBoundary as CatchmentSourceBoundary;

            // Each boundary type fills one time-series slot. A later boundary of the same type
            // overwrites an earlier one, and types not listed are ignored.
            switch (daBoundary.CatchmentSourceBoundaryType)
            {
              case CatchmentSourceBoundaryTypes.RainfallTimeSeries:
                {
                  catchment.RainfallRunoff_Timeseries.RainfallTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;
              case CatchmentSourceBoundaryTypes.Evaporation:
                {
                  catchment.RainfallRunoff_Timeseries.EvaporationTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;
              case CatchmentSourceBoundaryTypes.Temperature:
                {
                  catchment.RainfallRunoff_Timeseries.TemperatureTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;
              case CatchmentSourceBoundaryTypes.Irrigation:
                {
                  catchment.RainfallRunoff_Timeseries.IrrigationTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;
              case CatchmentSourceBoundaryTypes.Abstraction:
                {
                  catchment.RainfallRunoff_Timeseries.AbstractionTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;
              case CatchmentSourceBoundaryTypes.Radiation:
                {
                  catchment.RainfallRunoff_Timeseries.RadiationTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;

              case CatchmentSourceBoundaryTypes.SnowMeltTimeSeries:
                {
                  catchment.RainfallRunoff_Timeseries.DegreeDayCoefficeintTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;
              case CatchmentSourceBoundaryTypes.Waste_Discharge_Per_Person:
                {
                  catchment.RainfallRunoff_Timeseries.DischargePerPersonTimeSeries = readTSFromCatchmentSourceBoundary(m11boundary);
                }
                break;
            }
          }
          // The catchment is added only after all of its parameters and time series are set. The
          // second loop relies on finding it by name in CatchmentList.
          _mhydroRootPfs.CatchmentList.AddCatchment(catchment);
        }

        // This pass must come after the first loop because sub-catchments are linked only if they
        // are already in CatchmentList.
        foreach (Catchment m11UntypedCatch in rainfallRunoff.Catchments)
        {
          if (m11UntypedCatch is CatchmentCombined combineCatch)
          {
            var catchmentCombined = new CombinedCatchmentPfs(_mhydroRootPfs);

            string name = m11UntypedCatch.Name;
            // The combined name is assigned only when non-empty. Otherwise CombinedName keeps
            // whatever the new CombinedCatchmentPfs starts with.
            if (!string.IsNullOrEmpty(name))
            {
              catchmentCombined.CombinedName = name;
            }

            catchmentCombined.CalibrationPlot = m11UntypedCatch.ObservedData.CalibrationPlot;
            if (m11UntypedCatch.ObservedData.FilePath != null && m11UntypedCatch.ObservedData.ItemNumber > 0)
              catchmentCombined.ObservedDischargeTS = new LannolorSeDfsSelection(
                m11UntypedCatch.ObservedData.FilePath.FullFilePath, m11UntypedCatch.ObservedData.ItemNumber);

            // Only the Key of each sub-catchment entry is used. The paired value is not read,
            // which is why the warning below is raised.
            foreach (var subcatchName in combineCatch.SubCatchmentNames)
            {
              // Sub-catchment names not found in CatchmentList are dropped silently. This includes
              // catchments that the first loop skipped for an empty name, and combined catchments.
              if (_mhydroRootPfs.CatchmentList.Contains(subcatchName.Key))
              {
                catchmentCombined.SubCatchmentList.Add(new SubCatchment(_mhydroRootPfs)
                {
                  CatchmentName = subcatchName.Key
                });
              }
            }
            _mhydroRootPfs.CombinedCatchmentList.Add(catchmentCombined);
          }
        }
        // The warning is issued once, whenever CombinedCatchmentList holds any entries, no matter
        // how many combined catchments there are.
        if (_mhydroRootPfs.CombinedCatchmentList.Count > 0)
        {
          diagnostics.Warning(new DiagnosticItemID("GE_ERR_Generic", "The subcatchment areas are ignored from MIKE 11 if they are different from catchment area"));
        }
      }
   }
}
