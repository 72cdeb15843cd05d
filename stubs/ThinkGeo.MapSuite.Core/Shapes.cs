// Stand-in for the map library's shapes: points, lines and polygons in map coordinates.
using System.Collections.Generic;

namespace ThinkGeo.MapSuite.Core
{
    /// <summary>
    /// Holds map geometry as plain data: vertices and points carry X and Y, lines and rings keep
    /// vertex lists, and polygons wrap one outer ring.
    /// </summary>
    public struct Vertex
    {
        public Vertex(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public class PointShape
    {
        public PointShape()
        {
        }

        public PointShape(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }
    }

    public class LineShape
    {
        public List<Vertex> Vertices { get; } = new List<Vertex>();
    }

    /// <summary>
    /// A closed line.
    /// </summary>
    public class RingShape
    {
        public RingShape(IEnumerable<Vertex> vertices)
        {
            Vertices.AddRange(vertices);
        }

        public List<Vertex> Vertices { get; } = new List<Vertex>();
    }

    public class PolygonShape
    {
        public PolygonShape(RingShape outerRing)
        {
            OuterRing = outerRing;
        }

        public RingShape OuterRing { get; set; }
    }

    public class MultipolygonShape
    {
        public List<PolygonShape> Polygons { get; } = new List<PolygonShape>();
    }
}
