// Stand-in for the host's shared water-level methods of routing elements.
namespace LANNOLOR.MikeBasin.Common
{
    /// <summary>
    /// A constant (possibly time-varying) water level, or one from a QH relation.
    /// </summary>
    public enum WaterLevelMethods
    {
        Time_varying_constant,
        Q_H_relation
    }
}
