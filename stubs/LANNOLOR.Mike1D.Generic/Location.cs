// Stand-in for the 1D engine's network locations: a point on a reach and a span of a reach.
using System.Globalization;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A point on a reach: reach id and chainage, with the point's level.
    /// </summary>
    public class Location
    {
        public Location()
        {
        }

        public Location(string id, double chainage)
        {
            ID = id;
            Chainage = chainage;
        }

        public string ID { get; set; }

        public double Chainage { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// The location as the user reads it, e.g. "river 1: 2500".
        /// </summary>
        public string ToStringInUserUnits()
        {
            return ID + ": " + Chainage.ToString(CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return ID + "-" + Chainage.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Something that sits at a place in the network.
    /// </summary>
    public interface INetworkLocation
    {
        Location Location { get; }
    }

    public interface ILocationSpan
    {
        string ID { get; }

        double StartChainage { get; }

        double EndChainage { get; }
    }

    /// <summary>
    /// A stretch of a reach between two chainages, with the reach's coordinates.
    /// </summary>
    public class LocationSpan : ILocationSpan
    {
        public string ID { get; set; }

        public double StartChainage { get; set; }

        public double EndChainage { get; set; }

        public CoordinateList Coordinates { get; set; } = new CoordinateList();

        public Location GetStartLocation()
        {
            return new Location(ID, StartChainage);
        }

        public Location GetEndLocation()
        {
            return new Location(ID, EndChainage);
        }
    }
}
