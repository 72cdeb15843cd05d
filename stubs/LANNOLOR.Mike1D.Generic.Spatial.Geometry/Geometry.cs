// Stand-in for the 1D engine's geometry: coordinates, vectors and extents.
using System.Collections.Generic;

namespace LANNOLOR.Mike1D.Generic.Spatial.Geometry
{
    public interface ICoordinate
    {
        double X { get; }

        double Y { get; }

        /// <summary>
        /// Chainage of the coordinate along its reach.
        /// </summary>
        double M { get; }
    }

    /// <summary>
    /// A plane vector.
    /// </summary>
    public struct Vector
    {
        public Vector(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double X { get; }

        public double Y { get; }

        public static Vector operator *(Vector vector, double factor)
        {
            return new Vector(vector.X * factor, vector.Y * factor);
        }
    }

    /// <summary>
    /// The coordinates of a reach, in order.
    /// </summary>
    public class CoordinateList : List<ICoordinate>
    {
        /// <summary>
        /// Unit vector along the segment that holds a chainage, found by the coordinates' M values.
        /// </summary>
        public Vector DirectionUnitVector(double chainage)
        {
            if (Count < 2)
                return new Vector(0, 0);
            int segment = 0;
            while (segment < Count - 2 && this[segment + 1].M < chainage)
            {
                segment++;
            }
            double dx = this[segment + 1].X - this[segment].X;
            double dy = this[segment + 1].Y - this[segment].Y;
            double length = System.Math.Sqrt(dx * dx + dy * dy);
            return length > 0 ? new Vector(dx / length, dy / length) : new Vector(0, 0);
        }
    }

    /// <summary>
    /// A rectangle in map coordinates.
    /// </summary>
    public class Extent
    {
        public double XMin { get; set; }

        public double YMin { get; set; }

        public double XMax { get; set; }

        public double YMax { get; set; }
    }
}
