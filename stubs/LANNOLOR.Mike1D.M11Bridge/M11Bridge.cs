// Stand-in for the file bridges' shared helpers.
using System.Collections.Generic;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.Mike1DDataAccess;

namespace LANNOLOR.Mike1D.M11Bridge
{
    public static class M11Bridge
    {
        /// <summary>
        /// Gives each boundary source component the id of the AD component at its number in the
        /// AD file (counted from zero); a number out of range is an error.
        /// </summary>
        public static void ADComponentIndexToId(Mike1DData mike1DData, List<ADComponent> adComponents, Dictionary<BoundarySourceComponent, int> componentIndices, Diagnostics diagnostics)
        {
            foreach (KeyValuePair<BoundarySourceComponent, int> entry in componentIndices)
            {
                if (adComponents == null || entry.Value < 0 || entry.Value >= adComponents.Count)
                {
                    diagnostics.Error("GE_ERR_Generic", $"Boundary component number {entry.Value + 1} is not a component of the AD file");
                    continue;
                }
                entry.Key.ComponentId = adComponents[entry.Value].Id;
            }
        }
    }
}
