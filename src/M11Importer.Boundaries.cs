/*
 * Converts the boundary data of the loaded MIKE 1D model into MHydro pfs objects on
 * _mhydroRootPfs. Import_Bnd11Data walks the boundary categories in turn. Located boundaries go
 * through Import_Bnd11Data_Item, which names a BoundaryPfs, lets a per-category delegate fill it,
 * and places it on the source's first location. Wind, Chezy, resistance and infiltration sources
 * instead fill wind-field lists, bed-resistance or groundwater-leakage settings. Imported IDs are
 * recorded in DABoundaryIDToName, where the first name stored for an ID is kept. Structure
 * boundaries only fill dambreaks that are already in Structures.DambreakList.
 */
using System;
using System.IO;
using System.Windows.Forms;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Math.Expression;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.Generic;


namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        #region "BND11"
        #region "Boundary data"
        /// <summary>
        /// Categories are handled in a fixed order: catchment runoff, open, point, distributed,
        /// global, then structure. BoundaryList receives entries in that order. When two boundaries
        /// share an ID, both are added to the list, but the mapping keeps the name from the earlier
        /// category.
        /// </summary>
        public void Import_Bnd11Data(Diagnostics diagnostics)
        {
            BoundaryData bndData = this._mike1DData.BoundaryData;

            //CatchmentrunoffBoundary Boundary

            foreach (CatchmentComponentSourceBoundary bnd in bndData.CatchmentComponentSourceBoundaries)
            {
                // The delegate supplies the content specific to runoff boundaries, while naming
                // and placement are shared with the other categories through
                // Import_Bnd11Data_Item.
                BoundaryPfs BND = this.Import_Bnd11Data_Item<CatchmentComponentSourceBoundary>(bnd, Import_Bnd11Data_Item_Runoff);
                _mhydroRootPfs.BoundaryList.Add(BND);

                // The ContainsKey test keeps the first pfs name stored for a BoundaryID and avoids
                // a second Add on the same key. A duplicate ID is still imported into BoundaryList
                // but is not remapped.
                if (!this.DABoundaryIDToName.ContainsKey(bnd.BoundaryID))
                {
                    this.DABoundaryIDToName.Add(bnd.BoundaryID, BND.Name);
                }
            }

            //Open Boundary

            foreach (IOpenSourceBoundary bnd in bndData.OpenSourceBoundaries)
            {
                // The interface item is cast to its concrete class because Import_Bnd11Data_Item
                // requires T to derive from AbstractSourceBoundary. An item of another
                // implementing class would make this cast throw InvalidCastException.
                OpenSourceBoundary bnd1 = (OpenSourceBoundary)bnd;
                BoundaryPfs BND = this.Import_Bnd11Data_Item<OpenSourceBoundary>(bnd1, Import_Bnd11Data_Item_Open);
                _mhydroRootPfs.BoundaryList.Add(BND);

                if (!this.DABoundaryIDToName.ContainsKey(bnd1.BoundaryID))
                {
                    this.DABoundaryIDToName.Add(bnd1.BoundaryID, BND.Name);
                }
            }

            //Point Boundary

            foreach (IPointSourceBoundary bnd in bndData.PointSourceBoundaries)
            {
                // Same cast-and-import pattern as open boundaries, with the point-source delegate
                // filling the content.
                PointSourceBoundary bnd1 = (PointSourceBoundary)bnd;
                BoundaryPfs BND = this.Import_Bnd11Data_Item<PointSourceBoundary>(bnd1, Import_Bnd11Data_Item_PointSource);
                _mhydroRootPfs.BoundaryList.Add(BND);

                if (!this.DABoundaryIDToName.ContainsKey(bnd1.BoundaryID))
                {
                    this.DABoundaryIDToName.Add(bnd1.BoundaryID, BND.Name);
                }
            }

            //Distribute boundary

            foreach (IDistributedSourceBoundary bnd in bndData.DistributedSourceBoundaries)
            {
                // Plain distributed boundaries share the Cq handling used for global overrides
                // below, through the same delegate.
                DistributedSourceBoundary bnd1 = (DistributedSourceBoundary)bnd;
                BoundaryPfs BND = this.Import_Bnd11Data_Item<DistributedSourceBoundary>(bnd1, Import_Bnd11Data_Item_Distributed);
                _mhydroRootPfs.BoundaryList.Add(BND);

                if (!this.DABoundaryIDToName.ContainsKey(bnd1.BoundaryID))
                {
                    this.DABoundaryIDToName.Add(bnd1.BoundaryID, BND.Name);
                }
            }

            //Global boundary

            foreach (IGlobalSourceBoundary bnd in bndData.GlobalSourceBoundaries)
            {
                GlobalSourceBoundary bnd1 = (GlobalSourceBoundary)bnd;
                // A global boundary has two parts: distributed overrides, dispatched on their type
                // here, and geo-located sources, each handed to Import_Bnd11Data_Global.
                foreach (IDistributedSourceBoundary distr in bnd1.DistributedOverrides)
                {
                    DistributedSourceBoundary v = (DistributedSourceBoundary)distr;
                    // Override types other than WindFriction, Chezy, Cq and Cq_CsHd fall through
                    // the switch and are skipped without any record.
                    switch (v.DistributedSourceType)
                    {
                        // Wind friction and Chezy overrides produce no BoundaryPfs. They become
                        // wind velocity and direction entries, or a bed-resistance factor entry.
                        case DistributedSourceBoundaryTypes.WindFriction:
                            this.Import_Bnd11Data_WindField(v);
                            break;
                        case DistributedSourceBoundaryTypes.Chezy:
                            this.Import_Bnd11Data_ResistFactor(v);
                            break;
                        // Cq and Cq_CsHd overrides are imported exactly like a top-level
                        // distributed boundary, so they take part in the same naming and
                        // first-wins mapping.
                        case DistributedSourceBoundaryTypes.Cq:
                        case DistributedSourceBoundaryTypes.Cq_CsHd:
                            BoundaryPfs BND = this.Import_Bnd11Data_Item<DistributedSourceBoundary>(v, Import_Bnd11Data_Item_Distributed);
                            _mhydroRootPfs.BoundaryList.Add(BND);

                            if (!this.DABoundaryIDToName.ContainsKey(v.BoundaryID))
                            {
                                this.DABoundaryIDToName.Add(v.BoundaryID, BND.Name);
                            }
                            break;
                    }
                }

                // Geo-located sources are processed after all overrides of the same global
                // boundary, so their BoundaryPfs entries follow the override entries in
                // BoundaryList.
                foreach (GlobalGeoLocatedSource v in bnd1.GeoLocatedSources)
                {
                    this.Import_Bnd11Data_Global(v);
                }
            }

            //Structure Boundary

            foreach (IStructureSourceBoundary Bnd in bndData.StructureSourceBoundaries)
            {
                StructureSourceBoundary bnd = (StructureSourceBoundary)Bnd;
                //DAMBREAK
                DambreakListPfs dambreakList = this._mhydroRootPfs.Structures.DambreakList;
                // The dambreak is matched to the structure by ID, ignoring case. A structure
                // boundary with no matching dambreak is dropped without notice, and structure
                // kinds other than dambreak are not looked up here.
                DambreakPfs dambreak = dambreakList.Find((DambreakPfs v) => v.ID.Equals(bnd.StructureId, StringComparison.OrdinalIgnoreCase));

                if (dambreak != null)
                {
                    this.Import_Bnd11Data_Dambreak(dambreak, bnd);
                }
            }
        }

        /// <summary>
        /// Builds one BoundaryPfs in a fixed order: name, then delegate content, then placement and
        /// shape. Placement uses only the first point location or the first span, so later entries
        /// are ignored. The boundary needs at least one location of the kind it is placed by.
        /// </summary>
        private BoundaryPfs Import_Bnd11Data_Item<T>(T bnd, BoundaryItemDelegate<T> itemLogic) where T : AbstractSourceBoundary
        {
            BoundaryPfs pfs = new BoundaryPfs(_mhydroRootPfs);
            // An ID with the "_autoid_section_" prefix is replaced by the next free name from
            // BoundaryList, so generated IDs never become names. Callers still use the original ID
            // as the DABoundaryIDToName key.
            if (bnd.BoundaryID.StartsWith("_autoid_section_"))
            {
                //In this case boundaryID is auto-generated - so need to provide unique name that is not autogenerated
                pfs.Name = _mhydroRootPfs.BoundaryList.GetNextObjectName();
            }
            else
            {
                pfs.Name = bnd.BoundaryID;
            }

            // The delegate runs before the branch and chainage are assigned. At that point the pfs
            // has only its name set.
            itemLogic(pfs, bnd);

            // The point-location test comes first, so a boundary matching both tests is placed at
            // a point rather than on a span. A boundary matching neither test gets no location and
            // no shape recalculation.
            if (bnd is AbstractLocationSourceBoundary)
            {
                AbstractLocationSourceBoundary v = bnd as AbstractLocationSourceBoundary;

                pfs.BranchName = v.PointLocations[0].ID;
                pfs.Chainage = v.PointLocations[0].Chainage;

                // ReCalculateShape follows the branch and chainage assignments so that the shape
                // is computed from the new location.
                pfs.ReCalculateShape();
            }
            else if (bnd is DistributedSourceBoundary)
            {
                DistributedSourceBoundary v = bnd as DistributedSourceBoundary;
                pfs.BranchName = v.LocationSpans[0].ID;
                // A span keeps both ends: the start chainage goes to Chainage and the end chainage
                // to ToChainage.
                pfs.Chainage = v.LocationSpans[0].StartChainage;
                pfs.ToChainage = v.LocationSpans[0].EndChainage;
                pfs.ReCalculateShape();
            }

            return pfs;
        }

        /// <summary>
        /// Each component of a wind-friction override becomes its own entry. "WindVelocity" adds an
        /// HDWindVelocityPfs to VelocityList, "WindDirection" adds an HDWindDirectionPfs to
        /// DirectionList, and any other component ID is ignored. Only Items[0] of a component is
        /// read. If that item is neither a time series nor a constant, the entry is still added
        /// without a temporal type or value set by this method.
        /// </summary>
        private void Import_Bnd11Data_WindField(DistributedSourceBoundary bnd)
        {
            AbstractBoundaryItem bndItem;

            foreach (BoundarySourceComponent component in bnd.Components)
            {
                // Both variables are reset for each component, so an unrecognised component cannot
                // reuse the previous iteration's object for placement.
                bndItem = null;
                MapObjectLineSpanBase distr = null;
                switch (component.ComponentId)
                {
                    case "WindVelocity":
                        HDWindVelocityPfs WND = new HDWindVelocityPfs(this._mhydroRootPfs);

                        bndItem = component.Items[0] as AbstractBoundaryItem;
                        if (bndItem is BoundaryItemTimeSeries)
                        {
                            BoundaryItemTimeSeries bndItemTimeSeries = bndItem as BoundaryItemTimeSeries;
                            WND.VelocityType = EnumTemporalType.EquidistantCalendarTimeSeriesDfs0;
                            WND.VelocityTS.FilePath = bndItemTimeSeries.FilePath.FullFilePath;
                            // SelectedItems gets ItemIndex shifted by one. For example, an
                            // ItemIndex of 2 is stored as item 3.
                            WND.VelocityTS.SelectedItems = new [] { bndItemTimeSeries.ItemIndex + 1 };
                        }
                        else if (bndItem is BoundaryItemConstant)
                        {
                            BoundaryItemConstant bndItemConstant = bndItem as BoundaryItemConstant;
                            WND.VelocityType = EnumTemporalType.Constant;
                            WND.VelocityValue = bndItemConstant.ConstValue;
                        }
                        this._mhydroRootPfs.HDWindField.VelocityList.Add(WND);
                        distr = WND;
                        string windVelocityId;
                        // The mapping key adds the wind-speed quantity ID to the boundary ID, so
                        // velocity and direction from one boundary get separate keys; a key that
                        // is already mapped is kept.
                        if (!this.DABoundaryIDToName.TryGetValue(bnd.BoundaryID + Quantity.Create(PredefinedQuantity.WindSpeed).Id, out windVelocityId))
                        {
                            DABoundaryIDToName.Add(bnd.BoundaryID + Quantity.Create(PredefinedQuantity.WindSpeed).Id, WND.ID);
                        }
                        break;
                    case "WindDirection":
                        HDWindDirectionPfs WDR = new HDWindDirectionPfs(this._mhydroRootPfs);

                        bndItem = component.Items[0] as AbstractBoundaryItem;
                        if (bndItem is BoundaryItemTimeSeries)
                        {
                            BoundaryItemTimeSeries bndItemTimeSeries = bndItem as BoundaryItemTimeSeries;
                            WDR.DirectionType = EnumTemporalType.EquidistantCalendarTimeSeriesDfs0;
                            WDR.DirectionTS.FilePath = bndItemTimeSeries.FilePath.FullFilePath;
                            WDR.DirectionTS.SelectedItems = new [] { bndItemTimeSeries.ItemIndex + 1 };
                         }
                        else if (bndItem is BoundaryItemConstant)
                        {
                            BoundaryItemConstant bndItemConstant = bndItem as BoundaryItemConstant;
                            WDR.DirectionType = EnumTemporalType.Constant;
                            WDR.DirectionValue = bndItemConstant.ConstValue;
                        }
                        this._mhydroRootPfs.HDWindField.DirectionList.Add(WDR);
                        distr = WDR;
                        string windDirId;
                        // The direction key is built like the velocity key, but with the
                        // wind-direction quantity ID appended. One boundary can therefore map both
                        // of its components.
                        if (!this.DABoundaryIDToName.TryGetValue(bnd.BoundaryID + Quantity.Create(PredefinedQuantity.WindDirection).Id,out windDirId)){
                             DABoundaryIDToName.Add(bnd.BoundaryID + Quantity.Create(PredefinedQuantity.WindDirection).Id, WDR.ID);
                        }                      
                        break;
                }

                // distr is set only when a recognised component was handled. A handled component
                // also switches on wind shear stress for the whole wind field and is placed on the
                // boundary's first span.
                if (distr != null)
                {
                    this._mhydroRootPfs.HDWindField.IncludeWindShearStress = true;
                    distr.BranchName = bnd.LocationSpans[0].ID;
                    distr.Chainage = bnd.LocationSpans[0].StartChainage;
                    distr.ToChainage = bnd.LocationSpans[0].EndChainage;
                    distr.ReCalculateShape();
                }
            }
        }
        
        /// <summary>
        /// A Chezy override becomes one bed-resistance factor entry placed on the first span, and
        /// the include flag is switched on. Only Items[0] is read.
        /// </summary>
        private void Import_Bnd11Data_ResistFactor(DistributedSourceBoundary bnd)
        {
            HDBedResistanceFactorPfs BFC = new HDBedResistanceFactorPfs(this._mhydroRootPfs);

            AbstractBoundaryItem bndItem = bnd.Items[0] as AbstractBoundaryItem;
            if (bndItem is BoundaryItemTimeSeries)
            {
                BoundaryItemTimeSeries bndItemTimeSeries = bndItem as BoundaryItemTimeSeries;
                BFC.FactorType = EnumTemporalType.EquidistantCalendarTimeSeriesDfs0;
                BFC.FactorTS.FilePath = bndItemTimeSeries.FilePath.FullFilePath;
                BFC.FactorTS.SelectedItems = new [] { bndItemTimeSeries.ItemIndex + 1 };
           }
            else if (bndItem is BoundaryItemConstant)
            {
                BoundaryItemConstant bndItemConstant = bndItem as BoundaryItemConstant;
                BFC.FactorType = EnumTemporalType.Constant;
                BFC.FactorValue = bndItemConstant.ConstValue;
            }

            this._mhydroRootPfs.HDBedResistanceFactorList.Add(BFC);
            this._mhydroRootPfs.HDBedResistanceFactorList.IncludeBedResistanceFactor = true;

            BFC.BranchName = bnd.LocationSpans[0].ID;
            BFC.Chainage = bnd.LocationSpans[0].StartChainage;
            BFC.ToChainage = bnd.LocationSpans[0].EndChainage;
            BFC.ReCalculateShape();

            // The mapping stores the span's branch name for this ID, not a pfs name, and an ID
            // already mapped is left unchanged.
            if (!this.DABoundaryIDToName.ContainsKey(bnd.BoundaryID))
            {
                this.DABoundaryIDToName.Add(bnd.BoundaryID, BFC.BranchName);
            }
        }

        //-----GLOBAL-----
        private void Import_Bnd11Data_Global(GlobalGeoLocatedSource bnd)
        {
            // Dispatches one geo-located global source on its type. Lateral discharge and momentum
            // policies become BoundaryPfs entries with LocationType All. Wind, resistance and
            // infiltration policies write fields on shared global objects, so a later source of
            // the same type overwrites an earlier one. Any other type does nothing.
            BoundaryPfs pfs = null;
            AbstractBoundaryItem bndItem = null;
            switch (bnd.GlobalSourceBoundaryType)
             {
                case GlobalSourceBoundaryTypes.LateralDischargePolicy:
                    pfs = new BoundaryPfs(this._mhydroRootPfs);
                    // The naming rule copies the one in Import_Bnd11Data_Item, because these
                    // entries are built without that method.
                    if (bnd.BoundaryID.StartsWith("_autoid_section_"))
                    { 
                        //In this case boundaryID is auto-generated - so need to provide unique name that is not autogenerated
                        pfs.Name = _mhydroRootPfs.BoundaryList.GetNextObjectName();
                    }
                    else 
                    {
                        pfs.Name = bnd.BoundaryID;
                    }
                    pfs.BoundaryType = EnumBoundaryType.Cq;
                    pfs.LocationType = EnumLocationType.All;
                    // The factor evaluates to 1/86,400,000, about 1.157e-8, and is passed on to
                    // Import_Bnd11Data_HD with the pfs and the source.
                    this.Import_Bnd11Data_HD(pfs, bnd, 1d / (24d * 60d * 60d * 1000d));
                    this._mhydroRootPfs.BoundaryList.Add(pfs);

                    if (!this.DABoundaryIDToName.ContainsKey(bnd.BoundaryID))
                    {
                        this.DABoundaryIDToName.Add(bnd.BoundaryID, pfs.Name);
                    }
                    break;
                case GlobalSourceBoundaryTypes.LateralMomentumPolicy:
                    pfs = new BoundaryPfs(this._mhydroRootPfs);
                    if (bnd.BoundaryID.StartsWith("_autoid_section_"))
                    {
                        //In this case boundaryID is auto-generated - so need to provide unique name that is not autogenerated
                        pfs.Name = _mhydroRootPfs.BoundaryList.GetNextObjectName();
                    }
                    else
                    {
                        pfs.Name = bnd.BoundaryID;
                    }

                    // The momentum policy differs from the discharge policy only in using
                    // BoundaryType Cq_CsHd.
                    pfs.BoundaryType = EnumBoundaryType.Cq_CsHd;
                    pfs.LocationType = EnumLocationType.All;
                    this.Import_Bnd11Data_HD(pfs, bnd, (1d / (24d * 60d * 60d * 1000d)));
                    this._mhydroRootPfs.BoundaryList.Add(pfs);

                    if (!this.DABoundaryIDToName.ContainsKey(bnd.BoundaryID))
                    {
                        this.DABoundaryIDToName.Add(bnd.BoundaryID, pfs.Name);
                    }
                    break;
                case GlobalSourceBoundaryTypes.Wind:
                    // Wind shear stress is switched on before the components are read, so it stays
                    // on even if no component has a recognised ID.
                    this._mhydroRootPfs.HDWindField.IncludeWindShearStress = true;
                    foreach (BoundarySourceComponent Component in bnd.Components)
                    {
                        // Items[0] is read for every component, including those whose ID matches
                        // neither case.
                        bndItem = Component.Items[0] as AbstractBoundaryItem;
                        switch (Component.ComponentId)
                        {
                            case "WindVelocity":
                                if (bndItem is BoundaryItemTimeSeries)
                                {
                                    BoundaryItemTimeSeries bndItemTimeSeries = bndItem as BoundaryItemTimeSeries;
                                    this._mhydroRootPfs.HDWindField.WindVelocityType = EnumTemporalType.EquidistantCalendarTimeSeriesDfs0;
                                    this._mhydroRootPfs.HDWindField.WindVelocityTS.FilePath = bndItemTimeSeries.FilePath.FullFilePath;
                                    // Global wind writes the field-wide velocity settings, not a
                                    // VelocityList entry. The item number is shifted by one, as in
                                    // the distributed case.
                                    this._mhydroRootPfs.HDWindField.WindVelocityTS.SelectedItems = new [] { bndItemTimeSeries.ItemIndex + 1 };
                                }
                                else if (bndItem is BoundaryItemConstant)
                                {
                                    BoundaryItemConstant bndItemConstant = bndItem as BoundaryItemConstant;
                                    this._mhydroRootPfs.HDWindField.WindVelocityType = EnumTemporalType.Constant;
                                    this._mhydroRootPfs.HDWindField.WindVelocityValue = bndItemConstant.ConstValue;
                                }
                                break;
                            case "WindDirection":
                                if (bndItem is BoundaryItemTimeSeries)
                                {
                                    BoundaryItemTimeSeries bndItemTimeSeries = bndItem as BoundaryItemTimeSeries;
                                    this._mhydroRootPfs.HDWindField.WindDirectionType = EnumTemporalType.EquidistantCalendarTimeSeriesDfs0;
                                    this._mhydroRootPfs.HDWindField.WindDirectionTS.FilePath = bndItemTimeSeries.FilePath.FullFilePath;
                                    this._mhydroRootPfs.HDWindField.WindDirectionTS.SelectedItems = new [] { bndItemTimeSeries.ItemIndex + 1 };
                                }
                                else if (bndItem is BoundaryItemConstant)
                                {
                                    BoundaryItemConstant bndItemConstant = bndItem as BoundaryItemConstant;
                                    this._mhydroRootPfs.HDWindField.WindDirectionType = EnumTemporalType.Constant;
                                    this._mhydroRootPfs.HDWindField.WindDirectionValue = bndItemConstant.ConstValue;
                                }
                                break;
                        }
                    }
                    // No pfs exists for global wind, so the boundary ID is mapped to the fixed
                    // label "GLOBAL WIND" instead of a name.
                    if (!this.DABoundaryIDToName.ContainsKey(bnd.BoundaryID))
                    {
                        this.DABoundaryIDToName.Add(bnd.BoundaryID, "GLOBAL WIND");
                    }
                    break;
                    
                case GlobalSourceBoundaryTypes.ResistancePolicy:
                    // The resistance policy sets the factor on the list itself rather than adding
                    // an entry. It creates no mapping in DABoundaryIDToName.
                    this._mhydroRootPfs.HDBedResistanceFactorList.IncludeBedResistanceFactor = true;
                    bndItem = bnd.Items[0] as AbstractBoundaryItem;
                    if (bndItem is BoundaryItemTimeSeries)
                    {
                        BoundaryItemTimeSeries bndItemTimeSeries = bndItem as BoundaryItemTimeSeries;
                        this._mhydroRootPfs.HDBedResistanceFactorList.FactorType = EnumTemporalType.EquidistantCalendarTimeSeriesDfs0;
                        this._mhydroRootPfs.HDBedResistanceFactorList.FactorTS.FilePath = bndItemTimeSeries.FilePath.FullFilePath;
                        this._mhydroRootPfs.HDBedResistanceFactorList.FactorTS.SelectedItems = new [] { bndItemTimeSeries.ItemIndex + 1 };
                    }
                    else if (bndItem is BoundaryItemConstant)
                    {
                        BoundaryItemConstant bndItemConstant = bndItem as BoundaryItemConstant;
                        this._mhydroRootPfs.HDBedResistanceFactorList.FactorType = EnumTemporalType.Constant;
                        this._mhydroRootPfs.HDBedResistanceFactorList.FactorValue = bndItemConstant.ConstValue;
                    }
                    break;
                    
                case GlobalSourceBoundaryTypes.InfiltrationPolicy:
                    // The infiltration policy sets the groundwater head on GWLeakageList from
                    // Items[0]. It sets no include flag and creates no mapping.
                    bndItem = bnd.Items[0] as AbstractBoundaryItem;
                    if (bndItem is BoundaryItemTimeSeries)
                      {
                        BoundaryItemTimeSeries bndItemTimeSeries = bndItem as BoundaryItemTimeSeries;
                        this._mhydroRootPfs.GWLeakageList.GWHeadType = EnumTemporalType.EquidistantCalendarTimeSeriesDfs0;
                          this._mhydroRootPfs.GWLeakageList.GWHeadTS.FilePath = bndItemTimeSeries.FilePath.FullFilePath;
                        this._mhydroRootPfs.GWLeakageList.GWHeadTS.SelectedItems = new [] { bndItemTimeSeries.ItemIndex + 1 };
                    }
                    else if (bndItem is BoundaryItemConstant)
                    {
                        BoundaryItemConstant bndItemConstant = bndItem as BoundaryItemConstant;
                        this._mhydroRootPfs.GWLeakageList.GWHeadType = EnumTemporalType.Constant;
                        this._mhydroRootPfs.GWLeakageList.GWHeadValue = bndItemConstant.ConstValue;
                    }
                     break;
             }
        }


        #endregion
        #endregion
    }
}
