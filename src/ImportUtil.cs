using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Projections;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public static class ImportUtil
    {
        /// <summary>
        /// returns whether the imported file defines a projection
        /// </summary>
        public static bool ImportedFileHasProjection(string fileProjection)
        {
            // Null or empty means the file defines no projection.
            if (string.IsNullOrEmpty(fileProjection))
                return false;
            // The case-insensitive "NON-UTM" marker counts as no projection, so any other value,
            // even an unknown one, is taken as a real projection.
            if (string.Compare(fileProjection, "NON-UTM", true) == 0)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// have we defined projection settings in feature projection?
        /// </summary>
        public static bool MHydroHasFeatureProjection(RootPfs rootPfs)
        {
            return !MapProjection.IsLocal(rootPfs.CoordinateSystem.FeatureProjection);
        }

        /// <summary>
        /// return whether we should ask user for their decision to update feature projection settings
        /// </summary>
        public static bool ShowReprojectionOptionDialog(RootPfs rootPfs, string strProjection)
        {
            bool fileHasProjection = ImportedFileHasProjection(strProjection);
            bool mhydroHasFeatureProjection = MHydroHasFeatureProjection(rootPfs);
            // With no branches there is nothing to reproject, and with no projection on either
            // side there is nothing to choose between.
            if (rootPfs.BranchList.Count == 0 || (!fileHasProjection && !mhydroHasFeatureProjection))
            {
                return false;
            }
            if (fileHasProjection)
            {
                // A case-insensitive match with the current feature projection means nothing would
                // change, so the user is not asked.
                if (mhydroHasFeatureProjection && string.Compare(strProjection, rootPfs.CoordinateSystem.FeatureProjection, true) == 0)
                {
                    return false;//if projection type is the same, don't ask again
                }
            }
            //in all other cases, ask the user whether to reproject
            if (!mhydroHasFeatureProjection && fileHasProjection || (mhydroHasFeatureProjection && fileHasProjection) || (mhydroHasFeatureProjection && !fileHasProjection))
                return true;
            // Only reached when neither side has a projection, which the first check already
            // returned for.
            return false;
        }

        /// <summary>
        /// after we've imported a file, with or without projection, update feature projection settings for MHydro data
        /// </summary>
        /// <param name="newProjection">projection of the file to be imported, empty means no projection is defined in that file</param>
        public static bool UpdateFeatureProjectionAfterImporting(RootPfs rootPfs, string newProjection)
        {
            // Either branch overwrites the current feature projection, so this should run only
            // after the reprojection decision has been made.
            if (ImportedFileHasProjection(newProjection))
            {
                //the imported file has a projection
                rootPfs.CoordinateSystem.FeatureProjection = newProjection;
                rootPfs.BackgroundMap.MapVisible = true;
            }
            else
            {
                //the imported file has no projection
                rootPfs.CoordinateSystem.FeatureProjection = "NON-UTM";
                // Map projection is set only when the file has none; when it has one, the map
                // projection is left as it was.
                rootPfs.CoordinateSystem.MapProjection = "NON-UTM";

                rootPfs.BackgroundMap.MapType = LANNOLOR.MHydro.Data.EnumBackgroundMapType.Google;
                // The background map is hidden because unprojected coordinates cannot be placed on
                // it.
                rootPfs.BackgroundMap.MapVisible = false;
            }
            // Always returns true; callers get no failure signal from this method.
            return true;
        }

        /// <summary>
        /// return true if this strucutre is recognized as link channel culvert
        /// </summary>
        public static bool IsLinkChannelCulvert(IStructure m1dStructure, IReaches reaches)
        {
            // Matches on structure ID and TopoID, with null and empty TopoIDs treated as equal;
            // the comparison is case-sensitive. No match gives null, which the type check below
            // rejects.
            IReach reach = reaches.Find(item => string.Compare(item.LocationSpan.ID, m1dStructure.ID) == 0 && ((string.IsNullOrEmpty(item.TopoID) && string.IsNullOrEmpty(m1dStructure.TopoID))
                || string.Compare(item.TopoID, m1dStructure.TopoID) == 0));
            if (!(reach is StructureReach) || !(reach as StructureReach).IsLinkChannel)
            {
                return false;
            }
            return true;
        }
    }
}
