// Stand-in for the host's time-series selection constraints: what item types a selection accepts.
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.Generic.DfsSelection.Constraints
{
    public class ItemConstraint
    {
        /// <summary>
        /// The item type the selected item must have; null for any.
        /// </summary>
        public eumItem? EumItemType { get; set; }
    }

    public class DfsSelectionConstraints
    {
        /// <summary>
        /// One constraint per selected item.
        /// </summary>
        public List<ItemConstraint> ItemConstraintsCollection { get; } = new List<ItemConstraint> { new ItemConstraint() };
    }
}
