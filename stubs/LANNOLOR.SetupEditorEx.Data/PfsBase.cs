// Stand-in for the host program's setup-editor base classes: setup objects, their lists and
// time-series file selections.
using System.Collections.Generic;
using System.Linq;
using LANNOLOR.Generic.DfsSelection.Constraints;
using LANNOLOR.MHydro.Data;

namespace LANNOLOR.SetupEditorEx.Data
{
    /// <summary>
    /// Base of every setup object.
    /// </summary>
    public class LannolorSePfsBase
    {
        private readonly Dictionary<int, bool> _visible = new Dictionary<int, bool>();
        private bool _undoEnabled;

        /// <summary>
        /// Shows or hides the object in one of the host's views.
        /// </summary>
        public void SetVisible(int view, bool visible)
        {
            _visible[view] = visible;
        }

        /// <summary>
        /// Turns recording of changes for undo on or off.
        /// </summary>
        public void EnableUndo(bool enable)
        {
            _undoEnabled = enable;
        }
    }

    /// <summary>
    /// Base of every list of setup objects.
    /// </summary>
    public class LannolorSEPfsListBase<T> : List<T>
    {
    }

    /// <summary>
    /// A selection of items of a time-series file.
    /// </summary>
    public class LannolorSeDfsSelection
    {
        public LannolorSeDfsSelection()
        {
        }

        public LannolorSeDfsSelection(string filePath, params int[] selectedItems)
        {
            FilePath = filePath;
            SelectedItems = selectedItems;
        }

        public LannolorSeDfsSelection(string filePath, int[] selectedItems, RootPfs rootPfs) : this(filePath, selectedItems)
        {
        }

        public string FilePath { get; set; }

        /// <summary>
        /// Item numbers, counted from one.
        /// </summary>
        public int[] SelectedItems { get; set; } = new int[0];

        public DfsSelectionConstraints Constraints { get; } = new DfsSelectionConstraints();

        /// <summary>
        /// The names of the selected items, comma-separated. The stand-in reads no item names
        /// from the file, so each item is named by its number ("Item 1").
        /// </summary>
        public string ItemsNameStr
        {
            get { return string.Join(", ", SelectedItems.Select(item => "Item " + item)); }
        }
    }
}
