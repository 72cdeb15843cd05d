// Stand-in for the host program's map results: flood maps written on grids, and the ground
// elevation files they are drawn on, in order of priority.
using System;
using System.Collections.Generic;
using LANNOLOR.SetupEditorEx.Data;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumMapResultExtentDef
    {
        None,
        OriginAndCellCounts
    }

    public enum EnumMapResultPeriod
    {
        Simulation,
        UserDefined
    }

    /// <summary>
    /// The area a map covers on the map.
    /// </summary>
    public class MapResultAreaPfs
    {
        public bool IsDefined { get; set; }

        public PolygonShape Shape { get; set; }
    }

    /// <summary>
    /// A flood map: its grid, file, kind, quantity, period and storing frequency.
    /// </summary>
    public class MapResultItemPfs : GenericObjectBase
    {
        public MapResultItemPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// The x of the grid's origin, the corner its rotation turns about.
        /// </summary>
        public double X0 { get; set; }

        /// <summary>
        /// The y of the grid's origin.
        /// </summary>
        public double Y0 { get; set; }

        /// <summary>
        /// Degrees clockwise from north to the grid's y axis.
        /// </summary>
        public double Rotation { get; set; }

        public double CellSize { get; set; }

        public EnumMapResultExtentDef ExtentDef { get; set; }

        /// <summary>
        /// Number of cells along the grid's x axis.
        /// </summary>
        public int NoOfJCells { get; set; }

        /// <summary>
        /// Number of cells along the grid's y axis.
        /// </summary>
        public int NoOfKCells { get; set; }

        public string Filename { get; set; }

        /// <summary>
        /// The kind of map, by its number.
        /// </summary>
        public int MapResultType { get; set; }

        /// <summary>
        /// The quantity mapped, by its number.
        /// </summary>
        public int MapResultItem { get; set; }

        public int StoringFrequency { get; set; }

        public EnumResultUnit FrequencyType { get; set; }

        public EnumMapResultPeriod MapResultPeriod { get; set; }

        public DateTime Start { get; set; }

        public DateTime End { get; set; }

        /// <summary>
        /// The AD component mapped; Guid.Empty for none.
        /// </summary>
        public Guid Component { get; set; }

        public MapResultAreaPfs Area { get; } = new MapResultAreaPfs();

        /// <summary>
        /// Draws the area from the grid: origin, rotation, cell size and cell counts. An area not
        /// defined keeps its shape.
        /// </summary>
        public void UpdateShapeFromProperty()
        {
            if (!Area.IsDefined)
                return;
            double angle = Rotation * System.Math.PI / 180;
            double width = NoOfJCells * CellSize;
            double height = NoOfKCells * CellSize;
            var xAxis = new Vertex(System.Math.Cos(angle) * width, -System.Math.Sin(angle) * width);
            var yAxis = new Vertex(System.Math.Sin(angle) * height, System.Math.Cos(angle) * height);
            var ring = new RingShape(new[]
            {
                new Vertex(X0, Y0),
                new Vertex(X0 + xAxis.X, Y0 + xAxis.Y),
                new Vertex(X0 + xAxis.X + yAxis.X, Y0 + xAxis.Y + yAxis.Y),
                new Vertex(X0 + yAxis.X, Y0 + yAxis.Y),
                new Vertex(X0, Y0)
            });
            Area.Shape = new PolygonShape(ring);
        }
    }

    /// <summary>
    /// A ground elevation file of the maps, with its priority.
    /// </summary>
    public class MapResultDEMItemPfs : GenericObjectBase
    {
        public MapResultDEMItemPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// Priority among the elevation files, lowest first.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// The elevation file and its elevation item.
        /// </summary>
        public LannolorSeDfsSelection DEMTS { get; } = new LannolorSeDfsSelection(string.Empty, 1);

        /// <summary>
        /// The name of the elevation item.
        /// </summary>
        public string Item { get; set; }
    }

    /// <summary>
    /// Orders elevation files by <see cref="MapResultDEMItemPfs.Order"/>.
    /// </summary>
    public class MapResultDEMItemPfsSorter : IComparer<MapResultDEMItemPfs>
    {
        public int Compare(MapResultDEMItemPfs x, MapResultDEMItemPfs y)
        {
            return x.Order.CompareTo(y.Order);
        }
    }

    /// <summary>
    /// The flood maps, with the elevation files and the settings they share.
    /// </summary>
    public class MapResultPfs : MHydroListBase<MapResultItemPfs>
    {
        public MapResultPfs(RootPfs rootPfs)
        {
        }

        public bool MapGeneration { get; set; }

        /// <summary>
        /// Whether the maps take the ground elevation at the river from the elevation files rather
        /// than from the cross sections.
        /// </summary>
        public bool ApplyDEM { get; set; }

        /// <summary>
        /// Whether the elevation files give the ground elevation of the maps.
        /// </summary>
        public bool DEMInput { get; set; }

        public bool MapAdditionalFloodedAreas { get; set; }

        public string MapAdditionalFloodedAreasFilename { get; set; }

        public MHydroListBase<MapResultDEMItemPfs> MapResultDEMItemList { get; } = new MHydroListBase<MapResultDEMItemPfs>();
    }
}
