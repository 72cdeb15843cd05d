/*
 * Builds bridge definitions from imported bridge structures. The structures are grouped by branch
 * and chainage, and each group becomes one BridgePfs whose sub-bridges match the group's members.
 * Each sub-bridge's options, surface-flow method, submergence and overflow settings and
 * cross-sections are copied from the structure's flags, geometry and coefficient tables, using the
 * shared helpers MakeBridgeTablePfs, MakeBridgeTablePfsTranspose, MultiTableToSingleTable and
 * AddPointsToCrossSection. Culverts and weirs are looked up by name in lists already held on
 * _mhydroRootPfs, so they must be imported before this runs. The simulation's QH flag is written
 * once, after every group is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.MHydro.Data;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer {
        // at the moment bridges are imported with all the data, regardless of the method they use and of the value in the flag

        private void ImportBridgesStructure(Dictionary<IStructure, Tuple<Guid, double>> subBridges)
        {
            // The lookup is keyed on the (branch Guid, chainage) tuple, which Tuple compares by
            // value. Sub-bridges with the same branch and exactly equal chainage therefore form
            // one group, while a chainage differing in the last bit starts a separate bridge.
            var groupedBridges = subBridges.ToLookup(s => s.Value, s => s.Key).Where(x => x.Count() >= 1).ToList();
            // Both are declared outside the loop, so useQH collects an OR over every sub-bridge of
            // every group, not just the current bridge.
            BridgePfs bridge = null;
            bool useQH = false;
            foreach (var bridgeGroup in groupedBridges)
            {
                Tuple<Guid, double> location = bridgeGroup.Key;
                // The first member of the group supplies the ID and name for the whole bridge. The
                // other members only contribute sub-bridge names.
                IStructure firstSubBridge = bridgeGroup.First();

                // A fresh BridgePfs is created for each group, so no data carries over from the
                // previous group's bridge.
                bridge = new BridgePfs(_mhydroRootPfs);

                string id = firstSubBridge.ID;
                // IndexOf returns the first match, ignoring case.
                int index = id.IndexOf("Opening", StringComparison.OrdinalIgnoreCase);
                // The suffix is cut only when "Opening" starts within the last 10 characters. For
                // example, "B1Opening2" (length 10) has index 2, and 2 >= 0 holds, so the ID
                // becomes "B1". In "OpeningBridge1" (length 14) the index is 0, which is below 4,
                // so the ID is kept.
                if (index >= 0 && index >= id.Length - 10)
                    id = id.Substring(0, index);
                bridge.ID = id;
                bridge.Name = id;
                bridge.BranchID = location.Item1;
                bridge.Chainage = location.Item2;

                // Clearing first makes sure the list holds only the sub-bridges added from this
                // group, in the group's enumeration order.
                bridge.SubBridges.Clear();

                // Each structure in the group becomes one SubBridgePfs, named after that
                // structure's own ID rather than the trimmed bridge ID.
                foreach (var subBridgeStructure in bridgeGroup) {
                    SubBridgePfs newSubBridge = new SubBridgePfs(_mhydroRootPfs);
                    newSubBridge.Name = subBridgeStructure.ID;
                    bridge.SubBridges.Add(newSubBridge);

                    var m1dBridge = subBridgeStructure as BridgeBase;

                    // Once any sub-bridge has UsePreProcessedBridgeTable set, useQH stays true for
                    // the rest of the import.
                    useQH = useQH || m1dBridge.UsePreProcessedBridgeTable;
                    var option = newSubBridge.Option;
                    option.IncludeAsymmetry = m1dBridge.IsAsymmetric;
                    option.IncludeDykes = m1dBridge.UseSpurDykes;
                    option.IncludeEccentricity = m1dBridge.UseEccentricity;
                    option.IncludePiers = m1dBridge.UsePiers;
                    option.IncludeSkewness = m1dBridge.UseSkewness;

                    #region FHWA

                    // This block and the cross-section block below test the geometry type
                    // independently. The geometry's runtime type decides which option tables get
                    // filled, whatever the Method value is.
                    if (m1dBridge.BridgeGeometry is FHWABridgeGeometry) {
                        var geometry = m1dBridge.BridgeGeometry as FHWABridgeGeometry;
                        option.Angle = geometry.skewnessAngle;

                        var spurDykes = option.DykesTable;
                        spurDykes.LengthSpurL = geometry.SpurDykesLengthLeft;
                        spurDykes.LengthSpurR = geometry.SpurDykesLengthRight;
                        // Submerged maps to Submerged, and every other spur type maps to Emerged.
                        // The right side on the next statement uses the same mapping.
                        spurDykes.TypeSpurL = geometry.spurDykesTypeLeft == Mike1D.StructureModule.SpurType.Submerged
                            ? EnumBridgeSpurDykesType.Submerged
                            : EnumBridgeSpurDykesType.Emerged;
                        spurDykes.TypeSpurR = geometry.spurDykesTypeRight == Mike1D.StructureModule.SpurType.Submerged
                            ? EnumBridgeSpurDykesType.Submerged
                            : EnumBridgeSpurDykesType.Emerged;
                        spurDykes.OffsetSpurL = geometry.SpurDykesOffsetLeft;
                        spurDykes.OffsetSpurR = geometry.SpurDykesOffsetRight;
                        spurDykes.AngleSpurL = geometry.SpurDykesAngleLeft;
                        spurDykes.AngleSpurR = geometry.SpurDykesAngleRight;

                        //depending on what's stored
                        if (geometry.ModeLeft != FHWAMode.Combined && m1dBridge.Dykes1 != null && m1dBridge.Dykes2 != null) {
                            // Dyke tables are copied only when the left mode is not Combined and
                            // both Dykes1 and Dykes2 are present. The two tables are merged into
                            // one by MultiTableToSingleTable.
                            List<double[][,]> dykesTables = new List<double[][,]>() { m1dBridge.Dykes1, m1dBridge.Dykes2 };
                            var dykesTable = MultiTableToSingleTable(dykesTables);
                            MakeBridgeTablePfs(spurDykes.TableL, dykesTable);

                            // When the bridge is asymmetric, the right dyke table is filled from
                            // the same merged table, passing index 1 where the left call uses the
                            // defaults.
                            if (m1dBridge.IsAsymmetric)
                                MakeBridgeTablePfs(spurDykes.TableR, dykesTable, false, 1);
                        }

                        MakeBridgeTablePfs(option.EccentTable, m1dBridge.Eccentricity);

                        var piers = option.PiersTable;
                        piers.WBlockedPiers = geometry.pierBp;
                        // UsePiersPiles selects USBPR, and otherwise WSPRO. Either way the Piers
                        // table is then copied into PiersTable.
                        piers.TypePiers = m1dBridge.UsePiersPiles ? EnumBridgePierPilesWsproType.USBPR : EnumBridgePierPilesWsproType.WSPRO;
                        if (piers.TypePiers == EnumBridgePierPilesWsproType.USBPR)
                        {
                            MakeBridgeTablePfs(piers.PiersTable, m1dBridge.Piers);
                        }
                        else
                        {
                            MakeBridgeTablePfs(piers.PiersTable, m1dBridge.Piers);    
                        }

                    }

                    #endregion

                    #region USBPR

                    if (m1dBridge.BridgeGeometry is CrossSectionBridgeGeometry)
                    {
                        var geometry = m1dBridge.BridgeGeometry as CrossSectionBridgeGeometry;
                        // For cross-section geometry, the skew angle and the skew, eccentricity
                        // and pier tables go into the USBPR-specific option fields instead of the
                        // FHWA ones.
                        option.Angle = geometry.skewnessAngle;

                        MakeBridgeTablePfs(option.SkewTable, m1dBridge.Skew);
                        MakeBridgeTablePfs(option.EccentTableUSBPR, m1dBridge.Eccentricity, true);

                        var usbprPiers = option.PiersTableUSBPR;
                        usbprPiers.WBlockedPiers = geometry.pierBp;
                        
                        MakeBridgeTablePfs(usbprPiers.Table, m1dBridge.Piers);
                    }

                    #endregion

                    var surfaceFlow = newSubBridge.FreeSurfaceFlow;
                    // Absolute maps to Absolute, and any other discharge coefficient type maps to
                    // Submergence_Degree.
                    surfaceFlow.Ratio = m1dBridge.DisCoefType == DisCoefType.Absolute
                        ? EnumSurfaceFlowRatio.Absolute
                        : EnumSurfaceFlowRatio.Submergence_Degree;


                    // we can take opening data from CrossSectionBridgeGeometry
                    if (m1dBridge.Method == BridgeType.CulvertOpening || m1dBridge.Method == BridgeType.FHWA ||
                        m1dBridge.Method == BridgeType.Opening)
                    {
                        // For these three methods the geometry is read as
                        // CrossSectionBridgeGeometry, which supplies resistance and waterway
                        // lengths.
                        var geometry = m1dBridge.BridgeGeometry as CrossSectionBridgeGeometry;
                        var formula = geometry.resistType;
                        // Chezy maps to Chezy, and every other resistance formulation is stored as
                        // Manning.
                        if (formula == LANNOLOR.Mike1D.Generic.ResistanceFormulation.Chezy)
                        {
                            surfaceFlow.ResistType = EnumResistanceType.Chezy;
                        }
                        else
                        {
                            surfaceFlow.ResistType = EnumResistanceType.Manning;
                        }
                        
                        surfaceFlow.ResistValue = geometry.resistValue;
                        surfaceFlow.Length = geometry.WaterWayLengthLeft;
                        surfaceFlow.LengthRight = geometry.WaterWayLengthRight;
                    }

                        // arches
                    else if (m1dBridge.Method == BridgeType.HydraulicArches || m1dBridge.Method == BridgeType.BriesArchBridge)
                    {
                        // Both arch methods copy arch count, curvature levels, radius and opening
                        // widths from ArchPierBridgeGeometry.
                        var geometry = m1dBridge.BridgeGeometry as ArchPierBridgeGeometry;
                        surfaceFlow.NoArches = geometry.nArches;
                        surfaceFlow.BottomArchLevel = geometry.bottomCurvature;
                        surfaceFlow.TopArchLevel = geometry.topCurvature;
                        surfaceFlow.OpeningWidth = geometry.openWidth;
                        surfaceFlow.ArcRadius = geometry.radiusCurvature;
                        surfaceFlow.OpeningWidth = geometry.openWidthSub;
                    }

                    else if (m1dBridge.Method == BridgeType.NaglerWeir ||
                             m1dBridge.Method == BridgeType.Yarnell)
                    {
                        // For Nagler and Yarnell the arch-pier geometry may be absent. Its fields
                        // are copied only when the cast succeeds, and otherwise the surface-flow
                        // values are left as they were.
                        var geometry = m1dBridge.BridgeGeometry as ArchPierBridgeGeometry;
                        if (geometry != null)
                        {
                            surfaceFlow.NoArches = geometry.nArches;
                            surfaceFlow.BottomArchLevel = geometry.bottomCurvature;
                            surfaceFlow.TopArchLevel = geometry.topCurvature;
                            surfaceFlow.OpeningWidth = geometry.openWidth;
                            surfaceFlow.ArcRadius = geometry.radiusCurvature;
                        }
                    }

                    //add submergence loss
                    if (m1dBridge.BridgeSubmergence != null) {
                        // The contraction and expansion losses are taken whenever submergence data
                        // exists, before and independent of the submergence method handled further
                        // down.
                        surfaceFlow.ContractionLoss = m1dBridge.BridgeSubmergence.ContractionLoss;
                        surfaceFlow.ExpansionLoss = m1dBridge.BridgeSubmergence.ExpansionLoss;
                    }

                    // Each bridge method selects a surface-flow method and the tables it needs.
                    // Methods not listed here leave surfaceFlow.Method unchanged.
                    switch (m1dBridge.Method) {
                        case BridgeType.CulvertOpening:
                            surfaceFlow.Method = EnumSurfaceFlowMethod.USBPRCulvert;
                            break;
                        case BridgeType.FHWA:
                            // The braces only scope the FHWA locals. The break at the end of the
                            // block ends this case.
                            surfaceFlow.Method = EnumSurfaceFlowMethod.FHWA;
                            {
                                var geometry = m1dBridge.BridgeGeometry as FHWABridgeGeometry;

                                // FHWA reads its levels from FHWABridgeGeometry, while the
                                // resistance and waterway lengths above were read through the
                                // CrossSectionBridgeGeometry cast.
                                surfaceFlow.Level = geometry.WaterWayLevelLeft;
                                surfaceFlow.LevelRight = geometry.WaterWayLevelRight;

                                // The left mode always sets OpeningType. Only asymmetric bridges
                                // set OpeningTypeRight, and only asymmetric bridges read it below.
                                switch(geometry.ModeLeft)
                                {
                                case FHWAMode.Combined:
                                    surfaceFlow.OpeningType = EnumBridgeOpeningType.Combined;
                                    break;
                                case FHWAMode.Bridge:
                                    surfaceFlow.OpeningType = EnumBridgeOpeningType.Bridge;
                                    break;
                                case FHWAMode.Culvert:
                                    surfaceFlow.OpeningType = EnumBridgeOpeningType.Culvert;
                                    break;
                                case FHWAMode.NoData:
                                    surfaceFlow.OpeningType = EnumBridgeOpeningType.None;
                                    break;
                                }

                                if (m1dBridge.IsAsymmetric)
                                {
                                    switch(geometry.ModeRight)
                                    {
                                    case FHWAMode.Combined:
                                        surfaceFlow.OpeningTypeRight = EnumBridgeOpeningType.Combined;
                                        break;
                                    case FHWAMode.Bridge:
                                        surfaceFlow.OpeningTypeRight = EnumBridgeOpeningType.Bridge;
                                        break;
                                    case FHWAMode.Culvert:
                                        surfaceFlow.OpeningTypeRight = EnumBridgeOpeningType.Culvert;
                                        break;
                                    case FHWAMode.NoData:
                                        surfaceFlow.OpeningTypeRight = EnumBridgeOpeningType.None;
                                        break;
                                    }
                                }

                                // NoData maps to None, which selects the type-I geometry tables.
                                // Every other mode fills the mode-specific tables in the else
                                // branch.
                                if (surfaceFlow.OpeningType == EnumBridgeOpeningType.None)
                                {
                                    var tableGeometryPfs = surfaceFlow.TableGeometry;
                                    // KM maps to KM, and any other entrance type maps to RWA.
                                    tableGeometryPfs.TypeTypeIEditL = geometry.EntranceTypeLeft == EntranceType.KM
                                        ? EnumBridgeGeometryTable1Type.KM
                                        : EnumBridgeGeometryTable1Type.RWA;
                                    tableGeometryPfs.RadTypeIEditL = geometry.EntranceRadiusLeft;
                                    tableGeometryPfs.WidthTypeIEditL = geometry.EntranceWidthLeft;
                                    tableGeometryPfs.AngleTypeIEditL = geometry.EntranceAngleLeft;
                                    // The entrance and base-coefficient tables are copied
                                    // transposed and the Froude table is not. The right-side calls
                                    // repeat this with index 1.
                                    MakeBridgeTablePfsTranspose(tableGeometryPfs.EntranceTableL, m1dBridge.Entrance);
                                    MakeBridgeTablePfs(tableGeometryPfs.FroudeTableL, m1dBridge.Froude);
                                    MakeBridgeTablePfsTranspose(tableGeometryPfs.BasecoefTableL_I, m1dBridge.BaseCoef);
                                    if (m1dBridge.IsAsymmetric) {
                                        tableGeometryPfs.TypeTypeIEditR = geometry.EntranceTypeRight == EntranceType.KM
                                            ? EnumBridgeGeometryTable1Type.KM
                                            : EnumBridgeGeometryTable1Type.RWA;
                                        tableGeometryPfs.RadTypeIEditR = geometry.EntranceRadiusRight;
                                        tableGeometryPfs.WidthTypeIEditR = geometry.EntranceWidthRight;
                                        tableGeometryPfs.AngleTypeIEditR = geometry.EntranceAngleRight;
                                        MakeBridgeTablePfsTranspose(tableGeometryPfs.EntranceTableR, m1dBridge.Entrance, false, 1);
                                        MakeBridgeTablePfs(tableGeometryPfs.FroudeTableR, m1dBridge.Froude, false, 1);
                                        MakeBridgeTablePfsTranspose(tableGeometryPfs.BasecoefTableR_I, m1dBridge.BaseCoef, false, 1);
                                    }
                                }
                                else
                                {
                                    // In this branch OpeningType is Bridge, Combined or Culvert,
                                    // so the default only throws for a value outside those cases.
                                    // The Entrance data goes to the average-depth, abutment or
                                    // wingwalls table depending on the opening type.
                                    switch (surfaceFlow.OpeningType) {
                                        case EnumBridgeOpeningType.Bridge:
                                            MakeBridgeTablePfsTranspose(surfaceFlow.TableGeometry.AvarageDepthTableL, m1dBridge.Entrance,
                                                true, 0);
                                            break;
                                        case EnumBridgeOpeningType.Combined:
                                            MakeBridgeTablePfsTranspose(surfaceFlow.TableGeometry.AbutmentTableL, m1dBridge.Entrance,
                                                true, 0);
                                            break;
                                        case EnumBridgeOpeningType.Culvert:
                                            MakeBridgeTablePfsTranspose(surfaceFlow.TableGeometry.WingwallsTableL, m1dBridge.Entrance,
                                                false, 0);
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }

                                    // The second switch pairs each opening type with its own
                                    // base-coefficient table, numbered II, III or IV, and sets
                                    // that type's table flag to false.
                                    var tableGeometry = surfaceFlow.TableGeometry;
                                    tableGeometry.EmbankmentL = geometry.SlopeLeft;
                                    switch (surfaceFlow.OpeningType) {
                                        case EnumBridgeOpeningType.Bridge:
                                            MakeBridgeTablePfsTranspose(tableGeometry.BasecoefTableL_II, m1dBridge.BaseCoef, true);
                                            tableGeometry.AverageDepthL = false;
                                            break;
                                        case EnumBridgeOpeningType.Combined:
                                            MakeBridgeTablePfsTranspose(tableGeometry.BasecoefTableL_III, m1dBridge.BaseCoef, true);
                                            tableGeometry.AbutmentL = false;
                                            break;
                                        case EnumBridgeOpeningType.Culvert:
                                            MakeBridgeTablePfsTranspose(tableGeometry.BasecoefTableL_IV, m1dBridge.BaseCoef, true);
                                            tableGeometry.WingwallsL = false;
                                            break;
                                        default:
                                            throw new ArgumentOutOfRangeException();
                                    }
                                    // BaseCoefL is set to false for every left opening type after
                                    // the tables are filled.
                                    tableGeometry.BaseCoefL = false;

                                    if (m1dBridge.IsAsymmetric) {
                                        // The right side mirrors the left-side steps, using
                                        // OpeningTypeRight and passing index 1 to the table
                                        // helpers.
                                        switch (surfaceFlow.OpeningTypeRight) {
                                            case EnumBridgeOpeningType.Bridge:
                                                MakeBridgeTablePfsTranspose(surfaceFlow.TableGeometry.AvarageDepthTableR,
                                                    m1dBridge.Entrance, true, 1);
                                                break;
                                            case EnumBridgeOpeningType.Combined:
                                                MakeBridgeTablePfsTranspose(surfaceFlow.TableGeometry.AbutmentTableR,
                                                    m1dBridge.Entrance, true, 1);
                                                break;
                                            case EnumBridgeOpeningType.Culvert:
                                                MakeBridgeTablePfsTranspose(surfaceFlow.TableGeometry.WingwallsTableR, m1dBridge.Entrance,
                                                    false, 1);
                                                break;
                                            default:
                                                throw new ArgumentOutOfRangeException();
                                        }

                                        tableGeometry.EmbankmentR = geometry.SlopeRight;
                                        switch (surfaceFlow.OpeningTypeRight) {
                                            case EnumBridgeOpeningType.Bridge:
                                                // The right side takes the second base-coefficient
                                                // table and clears the right-side flags.
                                                MakeBridgeTablePfsTranspose(tableGeometry.BasecoefTableR_II, m1dBridge.BaseCoef, true, 1);
                                                tableGeometry.AverageDepthR = false;
                                                break;
                                            case EnumBridgeOpeningType.Combined:
                                                MakeBridgeTablePfsTranspose(tableGeometry.BasecoefTableR_III, m1dBridge.BaseCoef, true, 1);
                                                tableGeometry.AbutmentR = false;
                                                break;
                                            case EnumBridgeOpeningType.Culvert:
                                                MakeBridgeTablePfsTranspose(tableGeometry.BasecoefTableR_IV, m1dBridge.BaseCoef, true, 1);
                                                tableGeometry.WingwallsR = false;
                                                break;
                                            default:
                                                throw new ArgumentOutOfRangeException();
                                        }

                                        // BaseCoefR is set to false only for asymmetric bridges,
                                        // matching BaseCoefL on the left.
                                        tableGeometry.BaseCoefR = false;
                                    }
                                }
                                break;
                            }

                        case BridgeType.HydraulicArches:
                            surfaceFlow.Method = EnumSurfaceFlowMethod.USBPRArch;
                            // Both arch methods take only the BaseCoef table, each into its own
                            // surface-flow table.
                            MakeBridgeTablePfs(surfaceFlow.TableHydraArch, m1dBridge.BaseCoef, true);
                            break;

                        case BridgeType.NaglerWeir:
                            surfaceFlow.Method = EnumSurfaceFlowMethod.USBPRPressureWeir;
                            // The Nagler table is built by merging BaseCoef, Beta and Theta in
                            // that order into one table.
                            var tables = new List<double[][,]>() {m1dBridge.BaseCoef, m1dBridge.Beta, m1dBridge.Theta};
                            MakeBridgeTablePfs(surfaceFlow.TableNagler, MultiTableToSingleTable(tables));
                            break;

                        case BridgeType.BriesArchBridge:
                            surfaceFlow.Method = EnumSurfaceFlowMethod.USBPRBriesMount;
                            MakeBridgeTablePfs(surfaceFlow.TableBieryArch, m1dBridge.BaseCoef, true);
                            break;

                        case BridgeType.Opening:
                            surfaceFlow.Method = EnumSurfaceFlowMethod.USBPR;
                            var usbprPfs = surfaceFlow.TableUSBPR;
                            // The USBPR method takes BaseCoef transposed and puts the Entrance
                            // data, not transposed, into the velocity distribution table.
                            MakeBridgeTablePfsTranspose(usbprPfs.BaseCoefTable, m1dBridge.BaseCoef);
                            MakeBridgeTablePfs(usbprPfs.VeloDistribTable, m1dBridge.Entrance, true);
                            break;

                        case BridgeType.Yarnell:
                            surfaceFlow.Method = EnumSurfaceFlowMethod.Yarnell;
                            // Yarnell reads its coefficients from the Piers table.
                            MakeBridgeTablePfs(surfaceFlow.TableYarnell, m1dBridge.Piers);
                            break;
                    }


                    var submerged = newSubBridge.SubmergenceOverflow;
                    // Both flags give Both, and submergence alone gives Submergence. Overflow
                    // alone and the case where neither flag is set both give Overflow.
                    if (m1dBridge.UseSubmergence && m1dBridge.UseOverflow)
                        submerged.Include = EnumSubmergenceOverflowInclude.Both;
                    else if (m1dBridge.UseSubmergence && !m1dBridge.UseOverflow)
                        submerged.Include = EnumSubmergenceOverflowInclude.Submergence;
                    else
                        submerged.Include = EnumSubmergenceOverflowInclude.Overflow;

                    if (m1dBridge.BridgeSubmergence != null)
                    {
                        // Submergence types other than these three leave MethodSub and its related
                        // fields unchanged.
                        switch (m1dBridge.BridgeSubmergence.Method) {
                            case SubmergenceType.CulvertFlow:
                                submerged.MethodSub = EnumSubmergenceMethod.CulvertFlow;
                                submerged.ContractionSub = m1dBridge.BridgeSubmergence.ContractionLoss;
                                submerged.ExpansionSub = m1dBridge.BridgeSubmergence.ExpansionLoss;
                                break;
                            case SubmergenceType.None:
                                submerged.MethodSub = EnumSubmergenceMethod.None;
                                submerged.DischargeCoefSub = m1dBridge.BridgeSubmergence.CoefficientDischarge;
                                MakeBridgeTablePfs(submerged.SubmergenceTable, m1dBridge.Submerged);
                                break;
                            case SubmergenceType.UsbprCulvertInsertListed:
                                submerged.MethodSub = EnumSubmergenceMethod.Culvert;
                                if (!string.IsNullOrEmpty(m1dBridge.CulvertID))
                                {
                                    // The culvert is matched by name, ignoring case, against
                                    // culverts already in the root's list. If there is no match,
                                    // CulvertID is left unchanged.
                                    CulvertPfs culvert = _mhydroRootPfs.Structures.CulvertList.Find((cpfs) => StringComparer.OrdinalIgnoreCase.Equals(cpfs.Name, m1dBridge.CulvertID));

                                    if (culvert != null)
                                        submerged.CulvertID = culvert.ObjectID;
                                }
                                break;
                        }
                    }

                    //bottom level

                    submerged.SoffitLevel = m1dBridge.Bottomlevel;
                    // The soffit level always comes from the structure's bottom level as a
                    // constant, whether or not submergence data exists.
                    submerged.SoffitType = EnumSoffitDeckType.Constant;

                    //overflow
                    if (m1dBridge.BridgeOverflow != null)
                    {
                        // The overflow length is copied for every overflow method. Only the
                        // tabulated method fills the three coefficient tables.
                        submerged.LengthOver = m1dBridge.BridgeOverflow.Length;

                        switch (m1dBridge.BridgeOverflow.Method) {
                            case OverflowType.Formula:
                                submerged.MethodOver = EnumOverflowMethod.Formula;
                                break;
                            case OverflowType.Tabulated:
                                submerged.MethodOver = EnumOverflowMethod.Table;
                                MakeBridgeTablePfs(submerged.CoefDischarge1Table, m1dBridge.Road1);
                                MakeBridgeTablePfs(submerged.CoefDischarge2Table, m1dBridge.Road2);
                                MakeBridgeTablePfs(submerged.SubFactorTable, m1dBridge.SubFac);
                                break;
                            case OverflowType.Weir:
                                submerged.MethodOver = EnumOverflowMethod.Weir;
                                if (!string.IsNullOrEmpty(m1dBridge.WeirID))
                                {
                                    // The weir is linked the same way as the culvert: matched by
                                    // name, ignoring case, against the root's weir list. If there
                                    // is no match, WeirID is left unchanged.
                                    WeirPfs weir = _mhydroRootPfs.Structures.WeirList.Find((wpfs) => StringComparer.OrdinalIgnoreCase.Equals(wpfs.Name, m1dBridge.WeirID));

                                    if (weir != null)
                                        submerged.WeirID = weir.ObjectID;
                                }
                                break;
                        }
                    }

                    // The deck level always comes from the structure's top level, stored as a
                    // constant deck type.
                    submerged.DeckLevel = m1dBridge.Toplevel;
                    submerged.DeckType = EnumSoffitDeckType.Constant;

                    //cross-sections
                    var crossSection = newSubBridge.CrossSection;
                    // Cross-sections are copied only for the methods that carry
                    // CrossSectionBridgeGeometry. For other methods the sub-bridge cross-section
                    // is left as it was.
                    if (m1dBridge.Method == BridgeType.CulvertOpening || m1dBridge.Method == BridgeType.FHWA ||
                        m1dBridge.Method == BridgeType.Opening)
                    {
                        var geometry = m1dBridge.BridgeGeometry as CrossSectionBridgeGeometry;
                        crossSection.USDatum = geometry.Datum;
                        crossSection.DSDatum = geometry.DatumDownstream;
                        // The one UseDefaultStagnationPoints flag drives both the upstream and
                        // downstream default-section settings.
                        crossSection.USDefaultSections = geometry.UseDefaultStagnationPoints;
                        crossSection.DSDefaultSections = geometry.UseDefaultStagnationPoints;
                        crossSection.USFromS = geometry.StagnationPointUpStreamLeft;
                        crossSection.USToS = geometry.StagnationPointUpStreamRight;
                        crossSection.DSFromS = geometry.StagnationPointDownStreamLeft;
                        crossSection.DSToS = geometry.StagnationPointDownStreamRight;
                        // UseSlope selects the Slope type, and otherwise CrossSection is used. The
                        // slope value is copied in either case.
                        crossSection.Xsec = geometry.UseSlope ? EnumDownStreamCrossSectionType.Slope : EnumDownStreamCrossSectionType.CrossSection;

                        crossSection.Slope = geometry.Slope;

                        var upStreamXsec = crossSection.UpStreamCrossSection;
                        // The points must be added before the markers are set, because the xm
                        // indices address positions in the point list just built.
                        AddPointsToCrossSection(upStreamXsec, geometry.dataZ_up, geometry.dataX_up,
                            geometry.relRes_up);
                        upStreamXsec[geometry.xm1_up].Marker = EnumBridgeCrossSectionMarker.Left;
                        upStreamXsec[geometry.xm3_up].Marker = EnumBridgeCrossSectionMarker.Right;
                        // The markers are placed at the points given by xm1, xm3, xm4 and xm5.
                        upStreamXsec[geometry.xm4_up].Marker = EnumBridgeCrossSectionMarker.Bed;
                        upStreamXsec[geometry.xm5_up].Marker = EnumBridgeCrossSectionMarker.Water;

                        var downStreamXsec = crossSection.DownStreamCrossSection;
                        // The downstream section repeats the upstream steps with the _do data and
                        // indices.
                        AddPointsToCrossSection(downStreamXsec, geometry.dataZ_do, geometry.dataX_do, geometry.relRes_do);
                        downStreamXsec[geometry.xm1_do].Marker = EnumBridgeCrossSectionMarker.Left;
                        downStreamXsec[geometry.xm3_do].Marker = EnumBridgeCrossSectionMarker.Right;
                        downStreamXsec[geometry.xm4_do].Marker = EnumBridgeCrossSectionMarker.Bed;
                        downStreamXsec[geometry.xm5_do].Marker = EnumBridgeCrossSectionMarker.Water;

                    }
                }
                // The shape is recalculated only after every sub-bridge of the group has been
                // added, so it reflects the complete group.
                bridge.ReCalculateShape();

                // Bridges are appended in group order. The list is not cleared first, so bridges
                // added earlier stay in it.
                _mhydroRootPfs.Structures.BridgeList.Add(bridge);
            }
            // UseQh is written once, after all groups. It is true if any sub-bridge anywhere used
            // a preprocessed bridge table, and false when there are no sub-bridges.
            _mhydroRootPfs.SimulationCcp.UseQh = useQH;
        }
    }
}
