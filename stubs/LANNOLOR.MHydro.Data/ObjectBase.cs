// Stand-in for the host program's setup objects: named objects, objects on the map placed on a
// branch, and lists of them.
using System;
using System.Linq;
using LANNOLOR.SetupEditorEx.Data;
using ThinkGeo.MapSuite.Core;

namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// A setup object with an id and a name. The setup it belongs to is kept in a private field.
    /// </summary>
    public class GenericObjectBase : LannolorSePfsBase
    {
        private readonly RootPfs _rootPfs;

        public GenericObjectBase(RootPfs rootPfs)
        {
            _rootPfs = rootPfs;
        }

        public Guid ObjectID { get; set; } = Guid.NewGuid();

        public string Name { get; set; }

        protected RootPfs GetRootPfs()
        {
            return _rootPfs;
        }

        /// <summary>
        /// The branch with that id in the setup, or null.
        /// </summary>
        protected BranchPfs FindBranch(Guid branchId)
        {
            return _rootPfs == null ? null : _rootPfs.BranchList[branchId];
        }
    }

    /// <summary>
    /// A setup object drawn on the map.
    /// </summary>
    public class MapObjectBase : GenericObjectBase
    {
        public MapObjectBase(RootPfs rootPfs) : base(rootPfs)
        {
        }

        /// <summary>
        /// Places the object's shape from its other data.
        /// </summary>
        public virtual void ReCalculateShape()
        {
        }
    }

    /// <summary>
    /// A map object at a chainage of a branch.
    /// </summary>
    public class MapObjectChainageBase : MapObjectBase
    {
        public MapObjectChainageBase(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public Guid BranchID { get; set; }

        public double Chainage { get; set; }

        public PointShape Shape { get; set; }

        /// <summary>
        /// Places the point at the chainage of the branch, none for a chainage off the branch; no
        /// branch leaves the shape as it is.
        /// </summary>
        public override void ReCalculateShape()
        {
            BranchPfs branch = FindBranch(BranchID);
            if (branch != null)
                Shape = branch.ChainageMgr.GetPointAt(Chainage);
        }
    }

    /// <summary>
    /// A map object along a branch, from one chainage to another.
    /// </summary>
    public class MapObjectLineSpanBase : MapObjectBase
    {
        public MapObjectLineSpanBase(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public Guid BranchID { get; set; }

        /// <summary>
        /// The name of the branch; when no branch has <see cref="BranchID"/>, the branch of this
        /// name holding the chainage is taken.
        /// </summary>
        public string BranchName { get; set; }

        public double Chainage { get; set; }

        public double ToChainage { get; set; }

        public LineShape Shape { get; set; }

        /// <summary>
        /// Draws the line along the branch between the two chainages; no branch leaves the shape
        /// as it is.
        /// </summary>
        public override void ReCalculateShape()
        {
            BranchPfs branch = FindBranch(BranchID);
            if (branch == null && BranchName != null && GetRootPfs() != null)
            {
                branch = GetRootPfs().BranchList.Find(b => string.Equals(b.Name, BranchName, StringComparison.OrdinalIgnoreCase) && b.ChainageMgr.IsValidChainage(Chainage));
                if (branch != null)
                    BranchID = branch.ObjectID;
            }
            if (branch != null)
                Shape = branch.ChainageMgr.GetLineBetween(Chainage, ToChainage);
        }
    }

    /// <summary>
    /// A list of setup objects, also indexed by object id.
    /// </summary>
    public class MHydroListBase<T> : LannolorSEPfsListBase<T>
    {
        /// <summary>
        /// The object with that id, or null.
        /// </summary>
        public T this[Guid objectId]
        {
            get { return this.FirstOrDefault(item => item is GenericObjectBase obj && obj.ObjectID == objectId); }
        }

        /// <summary>
        /// The objects with that name, compared without case.
        /// </summary>
        public T[] FindByName(string name)
        {
            return this.Where(item => item is GenericObjectBase obj && string.Equals(obj.Name, name, StringComparison.OrdinalIgnoreCase)).ToArray();
        }

        /// <summary>
        /// A name no object of the list has: the kind of object and the first free number.
        /// </summary>
        public string GetNextObjectName()
        {
            string prefix = typeof(T).Name;
            if (prefix.EndsWith("Pfs"))
                prefix = prefix.Substring(0, prefix.Length - 3);
            int number = 1;
            while (FindByName(prefix + number).Length > 0)
            {
                number++;
            }
            return prefix + number;
        }
    }
}
