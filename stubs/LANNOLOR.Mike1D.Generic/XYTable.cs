// Stand-in for the 1D engine's tables: an XY table of paired values.
namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// Any table the engine holds.
    /// </summary>
    public interface IAnyTable
    {
    }

    public interface IXYTable
    {
        double[] XValues { get; }

        double[] YValues { get; }
    }

    /// <summary>
    /// Y as a function of X, one pair per row.
    /// </summary>
    public class XYTable : IXYTable, IAnyTable
    {
        public double[] XValues { get; set; } = new double[0];

        public double[] YValues { get; set; } = new double[0];

        /// <summary>
        /// Number of rows.
        /// </summary>
        public int Count
        {
            get { return XValues.Length; }
        }
    }
}
