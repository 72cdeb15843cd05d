// Stand-in for the host program's working area: the part of the map a setup covers.
namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// The working area of a setup: the extent its coordinate system holds (X0, Y0 lower left,
    /// X1, Y1 upper right).
    /// </summary>
    public class WorkingAreaPfs
    {
        private readonly RootPfs _rootPfs;

        public WorkingAreaPfs(RootPfs rootPfs)
        {
            _rootPfs = rootPfs;
        }

        public double X0
        {
            get { return _rootPfs.CoordinateSystem.X0; }
        }

        public double Y0
        {
            get { return _rootPfs.CoordinateSystem.Y0; }
        }

        public double X1
        {
            get { return _rootPfs.CoordinateSystem.X1; }
        }

        public double Y1
        {
            get { return _rootPfs.CoordinateSystem.Y1; }
        }

        /// <summary>
        /// Whether an area is set: the upper right corner lies beyond the lower left one.
        /// </summary>
        public bool IsDefined
        {
            get { return X1 > X0 && Y1 > Y0; }
        }
    }
}
