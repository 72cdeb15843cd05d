/*
 * Converts gate and dam-break structures from a one-dimensional network model into structure
 * objects that belong to the root held in _mhydroRootPfs. Each importer first places the structure
 * on a branch through FindStructureLocatedBranchID and returns null when no branch is found. It
 * then checks the structure's type, copies the location and shared fields, and copies extra
 * parameters chosen by runtime type checks. Finally it fills the new object's ReservoirStorage
 * through ImportStructureReservoirData and appends the object to GateList or DambreakList before
 * returning it. The returned object is therefore already registered, and a caller must not add it
 * again.
 */
using System;
using System.Windows.Forms;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.MHydro.Data;
using LANNOLOR.MikeBasin.Common;
using LANNOLOR.Projections;

namespace LANNOLOR.MHydro.Import.FromM11
{
   public partial class M11Importer
   {
      /// <summary>
      /// Returns null rather than throwing when the structure lies on no branch, because the branch
      /// lookup runs before the type check. A structure that is not a gate throws only after a
      /// branch has been found for it.
      /// </summary>
      private GatePfs ImportGateStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
      {
         double chainage;
         Guid branchID = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
         if (branchID == Guid.Empty)
         {
            return null;
         }

         if (!(m1dStructure is IGate))
         {
            throw new Exception("Not a Gate structure");
         }

         var gate = m1dStructure as IGate;
         // Location and basic fields are set for every gate kind. When UseMaxValue is false,
         // MaxLevel gets 999 instead of the gate's MaxValue.
         var gatePfs = new GatePfs(_mhydroRootPfs)
         {
            BranchID = branchID,
            Chainage = chainage,
            ID = gate.ID,
            StructType = ConvertStructureType(gate.StructureType),

            // Basic
            HorizOffset = (gate as IPlotableStructure).HorizontalOffSetFromMarker2,
            GatesNo = gate.Multiplicator,
            SillLevel = gate.SillLevel,
            GateWidth = gate.Width,
            InitialLevel = gate.InitialGateLevel,
            MaxSpeed = gate.MaxSpeed,
            MaxLevel = gate.UseMaxValue ? gate.MaxValue : 999
         };


         // The subtype is chosen by runtime class. An overflow gate becomes a weir, and an
         // underflow gate also carries its contraction coefficient; both share the head-loss
         // coefficients below. A gate that matches none of these branches keeps only the basic
         // fields set above.
         if (gate is OverFlowGate || gate is UnderFlowGate)
         {
            if (gate is OverFlowGate)
            {
               gatePfs.AttributeType = GateType.Weir;
            }
            else
            {
               gatePfs.AttributeType = GateType.UnderFlow;
               gatePfs.ContractionCoef = (gate as UnderFlowGate).UnderFlowCoefficient;
            }

            // Head loss parameters
            var lossStructure = (gate as IHeadLossStructure);
            // The six head-loss values map one to one, split into inflow, outflow and free
            // overflow for each flow direction.
            gatePfs.PosInflow = lossStructure.HeadLossInflowPositiveFlow;
            gatePfs.PosOutflow = lossStructure.HeadLossOutflowPositiveFlow;
            gatePfs.PosFreeOverflow = lossStructure.HeadLossFreeOverflowPositiveFlow;
            gatePfs.NegInflow = lossStructure.HeadLossInflowNegativeFlow;
            gatePfs.NegOutflow = lossStructure.HeadLossOutflowNegativeFlow;
            gatePfs.NegFreeOverflow = lossStructure.HeadLossFreeOverflowNegativeFlow;

         }
         else if (gate is RadialGate)
         {
            // Gate discharge parameters
            var radialGate = (gate as IRadialGate);

            // Radial gates carry their geometry (height, radius, trunnion) plus weir and
            // transition parameters. No head-loss values are copied for this kind.
            gatePfs.AttributeType = GateType.Radial;
            gatePfs.TuneFactor = radialGate.TuneFactor;
            gatePfs.GateHeight = radialGate.Height;
            gatePfs.Radius = radialGate.Radius;
            gatePfs.Trunnion = radialGate.Trunnion;
            gatePfs.WeirCoeff = radialGate.WeirCoefficient;
            gatePfs.WeirExp = radialGate.WeirExponent;
            gatePfs.TranBottom = radialGate.TransitionBottom;
            gatePfs.TranDepth = radialGate.TransitionDepth;
         }
         else if (gate is SluiceGate)
         {
            // Gate discharge parameters
            var sluiceGate = (gate as ISluiceGate);

            // Sluice gates map three numbered limit pairs to the controlled-submerged,
            // controlled-free and uncontrolled-submerged limits. Their four A/B pairs become
            // coefficient and exponent per flow regime; for example, CsA and CsB become ConSubCoef
            // and ConSubExp.
            gatePfs.AttributeType = GateType.Sluice;
            gatePfs.GateHeight = sluiceGate.Height;
            gatePfs.ConSubHighLim = sluiceGate.UpperLimit1;
            gatePfs.ConSubLowLim = sluiceGate.LowerLimit1;
            gatePfs.ConFreeHighLim = sluiceGate.UpperLimit2;
            gatePfs.ConFreeLowLim = sluiceGate.LowerLimit2;
            gatePfs.UCSubHighLim = sluiceGate.UpperLimit3;
            gatePfs.UCSubLowLim = sluiceGate.LowerLimit3;
            gatePfs.ConSubCoef = sluiceGate.CsA;
            gatePfs.ConSubExp = sluiceGate.CsB;
            gatePfs.ConFreeCoef = sluiceGate.CfA;
            gatePfs.ConFreeExp = sluiceGate.CfB;
            gatePfs.UCSubCoef = sluiceGate.UsA;
            gatePfs.UCSubExp = sluiceGate.UsB;
            gatePfs.UCFreeCoef = sluiceGate.UfA;
            gatePfs.UCFreeExp = sluiceGate.UfB;
         }

         // ReservoirPfs
         ImportStructureReservoirData(gatePfs.ReservoirStorage, reservoirData);

         // Reservoir data is filled before registration, so the object in GateList is complete by
         // the time the method returns it.
         _mhydroRootPfs.Structures.GateList.Add(gatePfs);

         return gatePfs;
      }

