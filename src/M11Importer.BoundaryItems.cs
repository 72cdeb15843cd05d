/*
 * Converts boundary definitions read from an M11 setup into the editor's boundary settings
 * objects. Each Import_Bnd11Data_Item_* method handles one kind of source boundary. It sets the
 * boundary and location type on a BoundaryPfs, then hands off to Import_Bnd11Data_HD for the
 * hydrodynamic value and to Import_Bnd11Data_AD for the transport components. Dam break structure
 * boundaries instead go through Import_Bnd11Data_Dambreak onto a DambreakPfs. New child objects
 * are created against the shared _mhydroRootPfs, and AD component lookups read _mike1DData.
 */
using System;
using System.Linq;

using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.MikeBasin.Common;

using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.BoundaryModule;

using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.DataAssimilationModule;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        #region Bnd11
        /// <summary>
        /// Walks the structure boundary's components and maps the four recognised component ids
        /// onto the matching level, width, slope or pipe settings of the dam break. Only the first
        /// item of each component is read, so every component is expected to hold at least one
        /// item. Unknown ids, and items that are neither time series nor constant, leave the dam
        /// break unchanged.
        /// </summary>
        private void Import_Bnd11Data_Dambreak(DambreakPfs dambreak, StructureSourceBoundary bnd)
        {
            AbstractBoundaryItem item;

            foreach (BoundarySourceComponent component in bnd.Components)
            {
                item = null;

                // Inside this switch, continue moves on to the next component in the foreach, and
                // break leaves the switch; either way processing of the current component ends.
                switch (component.ComponentId)
                {
                    case "DamBreakBreachLevel":
                        item = component.Items[0] as AbstractBoundaryItem;

                        if (item is BoundaryItemTimeSeries)
                        {
                            BoundaryItemTimeSeries boundaryItemTimeSeries = item as BoundaryItemTimeSeries;
                            dambreak.BreachLevelType = EnumTemporalType.TimeSeries;
                            dambreak.BreachLevelTS.FilePath = boundaryItemTimeSeries.FilePath.FullFilePath;
                            // SelectedItems is numbered from one, so ItemIndex is shifted up by
                            // one; ItemIndex 0 selects item 1. The same shift is used for every
                            // time-series item in this file.
                            dambreak.BreachLevelTS.SelectedItems = new int[] { boundaryItemTimeSeries.ItemIndex + 1 };
                            continue;
                        }

                        if (item is BoundaryItemConstant)
                        {
                            BoundaryItemConstant boundaryItemConstant = item as BoundaryItemConstant;
                            dambreak.BreachLevelType = EnumTemporalType.Constant;
                            dambreak.BreachLevelValue = boundaryItemConstant.ConstValue;
                            continue;
                        }

                        // Reached only when the item is neither kind, leaving the breach level
                        // settings as they were.
                        break;                        

                    case "DamBreakBreachWidth":
                        item = component.Items[0] as AbstractBoundaryItem;

                        if (item is BoundaryItemTimeSeries)
                        {
                            BoundaryItemTimeSeries boundaryItemTimeSeries = item as BoundaryItemTimeSeries;
                            dambreak.BreachWidthType = EnumTemporalType.TimeSeries;
                            dambreak.BreachWidthTS.FilePath = boundaryItemTimeSeries.FilePath.FullFilePath;
                            dambreak.BreachWidthTS.SelectedItems = new int[] { boundaryItemTimeSeries.ItemIndex + 1 };
                            continue;
                        }

                        if (item is BoundaryItemConstant)
                        {
                            BoundaryItemConstant boundaryItemConstant = item as BoundaryItemConstant;
                            dambreak.BreachWidthType = EnumTemporalType.Constant;
                            dambreak.BreachWidthValue = boundaryItemConstant.ConstValue;
                            continue;
                        }

                        break;

                    case "DamBreakBreachSlope":
                        item = component.Items[0] as AbstractBoundaryItem;

                        if (item is BoundaryItemTimeSeries)
                        {
                            BoundaryItemTimeSeries boundaryItemTimeSeries = item as BoundaryItemTimeSeries;
                            dambreak.SlopeType = EnumTemporalType.TimeSeries;
                            dambreak.SlopeTS.FilePath = boundaryItemTimeSeries.FilePath.FullFilePath;
                            dambreak.SlopeTS.SelectedItems = new int[] { boundaryItemTimeSeries.ItemIndex + 1 };
                            continue;
                        }

                        if (item is BoundaryItemConstant)
                        {
                            BoundaryItemConstant boundaryItemConstant = item as BoundaryItemConstant;
                            dambreak.SlopeType = EnumTemporalType.Constant;
                            dambreak.SlopeValue = boundaryItemConstant.ConstValue;
                            continue;
                        }

                        break;

                    case "DamBreakPipeTopLevel":
                        item = component.Items[0] as AbstractBoundaryItem;

                        if (item is BoundaryItemTimeSeries)
                        {
                            BoundaryItemTimeSeries boundaryItemTimeSeries = item as BoundaryItemTimeSeries;
                            dambreak.PipeLevelType = EnumTemporalType.TimeSeries;
                            dambreak.PipeLevelTS.FilePath = boundaryItemTimeSeries.FilePath.FullFilePath;
                            dambreak.PipeLevelTS.SelectedItems = new int[] { boundaryItemTimeSeries.ItemIndex + 1 };
                            continue;
                        }

                        if (item is BoundaryItemConstant)
                        {
                            BoundaryItemConstant boundaryItemConstant = item as BoundaryItemConstant;
                            dambreak.PipeLevelType = EnumTemporalType.Constant;
                            dambreak.PipeLevelValue = boundaryItemConstant.ConstValue;
                            continue;
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// A runoff boundary takes its catchment from the first catchment id, so at least one id is
        /// required. It sets no HD value and only imports transport components.
        /// </summary>
        private void Import_Bnd11Data_Item_Runoff(BoundaryPfs pfs, CatchmentComponentSourceBoundary bnd)
        {
            pfs.BoundaryType = EnumBoundaryType.RunoffInflow;
            pfs.LocationType = EnumLocationType.Offset;
            pfs.CatchmentName = bnd.CatchmentIds.ToList()[0];

            // Quantity ids not listed here leave RunoffFlowType at whatever value the pfs already
            // held. Note that "TotalBaseFlow" maps to Baseflow.
            switch (bnd.CatchmentQuantity.Id)
            {
                case "TotalRunoff":
                    pfs.RunoffFlowType = EnumRunoffFlowType.TotalRunoff;
                    break;

                case "OverlandFlow":
                    pfs.RunoffFlowType = EnumRunoffFlowType.OverlandFlow;
                    break;

                case "InterFlow":
                    pfs.RunoffFlowType = EnumRunoffFlowType.InterFlow;
                    break;

                case "TotalBaseFlow":
                    pfs.RunoffFlowType = EnumRunoffFlowType.Baseflow;
                    break;

                case "NetRainfall":
                    pfs.RunoffFlowType = EnumRunoffFlowType.NetRainfall;
                    break;
            }

            Import_Bnd11Data_AD(pfs, bnd);
        }

        /// <summary>
        /// Chooses the boundary type from the open boundary kind. The mixing settings below are
        /// copied for every kind, including the unsupported ones.
        /// </summary>
        private void Import_Bnd11Data_Item_Open(BoundaryPfs pfs, OpenSourceBoundary bnd)
        {
            pfs.LocationType = EnumLocationType.Offset;

            switch (bnd.OpenSourceBoundaryType)
            {
                case OpenSourceBoundaryTypes.H:
                    pfs.BoundaryType = EnumBoundaryType.WaterLevel;
                    // BoundaryType has to be set before Import_Bnd11Data_HD runs, because that
                    // method picks the time-series item type from it.
                    Import_Bnd11Data_HD(pfs, bnd);
                    Import_Bnd11Data_AD(pfs, bnd);

                    break;

                case OpenSourceBoundaryTypes.Q:
                    pfs.BoundaryType = EnumBoundaryType.LateralInflow;
                    Import_Bnd11Data_HD(pfs, bnd);
                    Import_Bnd11Data_AD(pfs, bnd);

                    break;

                case OpenSourceBoundaryTypes.QH:
                    pfs.BoundaryType = EnumBoundaryType.Rating;

                    // The first item is taken as a Q-h table; each X value becomes H and the
                    // matching Y value becomes Q. For example, a three-point table appends three
                    // QHBoundaryPfs entries in table order, and YValues must be at least as long
                    // as XValues.
                    BoundaryItemQH bndQH = bnd.Items[0] as BoundaryItemQH;
                    IXYTable table = bndQH.QHTable;
                    for (int i = 0; i < table.XValues.Length; i++)
                    {
                        QHBoundaryPfs qhBndPfs = new QHBoundaryPfs(_mhydroRootPfs);
                        qhBndPfs.H = table.XValues[i];
                        qhBndPfs.Q = table.YValues[i];
                        pfs.QHBoundaryList.Add(qhBndPfs);
                    }

                    Import_Bnd11Data_AD(pfs, bnd);
                    break;

                case OpenSourceBoundaryTypes.Closed:
                    // Neither HD nor AD is imported here, so HDInclude and ADInclude keep their
                    // prior values.
                    pfs.BoundaryType = EnumBoundaryType.NoConnection;
                    break;
                
                case OpenSourceBoundaryTypes.BottomLevel:
                case OpenSourceBoundaryTypes.SedSupply:
                case OpenSourceBoundaryTypes.SedRate:
                    // Only a warning is written, and BoundaryType is left unchanged for these
                    // kinds.
                    _WriteMessage(DiagnosticsHandler.MessageType.Warning, "Bottom Level, Sediment supply and sediment transport are not supported in this release.");
                    break;
            }

            // Mixing
            pfs.UseMixing = bnd.UseMixing;
            // The halving time is divided by 3600, so 7200 becomes a coefficient of 2.
            pfs.MixingCoef = bnd.MixHalvingTime / 3600;
        }

        /// <summary>
        /// A point source is always imported as lateral inflow located at a point, with both HD and
        /// AD data.
        /// </summary>
        private void Import_Bnd11Data_Item_PointSource(BoundaryPfs pfs, PointSourceBoundary bnd)
        {
            pfs.BoundaryType = EnumBoundaryType.LateralInflow;
            pfs.LocationType = EnumLocationType.Point;

            Import_Bnd11Data_HD(pfs, bnd);
            Import_Bnd11Data_AD(pfs, bnd);            
        }

        /// <summary>
        /// Sets a distributed location, then picks the boundary type from the source kind. Only
        /// flow and precipitation import transport components.
        /// </summary>
        private void Import_Bnd11Data_Item_Distributed(BoundaryPfs pfs, DistributedSourceBoundary bnd)
        {
            pfs.LocationType = EnumLocationType.Distributed;

            switch (bnd.DistributedSourceType)
            {
                case DistributedSourceBoundaryTypes.Flow:
                    pfs.BoundaryType = EnumBoundaryType.LateralInflow;
                    Import_Bnd11Data_HD(pfs, bnd);
                    Import_Bnd11Data_AD(pfs, bnd);
                    break;

                case DistributedSourceBoundaryTypes.Precipitation:
                    pfs.BoundaryType = EnumBoundaryType.Precipitation;
                    // The factor is 1/86,400,000, and the trailing .0 forces floating-point
                    // division; with integer literals only, the quotient would be 0. HD divides
                    // constants by this factor, so a constant of 1e-8 becomes 0.864. Time-series
                    // values and scale factors are not converted.
                    Import_Bnd11Data_HD(pfs, bnd, 1 / (24 * 3600 * 1000.0));
                    Import_Bnd11Data_AD(pfs, bnd);
                    break;

                case DistributedSourceBoundaryTypes.Evaporation:
                    pfs.BoundaryType = EnumBoundaryType.Evaporation;
                    Import_Bnd11Data_HD(pfs, bnd, 1 / (24 * 3600 * 1000.0));
                    break;

                case DistributedSourceBoundaryTypes.HeatBalance:
                    // BoundaryType is not set for heat balance, so the pfs keeps its previous
                    // type.
                    _WriteMessage(DiagnosticsHandler.MessageType.Warning, "HeatBalance is not supported in this release.");
                    break;
            }
        }
        
        /// <summary>
        /// Reads the hydrodynamic value from the boundary's first item only. HDInclude is cleared
        /// first so that a boundary with no items ends up excluded. For a time series, the expected
        /// item type of the first constraint follows BoundaryType; Rating and other types leave the
        /// constraint as it was. An item of any other kind leaves HDInputType untouched while
        /// HDInclude stays true.
        /// </summary>
        private void Import_Bnd11Data_HD(BoundaryPfs pfs, AbstractSourceBoundary bnd, double factor = 1)
        {
            pfs.HDInclude = false;
            if (bnd.Items.Count == 0)
                return;

            pfs.HDInclude = true;

            AbstractBoundaryItem item = bnd.Items[0] as AbstractBoundaryItem;
            if (item is BoundaryItemTimeSeries)
            {
                BoundaryItemTimeSeries boundaryItemTimeSeries = item as BoundaryItemTimeSeries;
                pfs.HDInputType = EnumTemporalType.TimeSeries;
                pfs.HDScale = boundaryItemTimeSeries.ScaleFactor;
                pfs.HDTS.FilePath = boundaryItemTimeSeries.FilePath.FullFilePath;
                pfs.HDTS.SelectedItems = new int[] { boundaryItemTimeSeries.ItemIndex + 1 };

                switch (pfs.BoundaryType)
                {
                    case EnumBoundaryType.WaterLevel:
                        pfs.HDTS.Constraints.ItemConstraintsCollection[0].EumItemType = eumItem.eumIWaterLevel;
                        break;
                    case EnumBoundaryType.LateralInflow:
                        pfs.HDTS.Constraints.ItemConstraintsCollection[0].EumItemType = eumItem.eumIDischarge;
                        break;
                    case EnumBoundaryType.Precipitation:
                        pfs.HDTS.Constraints.ItemConstraintsCollection[0].EumItemType = eumItem.eumIRainfallRate;
                        break;
                    case EnumBoundaryType.Evaporation:
                        pfs.HDTS.Constraints.ItemConstraintsCollection[0].EumItemType = eumItem.eumIEvaporation;
                        break;
                }
            }
            else if (item is BoundaryItemConstant)
            {
                BoundaryItemConstant boundaryItemConstant = item as BoundaryItemConstant;
                pfs.HDInputType = EnumTemporalType.Constant;
                pfs.HDScale = boundaryItemConstant.ScaleFactor;
                // Only constants are divided by factor; with the default of 1 the value passes
                // through unchanged.
                pfs.HDConstant = boundaryItemConstant.ConstValue / factor;
            }
        }

        /// <summary>
        /// Creates one ADBoundaryPfs per source component and tags it with the boundary's ObjectID
        /// and Name. How the component is identified depends on whether EcoLab data with a
        /// connection is present. With no components, ADInclude is set to false and nothing is
        /// added.
        /// </summary>
        private void Import_Bnd11Data_AD(BoundaryPfs pfs, AbstractSourceBoundary bnd)
        {
            pfs.ADInclude = false;
            if (bnd.Components.Count == 0)
                return;

            pfs.ADInclude = true;

            foreach (BoundarySourceComponent bsc in bnd.Components)
            {
                ADBoundaryPfs adBoundaryPfs = new ADBoundaryPfs(_mhydroRootPfs);
                adBoundaryPfs.BoundaryID = pfs.ObjectID;
                adBoundaryPfs.BoundaryName = pfs.Name;

                if (_mike1DData.EcoLabData != null && _mike1DData.EcoLabData.Connection != null)
                {
                    adBoundaryPfs.ComponentType = EnumADComponentType.EcoLab;

                    if (_mike1DData.ADComponentData != null)
                    {
                        // FindIndex matches ids case-insensitively and returns -1 when none
                        // matches, so the +1 turns a match at index 2 into 3 and no match into 0.
                        // This leaves -1 to mean that no component data exists at all.
                        adBoundaryPfs.WQComponentID = _mike1DData.ADComponentData.Components.FindIndex(c => StringComparer.OrdinalIgnoreCase.Equals(c.Id, bsc.ComponentId)) + 1;
                    }
                    else
                    {
                        adBoundaryPfs.WQComponentID = -1;
                    }
                }
                else
                {
                    adBoundaryPfs.ComponentType = EnumADComponentType.Regular;
                    
                    ADComponentPfs componentPfs = null;
                    if (_mike1DData.ADComponentData != null)
                    {
                        // The component is matched case-insensitively by id, then the editor
                        // component is looked up by that id as a name, and the first hit is used.
                        // A miss at either step yields Guid.Empty.
                        ADComponent component = _mike1DData.ADComponentData.Components.Find(c => StringComparer.OrdinalIgnoreCase.Equals(c.Id, bsc.ComponentId));
                        if (component != null)
                        {
                            ADComponentPfs[] compPfs = _mhydroRootPfs.ADComponentList.FindByName(component.Id);
                            if (compPfs.Length > 0)
                            {
                                componentPfs = compPfs[0];
                            }
                        }
                    }
                    adBoundaryPfs.ADComponentID = componentPfs != null ? componentPfs.ObjectID : Guid.Empty;
                }
                
                adBoundaryPfs.ADBoundaryType = EnumADBoundaryType.Transport;
                AbstractBoundaryItem item = bsc.Items[0] as AbstractBoundaryItem;
                // When the first item is a combined HD/AD multiply item rather than a plain
                // boundary item, its AD part is used in its place.
                if (item == null && bsc.Items[0] is BoundaryItemHDADMultiply)
                {
                    // In order to support SourceDistributed
                    item = (bsc.Items[0] as BoundaryItemHDADMultiply).ADItem as AbstractBoundaryItem;
                }

                // If the resolved item is neither kind, ADInputType, scale and value stay at their
                // defaults, but the boundary is still added below.
                if (item is BoundaryItemTimeSeries)
                {
                    BoundaryItemTimeSeries boundaryItemTimeSeries = item as BoundaryItemTimeSeries;
                    adBoundaryPfs.ADInputType = EnumTemporalType.TimeSeries;
                    adBoundaryPfs.ADScale = boundaryItemTimeSeries.ScaleFactor;
                    adBoundaryPfs.ADTS.FilePath = boundaryItemTimeSeries.FilePath.FullFilePath;
                    adBoundaryPfs.ADTS.SelectedItems = new int[] { boundaryItemTimeSeries.ItemIndex + 1 };
                }
                else if (item is BoundaryItemConstant)
                {
                    BoundaryItemConstant boundaryItemConstant = item as BoundaryItemConstant;
                    adBoundaryPfs.ADInputType = EnumTemporalType.Constant;
                    adBoundaryPfs.ADScale = boundaryItemConstant.ScaleFactor;
                    adBoundaryPfs.ADConstant = boundaryItemConstant.ConstValue;
                }

                // Entries are added even when the component could not be resolved, carrying an id
                // of 0, -1 or Guid.Empty.
                pfs.ADBoundaryList.Add(adBoundaryPfs);
            }
        }
        #endregion        
    }
}
