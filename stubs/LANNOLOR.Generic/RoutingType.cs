// Stand-in for the host's shared routing types: how a routing element routes the flow.
namespace LANNOLOR.Generic
{
    /// <summary>
    /// Puls, Muskingum, or a discharge the user gives.
    /// </summary>
    public enum RoutingType
    {
        Puls,
        MUSK,
        UserQ
    }
}