      /// <summary>
      /// Follows the same flow as the gate importer: it returns null when the branch lookup fails
      /// and throws only for a located structure that is not a dam break.
      /// </summary>
      private DambreakPfs ImportDambreakStructure(IStructure m1dStructure, ReservoirData reservoirData, IReaches reaches)
      {
         double chainage;
         Guid branchID = FindStructureLocatedBranchID(m1dStructure, reaches, out chainage);
         if (branchID == Guid.Empty)
         {
            return null;
         }

         if (!(m1dStructure is IDamBreakBase))
         {
            throw new Exception("Not a dambreak structure");
         }

         // These fields are shared by every dam-break kind; the rest depend on whether the source
         // is an IDamBreak or an IDamBreakNWS.
         DambreakPfs dam = new DambreakPfs(_mhydroRootPfs)
         {
            BranchID = branchID,
            Chainage = chainage,
            ID = m1dStructure.ID,
            StructType = ConvertStructureType(m1dStructure.StructureType),
         };

         // Failure mode
         if (m1dStructure is IDamBreak)
         {
            // IDamBreak is tested first, so a structure that implements both interfaces takes this
            // fuller branch. This branch also copies the limit section, head-loss and erosion
            // settings.
            IDamBreak damBreak = m1dStructure as IDamBreak;

            // Top and bottom failure pair with the Vischer formula, and side and erosion failure
            // pair with MacDonald; for example, FailureSide sets MacDonald and Side. A mode not
            // listed leaves both fields at whatever the DambreakPfs constructor gave them.
            switch (damBreak.FailureMode)
            {
               case DamBreakFailureMode.FailureTop:
                  dam.BreachFormula = EnumBreachFormula.Vischer;
                  dam.FailureMode = EnumFailureMode.Top;
                  break;

               case DamBreakFailureMode.FailureBottom:
                  dam.BreachFormula = EnumBreachFormula.Vischer;
                  dam.FailureMode = EnumFailureMode.Bottom;
                  break;

               case DamBreakFailureMode.FailureSide:
                  dam.BreachFormula = EnumBreachFormula.MacDonald;
                  dam.FailureMode = EnumFailureMode.Side;
                  break;

               case DamBreakFailureMode.Erosion:
                  dam.BreachFormula = EnumBreachFormula.MacDonald;
                  dam.FailureMode = EnumFailureMode.Erosion;
                  break;
            }

            dam.CrestLevel = damBreak.CrestLevel;
            dam.CrestLength = damBreak.CrestWidth;
            // The limit-section flag is true exactly when a location exists. The limit fields
            // below are copied only in that case, so a null location leaves them at their
            // defaults.
            dam.ApplyLimitSection = damBreak.LimitCrossSectionLocation != null;

            if (damBreak.LimitCrossSectionLocation != null)
            {
               dam.LimitBranchName = damBreak.LimitCrossSectionLocation.ID;
               dam.LimitTopoID = damBreak.LimitCrossSectionTopoID;
               dam.LimitChainage = damBreak.LimitCrossSectionLocation.Chainage;
               dam.XCenterBreach = damBreak.LimitCrossSectionBreachCenter;
            }

            dam.MinBottomLevel = damBreak.Erosion.FinalBottomLevel;
            dam.MaxBottomWidth = damBreak.Erosion.FinalBottomWidth;
            dam.MaxBreachSlope = damBreak.Erosion.BreachSlope;

            // Each trigger stores only its own value: hours after start, an absolute date and
            // time, or a reservoir water level. Any trigger not listed falls back to hours after
            // start and reads FailOnHoursAfterStart.
            switch (damBreak.FailureTrigger)
            {
               case DamBreakFailureTrigger.FailureTimeAfterStart:
                  dam.FailureMoment = EnumFailureMoment.Hours;
                  dam.HoursAfterStart = damBreak.FailOnHoursAfterStart;
                  break;

               case DamBreakFailureTrigger.FailureTimeDefault:
                  dam.FailureMoment = EnumFailureMoment.Time;
                  dam.DateAndTime = damBreak.FailOnDateTime;
                  break;

               case DamBreakFailureTrigger.FailureWaterLevel:
                  dam.FailureMoment = EnumFailureMoment.Level;
                  dam.ReservoirWL = damBreak.FailOnWaterLevel;
                  break;

               default:
                  dam.FailureMoment = EnumFailureMoment.Hours;
                  dam.HoursAfterStart = damBreak.FailOnHoursAfterStart;
                  break;
            }

            // Head loss parameters
            dam.HLPosIn = damBreak.HeadLossInflowPositiveFlow;
            dam.HLPosOut = damBreak.HeadLossOutflowPositiveFlow;
            dam.HLPosFO = damBreak.HeadLossFreeOverflowPositiveFlow;
            dam.HLNegIn = damBreak.HeadLossInflowNegativeFlow;
            dam.HLNegOut = damBreak.HeadLossOutflowNegativeFlow;
            dam.HLNegFO = damBreak.HeadLossFreeOverflowNegativeFlow;

            // Erosion
            dam.UpstreamSlope = damBreak.Erosion.UpstreamSlope;
            dam.DownstreamSlope = damBreak.Erosion.DownstreamSlope;
            dam.TopWidth = damBreak.Erosion.TopWidth;
            dam.GrainDiameter = damBreak.Erosion.GrainDiameter;
            dam.SpecificGravity = damBreak.Erosion.SpecificGravity;
            dam.Porosity = damBreak.Erosion.Porosity;
            dam.CriticalShearStress = damBreak.Erosion.CriticalShearStress;
            dam.SideErosionIndex = damBreak.Erosion.SideErosionIndex;

            // Breach maps to Erosion and Pipe maps to Piping; any other erosion mode leaves
            // InitialFailureMode unchanged. The breach and pipe parameters below are copied
            // whichever mode is chosen.
            switch (damBreak.Erosion.FailureMode)
            {
               case ErosionFailureModes.Breach:
                  dam.InitialFailureMode = EnumFailureMode.Erosion;
                  break;
               case ErosionFailureModes.Pipe:
                  dam.InitialFailureMode = EnumFailureMode.Piping;
                  break;
            }

            dam.InitialLevel = damBreak.Erosion.InitialBreachFailureLevel;
            dam.InitialWidth = damBreak.Erosion.InitialBreachFailureWidth;
            dam.StartingLevel = damBreak.Erosion.PipeLevel;
            dam.InitialDiameter = damBreak.Erosion.PipeDiameter;
            dam.Roughness = damBreak.Erosion.PipeRoughness;
            dam.CollapseRatio = damBreak.Erosion.PipeFailureCollapseRatio;
            dam.VolumeLossRatio = damBreak.Erosion.PipeFailureVolumeLossRatio;
            dam.CalibrationCoeff = damBreak.Erosion.PipeFailureCalibrationCoefficient;
         }
         else if (m1dStructure is IDamBreakNWS)
         {
            // NWS dam breaks copy only the failure mode, the crest values and the trigger, using
            // the same mappings as the branch above. Their limit section, head-loss and erosion
            // fields stay at their defaults.
            IDamBreakNWS damBreak = m1dStructure as IDamBreakNWS;

            switch (damBreak.FailureMode)
            {
               case DamBreakFailureMode.FailureTop:
                  dam.BreachFormula = EnumBreachFormula.Vischer;
                  dam.FailureMode = EnumFailureMode.Top;
                  break;

               case DamBreakFailureMode.FailureBottom:
                  dam.BreachFormula = EnumBreachFormula.Vischer;
                  dam.FailureMode = EnumFailureMode.Bottom;
                  break;

               case DamBreakFailureMode.FailureSide:
                  dam.BreachFormula = EnumBreachFormula.MacDonald;
                  dam.FailureMode = EnumFailureMode.Side;
                  break;

               case DamBreakFailureMode.Erosion:
                  dam.BreachFormula = EnumBreachFormula.MacDonald;
                  dam.FailureMode = EnumFailureMode.Erosion;
                  break;
            }

            dam.CrestLevel = damBreak.CrestLevel;
            dam.CrestLength = damBreak.CrestWidth;

            switch (damBreak.FailureTrigger)
            {
               case DamBreakFailureTrigger.FailureTimeAfterStart:
                  dam.FailureMoment = EnumFailureMoment.Hours;
                  dam.HoursAfterStart = damBreak.FailOnHoursAfterStart;
                  break;

               case DamBreakFailureTrigger.FailureTimeDefault:
                  dam.FailureMoment = EnumFailureMoment.Time;
                  dam.DateAndTime = damBreak.FailOnDateTime;
                  break;

               case DamBreakFailureTrigger.FailureWaterLevel:
                  dam.FailureMoment = EnumFailureMoment.Level;
                  dam.ReservoirWL = damBreak.FailOnWaterLevel;
                  break;

               default:
                  dam.FailureMoment = EnumFailureMoment.Hours;
                  dam.HoursAfterStart = damBreak.FailOnHoursAfterStart;
                  break;
            }
         }

         // ReservoirPfs
         ImportStructureReservoirData(dam.ReservoirStorage, reservoirData);

         // As with gates, reservoir data is filled before the object is added to DambreakList and
         // returned.
         _mhydroRootPfs.Structures.DambreakList.Add(dam);

         return dam;
      }
   }
}
