// Stand-in for the host's map projection helper; hands the work on to the ProjNET package.
using System;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;

namespace LANNOLOR.Projections
{
    /// <summary>
    /// A projection given by its WKT text: a projected system, or a geographic one (longitude and
    /// latitude), whose origin is (0, 0) and which leaves geographic points as they are.
    /// </summary>
    public class MapProjection
    {
        private readonly ProjectedCoordinateSystem _projection;

        /// <summary>
        /// Reads the projection from its WKT text.
        /// </summary>
        public MapProjection(string wkt, bool isProjected)
        {
            CoordinateSystem coordinateSystem = new CoordinateSystemFactory().CreateFromWkt(wkt);
            _projection = coordinateSystem as ProjectedCoordinateSystem;
            if (_projection == null && !(coordinateSystem is GeographicCoordinateSystem))
                throw new ArgumentException("Not a projected or geographic coordinate system: " + wkt);
        }

        /// <summary>
        /// Whether a projection string means local coordinates: empty or "NON-UTM".
        /// </summary>
        public static bool IsLocal(string projection)
        {
            return string.IsNullOrEmpty(projection) || string.Equals(projection, "NON-UTM", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The projection's origin in geographic coordinates: its central meridian and latitude of
        /// origin.
        /// </summary>
        public void GetOrigin(out double longitude, out double latitude)
        {
            longitude = ParameterOrZero("central_meridian");
            latitude = ParameterOrZero("latitude_of_origin");
        }

        /// <summary>
        /// Projects a geographic point.
        /// </summary>
        public void Geo2Proj(double longitude, double latitude, out double x, out double y)
        {
            if (_projection == null)
            {
                x = longitude;
                y = latitude;
                return;
            }
            ICoordinateTransformation transformation = new CoordinateTransformationFactory()
                .CreateFromCoordinateSystems(_projection.GeographicCoordinateSystem, _projection);
            double[] point = transformation.MathTransform.Transform(new[] { longitude, latitude });
            x = point[0];
            y = point[1];
        }

        private double ParameterOrZero(string name)
        {
            ProjectionParameter parameter = _projection == null ? null : _projection.Projection.GetParameter(name);
            return parameter == null ? 0 : parameter.Value;
        }
    }
}
