// Stand-in for the EUM helpers: the text shown for an item type.
using System.Text;

namespace LANNOLOR.Generic.MikeZero
{
    public static class eumUtil
    {
        /// <summary>
        /// The item's name in words, e.g. "Rainfall Rate" for eumIRainfallRate.
        /// </summary>
        public static string Description(eumItem item)
        {
            string name = item.ToString();
            if (name.StartsWith("eumI"))
            {
                name = name.Substring(4);
            }
            StringBuilder description = new StringBuilder();
            foreach (char c in name)
            {
                if (char.IsUpper(c) && description.Length > 0)
                {
                    description.Append(' ');
                }
                description.Append(c);
            }
            return description.ToString();
        }
    }
}
