// Stand-in for the 1D engine's network: reaches, their connections, structures and catchment links.
using System;
using System.Collections.Generic;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.StructureModule;

namespace LANNOLOR.Mike1D.NetworkDataAccess
{
    /// <summary>
    /// The place on another reach that the end of a reach is joined to.
    /// </summary>
    public class ReachConnection : INetworkLocation
    {
        public Location Location { get; set; }
    }

    public interface IReach
    {
        LocationSpan LocationSpan { get; }

        string TopoID { get; }

        double MaximumDx { get; }

        bool ReverseDirection { get; }

        ReachConnection StartConnection { get; }

        ReachConnection EndConnection { get; }
    }

    public interface IReaches : IList<IReach>
    {
        IReach Find(Predicate<IReach> match);
    }

    public class Reaches : List<IReach>, IReaches
    {
    }

    /// <summary>
    /// A plain channel reach.
    /// </summary>
    public class Reach : IReach
    {
        public LocationSpan LocationSpan { get; set; }

        public string TopoID { get; set; }

        public double MaximumDx { get; set; }

        public bool ReverseDirection { get; set; }

        public ReachConnection StartConnection { get; set; }

        public ReachConnection EndConnection { get; set; }
    }

    /// <summary>
    /// The network: reaches, structures and the links of catchments to reaches.
    /// </summary>
    public class Network
    {
        public Connection Connection { get; set; }

        public IReaches Reaches { get; set; } = new Reaches();

        public StructureCollection StructureCollection { get; set; } = new StructureCollection();

        public List<ICatchmentConnection> CatchmentConnections { get; set; } = new List<ICatchmentConnection>();
    }
}
