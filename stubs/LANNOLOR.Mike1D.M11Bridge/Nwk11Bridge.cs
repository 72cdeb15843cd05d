// Stand-in for the 1D engine's network file bridge: reads a network file (JSON) into the setup
// data, hands on its working area and coupling table, and derives the link channels from it.
using System;
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.StructureModule;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads a network file: its "Network" and "ControlData" into the setup data, and its
    /// "ProjectionString", "WorkingArea" and "MSheCoupling" into the bridge.
    /// </summary>
    public class Nwk11Bridge
    {
        private readonly Mike1DData _data;

        public Nwk11Bridge(Mike1DData data)
        {
            _data = data;
        }

        /// <summary>
        /// The link-channel settings of a structure reach that is a link channel.
        /// </summary>
        public class LinkChannelData
        {
            public bool UseAdditionalStorageUpstream { get; set; }

            public bool UseAdditionalStorageDownstream { get; set; }

            /// <summary>
            /// Bed level at the upstream end: the upstream invert of the link channel's culvert.
            /// </summary>
            public double BedLevelUpstream { get; set; }

            /// <summary>
            /// Bed level at the downstream end: the downstream invert of the link channel's culvert.
            /// </summary>
            public double BedLevelDownstream { get; set; }
        }

        public IFilePath FilePath { get; set; }

        public string ProjectionString { get; set; }

        /// <summary>
        /// The working area of the file; handed on as additional data "WorkingArea".
        /// </summary>
        public Extent WorkingArea { get; set; }

        /// <summary>
        /// The coupling table of the file; handed on as additional data "MSheCoupling", with its
        /// row count as "NoMSheCoupling".
        /// </summary>
        public MSheCouplingDataSet MSheCoupling { get; set; }

        /// <summary>
        /// The link channels of the network, by their structure reach.
        /// </summary>
        public Dictionary<IReach, LinkChannelData> LinkChannels { get; } = new Dictionary<IReach, LinkChannelData>();

        /// <summary>
        /// Reads the file. The network keeps its connection but gets the file's reaches,
        /// structures and catchment connections; the control data is the file's.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            if (_data.Network == null)
                _data.Network = new Network();
            Network network = _data.Network;
            network.Reaches = new Reaches();
            network.StructureCollection = new StructureCollection();
            network.CatchmentConnections = new List<ICatchmentConnection>();
            _data.ControlData = new ControlData();

            ProjectionString = null;
            WorkingArea = null;
            MSheCoupling = null;
            LinkChannels.Clear();

            BridgeFileReader.Populate(FilePath, this, _data);

            _data.SetAdditionalData("WorkingArea", WorkingArea);
            _data.SetAdditionalData("MSheCoupling", MSheCoupling);
            _data.SetAdditionalData("NoMSheCoupling", MSheCoupling?.Count);

            FindLinkChannels(network, diagnostics);
        }

        /// <summary>
        /// Each structure reach marked as link channel is a link channel; its bed levels are the
        /// inverts of the culvert with the reach's ID and TopoID.
        /// </summary>
        private void FindLinkChannels(Network network, Diagnostics diagnostics)
        {
            foreach (StructureReach reach in network.Reaches.OfType<StructureReach>().Where(r => r.IsLinkChannel))
            {
                string id = reach.LocationSpan.ID;
                Culvert culvert = network.StructureCollection.Structures.OfType<Culvert>().FirstOrDefault(c =>
                    c.ID == id && string.Equals(c.TopoID ?? string.Empty, reach.TopoID ?? string.Empty, StringComparison.Ordinal));
                if (culvert == null)
                {
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{id}' has no culvert with its ID and TopoID");
                    continue;
                }
                LinkChannels[reach] = new LinkChannelData
                {
                    UseAdditionalStorageUpstream = reach.UseAdditionalStorageUpstream,
                    UseAdditionalStorageDownstream = reach.UseAdditionalStorageDownstream,
                    BedLevelUpstream = culvert.UpstreamInvertLevel,
                    BedLevelDownstream = culvert.DownstreamInvertLevel
                };
            }
        }
    }
}
