// Stand-in for the 1D engine's routing options: how a routing element routes the flow and how it
// gives the water level.
namespace LANNOLOR.Mike1D.HDParameterDataAccess
{
    public enum RoutingMethod
    {
        Puls,
        Muskingum,
        ConstantQ
    }

    /// <summary>
    /// How a routing element's water level is found; None when not given.
    /// </summary>
    public enum RoutingElevationMethod
    {
        None,
        ConstantElevation,
        QHTable
    }
}
