/*
 * Declares the importer's result states, the structure categories and a value-kind enum nested in
 * the partial M11Importer class, plus a generic delegate type that pairs a BoundaryPfs with one
 * boundary item.
 */
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Projections;
using LANNOLOR.MHydro.Import.FromM11.Properties;

namespace LANNOLOR.MHydro.Import.FromM11
{
    /// <summary>
    /// Enum members take implicit values 0, 1 and 2 in declaration order, so reordering them
    /// changes their numeric values.
    /// </summary>
    public enum M11ImporterStatus
    {
        Canceled,
        Failed,
        Sucessful
    }

    public partial class M11Importer
    {
        #region properties
        public enum River1DStructureCategory
        {
            WeirCategory,
            CulvertCategory,
            PumpCategory,
            BridgesCategory,
            RegulatingCategory,
            ControlCategory,
            DamBreakCategory,
            UserDefinedCategory,
            TabulatedCategory,
            EnergyLossCategory,
            Mike12Hyaraulic
        }

        enum cvalueType
        {
            Value,
            TimeSeries,
            Table
        }

        /// <summary>
        /// The constraint lets T be any type derived from AbstractSourceBoundary, so one delegate
        /// signature fits every such boundary type.
        /// </summary>
        delegate void BoundaryItemDelegate<T>(BoundaryPfs pfs, T bnd) where T : LANNOLOR.Mike1D.BoundaryModule.AbstractSourceBoundary;

        #endregion
    }
}
