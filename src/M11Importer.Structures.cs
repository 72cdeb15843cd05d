/*
 * Converts structures from the source network model (weirs, culverts, pumps, tabulated, energy
 * loss and discharge structures) into MHydro setup records and appends each one to its list under
 * _mhydroRootPfs.Structures. Each Import method first finds the owning branch and chainage through
 * FindStructureLocatedBranchID. An empty Guid means the structure is skipped and null is returned.
 * Otherwise it checks the concrete structure type, throwing if it does not match, builds a record
 * bound to _mhydroRootPfs, copies scalar fields and tables, and registers the record.
 * ImportLinkChannelData instead writes culvert data into the link channel of an existing branch.
 */
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.Math.Expression;
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
       #region Functions Weir
        // Functions Weir
        private MHydro.Data.WeirPfs ImportWeirStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
        {
            // The chainage comes back through the out parameter together with the branch Guid. An
            // empty Guid means the structure lies on no known reach, so nothing is created and
            // nothing is added to the weir list.
            double chainage;
            Guid branchId = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
            if (branchId == Guid.Empty)
                return null;

            // Stays null only until the type chain below runs. Every path either assigns a weir or
            // throws, so the code after the chain always has an instance.
            WeirPfs newWeir = null;

            // The type tests run in this order, so ExtendedHonmaWeir is checked before HonmaWeir.
            // If a structure matched both, it would take the extended branch and receive the full
            // coefficient set.
            if (m1dStructure is ExtendedHonmaWeir)
            {
                ExtendedHonmaWeir honma = m1dStructure as ExtendedHonmaWeir;

                // Parameter HDHU_H is not used as M11 only uses the tabulated values.
                newWeir = new WeirPfs(_mhydroRootPfs)
                {
                    ID = honma.ID,
                    BranchID = branchId,
                    Chainage = chainage,
                    StructType = ConvertStructureType(m1dStructure.StructureType),
                    AttributeType = WeirStructureToWeirType(m1dStructure),
                    AttributeValve = honma.Valve,
                    HorizOffset = honma.HorizontalOffSetFromMarker2,
                    Width = honma.CrestWidth,
                    Height = honma.CrestHeight,
                    CrestLevel = honma.CrestLevel
                };

                // Copies the extended formula coefficients one-for-one onto the ExtendHonmaFormula
                // member of the new weir, including both hdhu limits and the A/B/P, Q and R
                // coefficient groups with their exponents.
                MHydro.Data.ExtendHonmaFormula dho = newWeir.ExtendHonmaFormula;
                dho.HdHuP = honma.hdhu_P;
                dho.A = honma.CoefficientA;
                dho.B = honma.CoefficientB;
                dho.P = honma.CoefficientP;
                dho.Alpha = honma.Alpha;
                dho.Beta = honma.Beta;
                dho.Q = honma.CoefficientQ;
                dho.Gamma = honma.Gamma;
                dho.Delta = honma.Delta;
                dho.R = honma.CoefficientR;
                dho.HdHuS = honma.hdhu_S;
            }

            else if (m1dStructure is BroadCrestedWeir)
            {
                BroadCrestedWeir weir = m1dStructure as BroadCrestedWeir;

                // GeometryType follows the source flag for cross-section geometry.
                // AllowRecalculation is the inverse of SpecialWeir, so a special weir is imported
                // with recalculation switched off.
                newWeir = new WeirPfs(_mhydroRootPfs)
                {
                    ID = weir.ID,
                    BranchID = branchId,
                    Chainage = chainage,
                    StructType = ConvertStructureType(weir.StructureType),
                    GeometryDatum = weir.WeirGeometry.Datum,
                    GeometryType = weir.WeirGeometry.GeometryDataFromCrossSections ? WeirGeometryType.GeometryDefinedFromCrossSections : WeirGeometryType.GeometryDefinedByUser,
                    AttributeType = WeirStructureToWeirType(m1dStructure),
                    AttributeValve = weir.Valve,
                    HorizOffset = weir.HorizontalOffSetFromMarker2,
                    LNF = weir.HeadLossFreeOverflowNegativeFlow,
                    LNI = weir.HeadLossInflowNegativeFlow,
                    LNO = weir.HeadLossOutflowNegativeFlow,
                    LPF = weir.HeadLossFreeOverflowPositiveFlow,
                    LPI = weir.HeadLossInflowPositiveFlow,
                    LPO = weir.HeadLossOutflowPositiveFlow,
                    AllowRecalculation = !weir.SpecialWeir
                };

                // Branch is resolved from the BranchID set in the initializer above, so this must
                // come after construction. When geometry comes from cross sections, the geometry
                // reference points at the weir's own branch name, topo ID and chainage.
                if (newWeir.GeometryType == WeirGeometryType.GeometryDefinedFromCrossSections)
                {
                    newWeir.GeomRiverName = newWeir.Branch.Name;
                    newWeir.GeomTopoID = newWeir.Branch.TopoID;
                    newWeir.GeomChainage = newWeir.Chainage;
                }

                // Converts the source level/width table into WeirGeometry rows and appends them in
                // the order returned.
                foreach (MHydro.Data.WeirGeometry weirGeometry in LevelWidthsToWeirGeometryList(weir.WeirGeometry.LevelWidths))
                    newWeir.WeirGeometryList.Add(weirGeometry);

                // Fills the weir's QH relation list from the free-overflow table. The count taken
                // after the type chain therefore reflects these rows for broad-crested weirs.
                SetWeirQHRelationsValue(newWeir, weir.FreeOverFlowQHRelations);
            }
            else if (m1dStructure is HonmaWeir)
            {
                HonmaWeir honma = m1dStructure as HonmaWeir;

                newWeir = new WeirPfs(_mhydroRootPfs)
                {
                    ID = honma.ID,
                    BranchID = branchId,
                    Chainage = chainage,
                    StructType = ConvertStructureType(m1dStructure.StructureType),
                    AttributeType = WeirStructureToWeirType(m1dStructure),
                    AttributeValve = honma.Valve,
                    HorizOffset = honma.HorizontalOffSetFromMarker2,
                    CrestLevel = honma.CrestLevel,
                    Width = honma.CrestWidth
                };
                // Only the single Honma weir coefficient is carried over, together with crest
                // level and width, into the weir formula.
                newWeir.WeirFormula.WeirCoef1 = honma.WeirCoefficient;
            }

            else if (m1dStructure is VillemonteWeir)
            {
                VillemonteWeir villemonte = m1dStructure as VillemonteWeir;

                newWeir = new WeirPfs(_mhydroRootPfs)
                {
                    ID = villemonte.ID,
                    BranchID = branchId,
                    Chainage = chainage,
                    StructType = ConvertStructureType(villemonte.StructureType),
                    AttributeType = WeirStructureToWeirType(m1dStructure),
                    AttributeValve = villemonte.Valve,
                    HorizOffset = villemonte.HorizontalOffSetFromMarker2,
                    Width = villemonte.Width,
                    Height = villemonte.Height
                };

                // Villemonte weirs keep their coefficient, exponent and invert level on the shared
                // WeirFormula object instead of in a table.
                newWeir.WeirFormula.WeirCoeff = villemonte.WeirCoefficient;
                newWeir.WeirFormula.WeirExp = villemonte.WeirExponent;
                newWeir.WeirFormula.InvertLevel = villemonte.InvertLevel;

            }
            else
                throw new System.Exception("Not a Weir structure");

            // Taken after all type-specific setup, so the stored count equals the number of QH
            // rows actually present on the new weir, whatever the weir type.
            newWeir.NoQHRelations = newWeir.WeirQHRelationsList.Count;

            // Copies the caller's reservoir storage data into the weir's own ReservoirStorage
            // object.
            ImportStructureReservoirData(newWeir.ReservoirStorage, reservoirData);

            // The record is registered in the root setup before it is returned, so the caller
            // receives the same instance that the setup now holds.
            _mhydroRootPfs.Structures.WeirList.Add(newWeir);
            return newWeir;
        }
        #endregion

        #region Functions Culvert 1. Culvert 2. Link
        //Functions Culvert 1. Culvert 2. Link
        private MHydro.Data.CulvertPfs ImportCulvertStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
        {
            // The branch is resolved before the type check. A non-culvert structure that lies on
            // no reach therefore returns null instead of throwing.
            double chainage;
            Guid branchId = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
            if (branchId == Guid.Empty)
                return null;

            if (!(m1dStructure is Culvert))
                throw new System.Exception("Not a Culvert structure");

            // The type check above ensures this cast yields a non-null Culvert.
            Culvert culvert = m1dStructure as Culvert;

            // NoQHRelations is first taken from the negative-flow relation count (0 without that
            // table). It is overwritten further down with the count of positive-flow relations
            // actually added.
            CulvertPfs newCulvert = new CulvertPfs(_mhydroRootPfs)
            {
                BranchID = branchId,
                Chainage = chainage,
                ID = culvert.ID,
                StructType = ConvertStructureType(culvert.StructureType),
                HorizOffset = culvert.HorizontalOffSetFromMarker2,
                ValveRegulation = culvert.Valve,
                LNB = culvert.HeadLossBendsNegativeFlow,
                LNF = culvert.HeadLossFreeOverflowNegativeFlow,
                LNI = culvert.HeadLossInflowNegativeFlow,
                LNO = culvert.HeadLossOutflowNegativeFlow,
                LPB = culvert.HeadLossBendsPositiveFlow,
                LPF = culvert.HeadLossFreeOverflowPositiveFlow,
                LPI = culvert.HeadLossInflowPositiveFlow,
                LPO = culvert.HeadLossOutflowPositiveFlow,
                Manning = culvert.Mannings_n,
                GeoDiameter = culvert.Geometry.Diameter,
                GeoHeight = culvert.Geometry.Height,
                GeoType = M1DCulvertGeoTypeToHydroGeoType(culvert.Geometry.GeometryType),
                GeoWidth = culvert.Geometry.Width,
                IrregularType = culvert.Geometry.GeometryType == CulvertSectionTypes.Irregular ? IrregularType.Irregular : IrregularType.Table,
                DSInvert = culvert.DownstreamInvertLevel,
                Length = culvert.Length,
                NoQHRelations = culvert.QhFlowtypeRelationsNegativeFlow?.Count ?? 0,
                NoCulvert = culvert.Multiplicator,
                SectionType = culvert.Geometry.Closed ? SectionType.Closed : SectionType.Open,
                USInvert = culvert.UpstreamInvertLevel
            };

            // Each optional table is copied only when present. A null list leaves the matching
            // target list as constructed. Geometry levels are stored as Depth values.
            if (culvert.Geometry.Data != null)
                for (int i = 0; i < culvert.Geometry.Data.Count; i++)
                    newCulvert.CulvertIrregularList.Add(new CulvertIrregular(_mhydroRootPfs)
                    {
                        Depth = culvert.Geometry.Data[i].Level,
                        Width = culvert.Geometry.Data[i].Width
                    });

            // HydraulicParameters holds parallel arrays indexed by the same row. Areas,
            // Conveyance, Radii and Depths must each have at least Count entries, or the indexer
            // throws.
            if (culvert.HydraulicParameters != null)
                for (int i = 0; i < culvert.HydraulicParameters.Count; i++)
                    newCulvert.CulvertHydrParaList.Add(
                        new CulvertHydrPara(_mhydroRootPfs)
                        {
                            Area = culvert.HydraulicParameters.Areas[i],
                            Conveyance = culvert.HydraulicParameters.Conveyance[i],
                            Radius = culvert.HydraulicParameters.Radii[i],
                            Y = culvert.HydraulicParameters.Depths[i]
                        });

            // Orifice coefficients are kept as pairs of coefficient and Y/D ratio, with separate
            // lists for negative and positive flow.
            if (culvert.OrificeFlowCoefficientsNegativeFlow != null)
                for (int i = 0; i < culvert.OrificeFlowCoefficientsNegativeFlow.Count; i++)
                    newCulvert.CulvertOrificeCoefNegList.Add(new CulvertOrificeCoef(_mhydroRootPfs)
                    {
                        CO = culvert.OrificeFlowCoefficientsNegativeFlow[i].Coefficient,
                        YD = culvert.OrificeFlowCoefficientsNegativeFlow[i].YOverD
                    });

            if (culvert.OrificeFlowCoefficientsPositiveFlow != null)
                for (int i = 0; i < culvert.OrificeFlowCoefficientsPositiveFlow.Count; i++)
                    newCulvert.CulvertOrificeCoefPosList.Add(new CulvertOrificeCoef(_mhydroRootPfs)
                    {
                        CO = culvert.OrificeFlowCoefficientsPositiveFlow[i].Coefficient,
                        YD = culvert.OrificeFlowCoefficientsPositiveFlow[i].YOverD
                    });

            // Negative-flow QH rows go to CulvertQHRelationNegList, and positive-flow rows go to
            // CulvertQHRelationList. Only the positive list feeds the final NoQHRelations value.
            if (culvert.QhFlowtypeRelationsNegativeFlow != null)
                for (int i = 0; i < culvert.QhFlowtypeRelationsNegativeFlow.Count; i++)
                    newCulvert.CulvertQHRelationNegList.Add(new CulvertQHRelation(_mhydroRootPfs)
                    {
                        QC = culvert.QhFlowtypeRelationsNegativeFlow[i].CriticalDischarge,
                        Type = M1DCulvertFlowTypeToHydroFlowType(culvert.QhFlowtypeRelationsNegativeFlow[i].FlowType),
                        Y = culvert.QhFlowtypeRelationsNegativeFlow[i].Y
                    });

            if (culvert.QhFlowtypeRelationsPositiveFlow != null)
                for (int i = 0; i < culvert.QhFlowtypeRelationsPositiveFlow.Count; i++)
                    newCulvert.CulvertQHRelationList.Add(new CulvertQHRelation(_mhydroRootPfs)
                    {
                        QC = culvert.QhFlowtypeRelationsPositiveFlow[i].CriticalDischarge,
                        Type = M1DCulvertFlowTypeToHydroFlowType(culvert.QhFlowtypeRelationsPositiveFlow[i].FlowType),
                        Y = culvert.QhFlowtypeRelationsPositiveFlow[i].Y
                    });

            // For standard geometry, the culvert's geometry reference is set to its own branch and
            // chainage. This reads Branch, which is resolved from the BranchID assigned above.
            if (newCulvert.GeoType == GeoType.Standard)
            {
                newCulvert.GeomRiverName = newCulvert.Branch.Name;
                newCulvert.GeomTopoID = newCulvert.Branch.TopoID;
                newCulvert.GeomChainage = newCulvert.Chainage;
            }

            // Reservoir storage is copied after all tables, just before the count is finalised and
            // the record registered.
            ImportStructureReservoirData(newCulvert.ReservoirStorage, reservoirData);

            newCulvert.NoQHRelations = newCulvert.CulvertQHRelationList.Count;

            // Adds the culvert to the root culvert list, so each successful call grows that list
            // by exactly one entry.
            _mhydroRootPfs.Structures.CulvertList.Add(newCulvert);
            return newCulvert;
        }

        /// <summary>
        /// Overwrites the link channel of the given branch with data taken from a culvert
        /// structure. m1dStructure must be a Culvert whose Geometry.Data, HydraulicParameters and
        /// both QH flow-type tables are non-null. None of these are checked here, and a failed cast
        /// leaves culvert null.
        /// </summary>
        private void ImportLinkChannelData(Data.BranchPfs branch, IStructure m1dStructure)
        {
            Culvert culvert = m1dStructure as Culvert;
            LinkChannelPfs linkChannel = branch.LinkChannel;

            // The channel is marked as input-defined with datum 0. The invert levels below are
            // copied unchanged from the culvert.
            linkChannel.Type = Data.LinkChannelType.InputDefinition;
            linkChannel.Datum = 0;

            linkChannel.USInvert = culvert.UpstreamInvertLevel;
            linkChannel.DSInvert = culvert.DownstreamInvertLevel;

            // The cross-section reference combines the target branch's name with the culvert's own
            // topo ID and location chainage, not the imported chainage.
            linkChannel.BranchName_XSect = branch.Name;
            linkChannel.TopoID_XSect = culvert.TopoID;
            linkChannel.Chainage_XSect = culvert.Location.Chainage;

            // The culvert's Manning n becomes the channel's bed resistance, with the resistance
            // type fixed to Manning.
            linkChannel.ResisType = BedResistanceType.Manning;
            linkChannel.ResisValue = culvert.Mannings_n;

            // Head losses map one-for-one per flow direction. Inflow, outflow and free overflow
            // keep their roles, and the bend loss becomes the additional loss.
            linkChannel.HLPosIn = culvert.HeadLossInflowPositiveFlow;
            linkChannel.HLPosOut = culvert.HeadLossOutflowPositiveFlow;
            linkChannel.HLPosFO = culvert.HeadLossFreeOverflowPositiveFlow;
            linkChannel.HLPosAdd = culvert.HeadLossBendsPositiveFlow;
            linkChannel.HLNegIn = culvert.HeadLossInflowNegativeFlow;
            linkChannel.HLNegOut = culvert.HeadLossOutflowNegativeFlow;
            linkChannel.HLNegFO = culvert.HeadLossFreeOverflowNegativeFlow;
            linkChannel.HLNegAdd = culvert.HeadLossBendsNegativeFlow;

            linkChannel.AllowRecalc = true;

            // The QH row count is the hydraulic parameter count, which is also the number of rows
            // built in the loop below.
            linkChannel.NoQh = culvert.HydraulicParameters.Count;

            // Both lists are cleared before filling, so calling this again replaces earlier rows
            // instead of appending to them.
            linkChannel.DepthWidthList.Clear();
            for (int i = 0; i < culvert.Geometry.Data.Count; i++)
            {
                DepthWidth depthWidth = new DepthWidth();
                depthWidth.Depth = culvert.Geometry.Data[i].Level;
                depthWidth.Width = culvert.Geometry.Data[i].Width;
                linkChannel.DepthWidthList.Add(depthWidth);
            }

            linkChannel.LinkChannelQHRelationsList.Clear();
            // Row i merges hydraulic parameter row i with row i of both QH tables, so each QH
            // table needs at least Count rows. Positive-flow rows supply the upstream side and
            // negative-flow rows the downstream side. Each depth is made absolute by adding the
            // matching invert, for example Y 1.2 plus upstream invert 10.0 gives hUS 11.2.
            for (int i = 0; i < culvert.HydraulicParameters.Count; i++)
            {
                LinkChannelQHRelations linkChannelQHRelations = new LinkChannelQHRelations();
                linkChannelQHRelations.Area = culvert.HydraulicParameters.Areas[i];
                linkChannelQHRelations.Conveyance = culvert.HydraulicParameters.Conveyance[i];
                linkChannelQHRelations.DSType = M1DCulvertFlowTypeToHydroFlowType(culvert.QhFlowtypeRelationsNegativeFlow[i].FlowType);
                linkChannelQHRelations.hUS = culvert.QhFlowtypeRelationsPositiveFlow[i].Y + culvert.UpstreamInvertLevel;
                linkChannelQHRelations.hDS = culvert.QhFlowtypeRelationsNegativeFlow[i].Y + culvert.DownstreamInvertLevel;
                // The critical discharge is taken from the negative-flow table only.
                linkChannelQHRelations.Qc = culvert.QhFlowtypeRelationsNegativeFlow[i].CriticalDischarge;
                linkChannelQHRelations.Radius = culvert.HydraulicParameters.Radii[i];
                linkChannelQHRelations.USType = M1DCulvertFlowTypeToHydroFlowType(culvert.QhFlowtypeRelationsPositiveFlow[i].FlowType);
                linkChannelQHRelations.y = culvert.HydraulicParameters.Depths[i];

                linkChannel.LinkChannelQHRelationsList.Add(linkChannelQHRelations);
            }
        }

        #endregion

        #region Functions Pump / Tabulated / Energy / Discharge structure

        private MHydro.Data.PumpPfs ImportPumpStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
        {
            double chainage;
            Guid branchId = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
            if (branchId == Guid.Empty)
                return null;

            if (!(m1dStructure is IPump))
                throw new System.Exception("Not a pump structure");

            // Fields are read through the Pump class after the interface check above.
            Pump pump = m1dStructure as Pump;

            // Acceleration and deceleration TimeSpans are stored as fractional hours, so 90
            // minutes becomes 1.5. Any pump type other than PreBarrel maps to AfterBarrel.
            PumpPfs newPump = new PumpPfs(_mhydroRootPfs)
            {
                Chainage = chainage,
                BranchID = branchId,
                ID = pump.ID,
                StructType = ConvertStructureType(pump.StructureType),
                StartLevel = pump.StartLevel,
                StopLevel = pump.StopLevel,
                StartPeriod = pump.AccelerationTime.TotalHours,
                ClosePeriod = pump.DecelerationTime.TotalHours,
                OutletLevel = pump.OutletLevel,
                PumpType = pump.PumpType == PumpType.PreBarrel ? EnumPumpType.PreBarrel : EnumPumpType.AfterBarrel,
                Discharge = pump.ConstantFlow
            };

            // The HQ relation is optional. Without it the pump's Relations collection stays as the
            // constructor left it.
            if (pump.HQRelation != null)
                HQXYTableToPumpRelations(pump.HQRelation, newPump.Relations);

            ImportStructureReservoirData(newPump.ReservoirStorage, reservoirData);

            _mhydroRootPfs.Structures.PumpList.Add(newPump);
            return newPump;
        }

        private MHydro.Data.TabulatedPfs ImportTabulatedStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
        {
            double chainage;
            Guid branchId = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
            if (branchId == Guid.Empty)
                return null;

            if (!(m1dStructure is ITabulated))
                throw new System.Exception("Not a tabulated structure");

            ITabulated tabulated = m1dStructure as ITabulated;

            // CalculationMode is converted by a plain enum cast, so it depends on both enums
            // sharing the same numeric values.
            TabulatedPfs newTabulated = new TabulatedPfs(_mhydroRootPfs)
            {
                Chainage = chainage,
                BranchID = branchId,
                ID = tabulated.ID,
                StructType = ConvertStructureType(tabulated.StructureType),
                CalculationMode = (MHydro.Data.TabulatedCalculationMode)tabulated.CalculationMode,
                Datum = tabulated.WaterLevelDatum,
                DischargeFactor = tabulated.DischargeFactor
            };

            // The table must be allocated with the source dimensions before copying. Array.CopyTo
            // at index 0 throws if a target array is shorter than its source. Rows are copied one
            // at a time into DataTable.
            newTabulated.AllocateTable(tabulated.NumberOfRows, tabulated.NumberOfCols);
            tabulated.ColumnHeader.CopyTo(newTabulated.ColumnHeader, 0);
            tabulated.RowHeader.CopyTo(newTabulated.RowHeader, 0);
            for (int i = 0; i < tabulated.NumberOfRows; i++)
                tabulated.Table[i].CopyTo(newTabulated.DataTable[i], 0);

            // Reservoir storage is copied only after the table, just before the record is
            // registered.
            ImportStructureReservoirData(newTabulated.ReservoirStorage, reservoirData);

            _mhydroRootPfs.Structures.TabulatedList.Add(newTabulated);
            return newTabulated;
        }

        private MHydro.Data.EnergyLossPfs ImportEnergyLossStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
        {
            double chainage;
            Guid branchId = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
            if (branchId == Guid.Empty)
                return null;

            if (!(m1dStructure is IEnergyLoss))
                throw new System.Exception("Not a energy loss structure");

            IEnergyLoss energyLoss = m1dStructure as IEnergyLoss;

            // Each loss kind is a use flag paired with its settings. User-defined, contraction and
            // expansion losses carry separate positive- and negative-flow values, and the gradual
            // change also carries a roughness coefficient. No StructType is set on this record.
            EnergyLossPfs newEnergyLoss = new EnergyLossPfs(_mhydroRootPfs)
            {
                Chainage = chainage,
                BranchID = branchId,
                ID = energyLoss.ID,
                UseUserDefined = energyLoss.UseUserDefined,
                UserDefinedPosFlow = energyLoss.PosUserDefined,
                UserDefinedNegFlow = energyLoss.NegUserDefined,
                UseContraction = energyLoss.UseContractionLoss,
                ContractionPosFlow = energyLoss.PosContraction,
                ContractionNegFlow = energyLoss.NegContraction,
                UseExpansion = energyLoss.UseExpansionLoss,
                ExpansionPosFlow = energyLoss.PosExpansion,
                ExpansionNegFlow = energyLoss.NegExpansion,
                UseAbruptChange = energyLoss.UseAbruptChange,
                AbruptAlignChange = energyLoss.AbruptAlignmentChange,
                UseGradualChange = energyLoss.UseGradualChange,
                GradualAlignChange = energyLoss.GradualAlignmentChange,
                GradualRoughCoef = energyLoss.Roughness
            };

            // Registered directly after construction. Unlike the other importers, this one does
            // not copy reservoir storage.
            _mhydroRootPfs.Structures.EnergyLossList.Add(newEnergyLoss);
            return newEnergyLoss;
        }

        private MHydro.Data.DirectDischargePfs ImportDischargeStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
        {
            double chainage;
            Guid branchId = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
            if (branchId == Guid.Empty)
                return null;

            if (!(m1dStructure is IDischargeStructure))
                throw new System.Exception("Not a Discharge structure");

            IDischargeStructure dischargeStructure = m1dStructure as IDischargeStructure;

            // When the source does not use a maximum discharge, MaxDischarge is set to 10000, so
            // an unlimited source becomes a cap of 10000. Otherwise the source maximum is copied
            // as is.
            DirectDischargePfs newDirectDischarge = new DirectDischargePfs(_mhydroRootPfs)
            {
                BranchID = branchId,
                Chainage = chainage,
                ID = dischargeStructure.ID,
                StructType = ConvertStructureType(dischargeStructure.StructureType),
                MaxChange = dischargeStructure.MaxDischargeSpeed,
                InitialDischarge = dischargeStructure.InitialDischarge,
                MaxDischarge = dischargeStructure.UseMaxDischarge? dischargeStructure.MaxDischarge : 10000
            };

            // The caller's reservoir data is copied into the discharge record's storage before the
            // record joins the discharge list.
            ImportStructureReservoirData(newDirectDischarge.ReservoirStorage, reservoirData);

            _mhydroRootPfs.Structures.DischargeList.Add(newDirectDischarge);
            return newDirectDischarge;
        }

        #endregion
    }
}
