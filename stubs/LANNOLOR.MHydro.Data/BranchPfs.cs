// Stand-in for the host program's branches: a line on the map with chainages along it, taken from
// its length and from the chainages the user fixed at some of its vertices.
using System;
using System.Collections.Generic;
using System.Linq;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.MHydro.Data
{
    public enum FlowDirection
    {
        Normal,
        Reverse
    }

    public enum BranchType
    {
        Channel,
        Routing,
        Structure
    }

    public enum EnumBranchConnectionType
    {
        None,
        Storage
    }

    /// <summary>
    /// A chainage the user fixed at a vertex of a branch's line.
    /// </summary>
    public class UserDefinedChainageVertexPfs : GenericObjectBase
    {
        public UserDefinedChainageVertexPfs(RootPfs rootPfs, Guid branchId, int vertexIndex, double chainage) : base(rootPfs)
        {
            BranchID = branchId;
            VertexIndex = vertexIndex;
            Chainage = chainage;
        }

        public Guid BranchID { get; set; }

        public int VertexIndex { get; set; }

        public double Chainage { get; set; }
    }

    /// <summary>
    /// A node on a branch where another branch is connected.
    /// </summary>
    public class RiverNodePfs : MapObjectChainageBase
    {
        public RiverNodePfs(RootPfs rootPfs) : base(rootPfs)
        {
        }
    }

    /// <summary>
    /// The chainages of a branch's vertices, and the points and lines at chainages.
    /// </summary>
    public class ChainageManager
    {
        private const double Tolerance = 1e-6;
        private readonly BranchPfs _branch;
        private double[] _vertexChainages;

        public ChainageManager(BranchPfs branch)
        {
            _branch = branch;
        }

        /// <summary>
        /// Takes the branch's line and fixed chainages into its vertex chainages.
        /// </summary>
        public void CommitAllChanges(object sender, bool notify)
        {
            _vertexChainages = ComputeVertexChainages();
        }

        public double StartChainage
        {
            get { return VertexChainages.Length > 0 ? VertexChainages[0] : 0; }
        }

        public double EndChainage
        {
            get { return VertexChainages.Length > 0 ? VertexChainages[VertexChainages.Length - 1] : 0; }
        }

        public bool IsValidChainage(double chainage)
        {
            return VertexChainages.Length > 0 && chainage >= StartChainage - Tolerance && chainage <= EndChainage + Tolerance;
        }

        /// <summary>
        /// The point of the line at a chainage; null outside the branch.
        /// </summary>
        public PointShape GetPointAt(double chainage)
        {
            if (!IsValidChainage(chainage))
                return null;
            Vertex vertex = VertexAt(chainage);
            return new PointShape(vertex.X, vertex.Y);
        }

        /// <summary>
        /// The part of the line between two chainages, each kept within the branch.
        /// </summary>
        public LineShape GetLineBetween(double fromChainage, double toChainage)
        {
            var line = new LineShape();
            if (VertexChainages.Length == 0)
                return line;
            double from = System.Math.Max(System.Math.Min(fromChainage, toChainage), StartChainage);
            double to = System.Math.Min(System.Math.Max(fromChainage, toChainage), EndChainage);
            line.Vertices.Add(VertexAt(from));
            for (int i = 0; i < VertexChainages.Length; i++)
            {
                if (VertexChainages[i] > from && VertexChainages[i] < to)
                    line.Vertices.Add(_branch.Shape.Vertices[i]);
            }
            line.Vertices.Add(VertexAt(to));
            return line;
        }

        private double[] VertexChainages
        {
            get { return _vertexChainages ?? (_vertexChainages = ComputeVertexChainages()); }
        }

        private Vertex VertexAt(double chainage)
        {
            List<Vertex> vertices = _branch.Shape.Vertices;
            for (int i = 0; i < vertices.Count - 1; i++)
            {
                double start = VertexChainages[i];
                double end = VertexChainages[i + 1];
                if (chainage <= end + Tolerance || i == vertices.Count - 2)
                {
                    double fraction = end > start ? System.Math.Max(0, System.Math.Min(1, (chainage - start) / (end - start))) : 0;
                    return new Vertex(vertices[i].X + fraction * (vertices[i + 1].X - vertices[i].X),
                                      vertices[i].Y + fraction * (vertices[i + 1].Y - vertices[i].Y));
                }
            }
            return vertices[0];
        }

        /// <summary>
        /// A fixed vertex keeps its chainage. Between two fixed vertices chainages follow the
        /// length along the line scaled to fit, before the first and after the last they follow
        /// the length, and with none fixed the line starts at chainage 0.
        /// </summary>
        private double[] ComputeVertexChainages()
        {
            List<Vertex> vertices = _branch.Shape.Vertices;
            var distanceAlong = new double[vertices.Count];
            for (int i = 1; i < vertices.Count; i++)
            {
                double dx = vertices[i].X - vertices[i - 1].X;
                double dy = vertices[i].Y - vertices[i - 1].Y;
                distanceAlong[i] = distanceAlong[i - 1] + System.Math.Sqrt(dx * dx + dy * dy);
            }
            var fixedChainages = new SortedDictionary<int, double>();
            foreach (UserDefinedChainageVertexPfs udc in _branch.UDCList)
            {
                if (udc.VertexIndex >= 0 && udc.VertexIndex < vertices.Count)
                    fixedChainages[udc.VertexIndex] = udc.Chainage;
            }
            var chainages = new double[vertices.Count];
            for (int i = 0; i < vertices.Count; i++)
            {
                int before = fixedChainages.Keys.Where(k => k <= i).DefaultIfEmpty(-1).Max();
                int after = fixedChainages.Keys.Where(k => k >= i).DefaultIfEmpty(-1).Min();
                if (before >= 0 && after >= 0)
                {
                    double span = distanceAlong[after] - distanceAlong[before];
                    chainages[i] = span > 0
                        ? fixedChainages[before] + (distanceAlong[i] - distanceAlong[before]) / span * (fixedChainages[after] - fixedChainages[before])
                        : fixedChainages[before];
                }
                else if (before >= 0)
                    chainages[i] = fixedChainages[before] + distanceAlong[i] - distanceAlong[before];
                else if (after >= 0)
                    chainages[i] = fixedChainages[after] - (distanceAlong[after] - distanceAlong[i]);
                else
                    chainages[i] = distanceAlong[i];
            }
            return chainages;
        }
    }

    /// <summary>
    /// A branch of the river network.
    /// </summary>
    public class BranchPfs : MapObjectBase
    {
        public BranchPfs(LineShape shape, RootPfs rootPfs) : base(rootPfs)
        {
            Shape = shape;
            ChainageMgr = new ChainageManager(this);
            LinkChannel = new LinkChannelPfs(rootPfs);
        }

        public LineShape Shape { get; set; }

        public string TopoID { get; set; }

        public FlowDirection FlowDirection { get; set; }

        public BranchType BranchType { get; set; }

        public MHydroListBase<UserDefinedChainageVertexPfs> UDCList { get; } = new MHydroListBase<UserDefinedChainageVertexPfs>();

        public ChainageManager ChainageMgr { get; }

        public double StartChainage
        {
            get { return ChainageMgr.StartChainage; }
        }

        public double EndChainage
        {
            get { return ChainageMgr.EndChainage; }
        }

        public MHydroListBase<RiverNodePfs> RiverNodes { get; } = new MHydroListBase<RiverNodePfs>();

        public Guid UpStreamConnRiverNodeID { get; set; }

        public Guid DownStreamConnRiverNodeID { get; set; }

        public EnumBranchConnectionType UpStreamConnectionType { get; set; }

        public EnumBranchConnectionType DownStreamConnectionType { get; set; }

        public Guid UpStreamStorageID { get; set; }

        public Guid DownStreamStorageID { get; set; }

        public LinkChannelPfs LinkChannel { get; }

        /// <summary>
        /// Adds a node at a chainage of this branch, placed on its line.
        /// </summary>
        public RiverNodePfs AddRiverNode(double chainage)
        {
            var node = new RiverNodePfs(GetRootPfs())
            {
                BranchID = ObjectID,
                Chainage = chainage,
                Shape = ChainageMgr.GetPointAt(chainage)
            };
            RiverNodes.Add(node);
            return node;
        }
    }
}
