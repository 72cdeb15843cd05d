// Stand-in for the 1D engine's boundaries: open, point, distributed, catchment, global and
// structure sources, their items and components.
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.BoundaryModule
{
    public enum OpenSourceBoundaryTypes
    {
        Q,
        H,
        /// <summary>
        /// Another name of <see cref="H"/>.
        /// </summary>
        WaterLevel = H,
        QH,
        HQ,
        Closed,
        Outlet,
        BottomLevel,
        SedSupply,
        SedRate
    }

    public enum DistributedSourceBoundaryTypes
    {
        Flow,
        Precipitation,
        Evaporation,
        HeatBalance,
        WindFriction,
        Chezy,
        Cq,
        Cq_CsHd
    }

    public enum GlobalSourceBoundaryTypes
    {
        LateralDischargePolicy,
        LateralMomentumPolicy,
        Wind,
        ResistancePolicy,
        InfiltrationPolicy
    }

    public enum CatchmentSourceBoundaryTypes
    {
        RainfallTimeSeries,
        Evaporation,
        Temperature,
        Irrigation,
        Abstraction,
        Radiation,
        SnowMeltTimeSeries,
        Waste_Discharge_Per_Person
    }

    /// <summary>
    /// The values of a boundary over time.
    /// </summary>
    public interface IBoundaryItem
    {
    }

    public abstract class AbstractBoundaryItem : IBoundaryItem
    {
        /// <summary>
        /// Factor the values are multiplied with.
        /// </summary>
        public double ScaleFactor { get; set; } = 1;
    }

    /// <summary>
    /// One item of a time-series file.
    /// </summary>
    public class BoundaryItemTimeSeries : AbstractBoundaryItem
    {
        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The item of the file, counted from zero.
        /// </summary>
        public int ItemIndex { get; set; }
    }

    public class BoundaryItemConstant : AbstractBoundaryItem
    {
        public double ConstValue { get; set; }
    }

    /// <summary>
    /// A rating table: water level as X, discharge as Y.
    /// </summary>
    public class BoundaryItemQH : AbstractBoundaryItem
    {
        public IXYTable QHTable { get; set; } = new XYTable();
    }

    /// <summary>
    /// One value per month, January first.
    /// </summary>
    public class BoundaryItemPeriodicMonthly : AbstractBoundaryItem
    {
        public double[] MonthlyValues { get; set; } = new double[12];
    }

    /// <summary>
    /// The product of a flow item and a concentration item, as distributed sources give their
    /// components.
    /// </summary>
    public class BoundaryItemHDADMultiply : IBoundaryItem
    {
        /// <summary>
        /// The concentration item.
        /// </summary>
        public IBoundaryItem ADItem { get; set; }
    }

    /// <summary>
    /// A component of a boundary (an AD component, or a part such as the wind velocity) with its
    /// items.
    /// </summary>
    public class BoundarySourceComponent
    {
        public string ComponentId { get; set; }

        /// <summary>
        /// The AD component's number in the AD file, counted from zero, where the boundary file
        /// names the component by number; null where it names it by id.
        /// </summary>
        public int? ADComponentIndex { get; set; }

        public List<IBoundaryItem> Items { get; set; } = new List<IBoundaryItem>();
    }

    /// <summary>
    /// A boundary: its id, its items and its components.
    /// </summary>
    public abstract class AbstractSourceBoundary
    {
        public string BoundaryID { get; set; }

        public List<IBoundaryItem> Items { get; set; } = new List<IBoundaryItem>();

        public List<BoundarySourceComponent> Components { get; set; } = new List<BoundarySourceComponent>();
    }

    /// <summary>
    /// A boundary at points of the network.
    /// </summary>
    public abstract class AbstractLocationSourceBoundary : AbstractSourceBoundary
    {
        public List<Location> PointLocations { get; set; } = new List<Location>();
    }

    public interface IOpenSourceBoundary
    {
        OpenSourceBoundaryTypes OpenSourceBoundaryType { get; }
    }

    /// <summary>
    /// A boundary at a free end of a reach.
    /// </summary>
    public class OpenSourceBoundary : AbstractLocationSourceBoundary, IOpenSourceBoundary
    {
        public OpenSourceBoundaryTypes OpenSourceBoundaryType { get; set; }

        /// <summary>
        /// Whether outflowing concentrations mix back in at inflow.
        /// </summary>
        public bool UseMixing { get; set; }

        /// <summary>
        /// The mixing halving time in seconds.
        /// </summary>
        public double MixHalvingTime { get; set; }
    }

    public interface IPointSourceBoundary
    {
    }

    public class PointSourceBoundary : AbstractLocationSourceBoundary, IPointSourceBoundary
    {
    }

    public interface IDistributedSourceBoundary
    {
    }

    /// <summary>
    /// A source spread along spans of reaches.
    /// </summary>
    public class DistributedSourceBoundary : AbstractSourceBoundary, IDistributedSourceBoundary
    {
        public DistributedSourceBoundaryTypes DistributedSourceType { get; set; }

        public List<LocationSpan> LocationSpans { get; set; } = new List<LocationSpan>();
    }

    /// <summary>
    /// The runoff of catchments (one quantity of their results) into the network.
    /// </summary>
    public class CatchmentComponentSourceBoundary : AbstractSourceBoundary
    {
        public List<string> CatchmentIds { get; set; } = new List<string>();

        public Quantity CatchmentQuantity { get; set; }
    }

    public interface ICatchmentSourceBoundary
    {
        string BoundaryID { get; }

        List<string> CatchmentIds { get; }

        CatchmentSourceBoundaryTypes CatchmentSourceBoundaryType { get; }
    }

    /// <summary>
    /// An input of catchments, such as their rainfall.
    /// </summary>
    public class CatchmentSourceBoundary : AbstractSourceBoundary, ICatchmentSourceBoundary
    {
        public List<string> CatchmentIds { get; set; } = new List<string>();

        public CatchmentSourceBoundaryTypes CatchmentSourceBoundaryType { get; set; }
    }

    /// <summary>
    /// A source that applies to the whole network.
    /// </summary>
    public class GlobalGeoLocatedSource : AbstractSourceBoundary
    {
        public GlobalSourceBoundaryTypes GlobalSourceBoundaryType { get; set; }
    }

    public interface IGlobalSourceBoundary
    {
    }

    /// <summary>
    /// The global sources and the distributed sources that override them on spans.
    /// </summary>
    public class GlobalSourceBoundary : AbstractSourceBoundary, IGlobalSourceBoundary
    {
        public List<IDistributedSourceBoundary> DistributedOverrides { get; set; } = new List<IDistributedSourceBoundary>();

        public List<GlobalGeoLocatedSource> GeoLocatedSources { get; set; } = new List<GlobalGeoLocatedSource>();
    }

    public interface IStructureSourceBoundary
    {
    }

    /// <summary>
    /// Inputs of a structure, such as the breach of a dam break.
    /// </summary>
    public class StructureSourceBoundary : AbstractSourceBoundary, IStructureSourceBoundary
    {
        public string StructureId { get; set; }
    }

    /// <summary>
    /// Every boundary of a setup.
    /// </summary>
    public class BoundaryData
    {
        private const double ChainageTolerance = 1e-6;

        public Connection Connection { get; set; }

        public List<IOpenSourceBoundary> OpenSourceBoundaries { get; set; } = new List<IOpenSourceBoundary>();

        public List<IPointSourceBoundary> PointSourceBoundaries { get; set; } = new List<IPointSourceBoundary>();

        public List<IDistributedSourceBoundary> DistributedSourceBoundaries { get; set; } = new List<IDistributedSourceBoundary>();

        public List<CatchmentComponentSourceBoundary> CatchmentComponentSourceBoundaries { get; set; } = new List<CatchmentComponentSourceBoundary>();

        public List<ICatchmentSourceBoundary> CatchmentSourceBoundaries { get; set; } = new List<ICatchmentSourceBoundary>();

        public List<IGlobalSourceBoundary> GlobalSourceBoundaries { get; set; } = new List<IGlobalSourceBoundary>();

        public List<IStructureSourceBoundary> StructureSourceBoundaries { get; set; } = new List<IStructureSourceBoundary>();

        /// <summary>
        /// The open boundary with a point at that location (reach id without case), or null.
        /// </summary>
        public IOpenSourceBoundary FindOpenSourceBoundary(Location location)
        {
            foreach (IOpenSourceBoundary boundary in OpenSourceBoundaries)
            {
                var located = boundary as AbstractLocationSourceBoundary;
                if (located != null && located.PointLocations.Exists(p => string.Equals(p.ID, location.ID, StringComparison.OrdinalIgnoreCase) && System.Math.Abs(p.Chainage - location.Chainage) <= ChainageTolerance))
                    return boundary;
            }
            return null;
        }
    }
}
