/*
 * Tests the rainfall-runoff import of M11Importer.Import_RRFile using data/rr/catchments.json. The
 * tests cover the catchment list and model types, converted parameter values, and discharge
 * catchments merged into the urban catchment before them. They also cover boundary time series
 * matched by catchment name and outlet positions derived from the root's coordinate system. A
 * broken file must make the import fail with the parse message and leave no catchments behind.
 * Each test imports into its own RootPfs.
 */
using System.Linq;
using LANNOLOR.MHydro.Data;
using Xunit;

namespace LANNOLOR.MHydro.Import.FromM11.Tests
{
    public class RainfallRunoffTests
    {
        /// <summary>
        /// A WKT definition of WGS 84 UTM zone 32N. PlacesCatchments sets it as the feature
        /// projection for its UTM rows.
        /// </summary>
        private const string Utm32 = "PROJCS[\"WGS_1984_UTM_Zone_32N\",GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\","
            + "SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]],"
            + "PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"False_Easting\",500000.0],PARAMETER[\"False_Northing\",0.0],"
            + "PARAMETER[\"Central_Meridian\",9.0],PARAMETER[\"Scale_Factor\",0.9996],PARAMETER[\"Latitude_Of_Origin\",0.0],"
            + "UNIT[\"Meter\",1.0]]";

        /// <summary>
        /// Returns ok and message to the callers that check them; the other callers discard them.
        /// </summary>
        private static RootPfs Import(out bool ok, out string message)
        {
            var root = new RootPfs();
            ok = new M11Importer(root).Import_RRFile(TestFiles.Path("rr", "catchments.json"), out message);
            return root;
        }

        private static CatchmentPfs Find(RootPfs root, string name)
        {
            // Single throws when the name is missing or duplicated, so every lookup also checks
            // that the name is unique.
            return root.CatchmentList.Single(c => c.Name == name);
        }

        [Fact]
        public void ImportsCatchments()
        {
            RootPfs root = Import(out bool ok, out string message);

            Assert.True(ok);
            Assert.Equal("", message);
            // TownWaste is not in the list because it is merged into Town.
            Assert.Equal(new[] { "Upland", "Town", "Suburb", "Valley", "Plant" }, root.CatchmentList.Select(c => c.Name));
            Assert.Equal(EnumRainfallRunoffModelType.KinematicWave, Find(root, "Suburb").RainfallRunoffModel);
            Assert.Equal(25, Find(root, "Upland").Area, 9);
            CombinedCatchmentPfs basin = root.CombinedCatchmentList.Single();
            Assert.Equal("Basin", basin.CombinedName);
            // The combined catchment refers to its members by catchment name.
            Assert.Equal(new[] { "Upland" }, basin.SubCatchmentList.Select(s => s.CatchmentName));
        }

        [Fact]
        public void ConvertsUnits()
        {
            RootPfs root = Import(out _, out _);

            CatchmentPfs town = Find(root, "Town");
            // The expected values are what the importer stores after converting the fixture's raw
            // values, compared to nine decimal places.
            Assert.Equal(35, town.RainfallRunoff_TimeArea.ImpArea, 9);
            Assert.Equal(0.6, town.RainfallRunoff_TimeArea.IniLoss, 9);
            Assert.Equal(0.864, town.RainfallRunoff_AdditionalUrbanParams.SnowMeltCoeff, 9);

            CatchmentPfs suburb = Find(root, "Suburb");
            Assert.Equal(10, suburb.RainfallRunoff_KinematicWave.Slope, 9);
            Assert.Equal(20, suburb.RainfallRunoff_KinematicWave.APLow, 9);
            Assert.Equal(0.4, suburb.RainfallRunoff_KinematicWave.WPLow, 9);
            Assert.Equal(3.6, suburb.RainfallRunoff_KinematicWave.StartIPLow, 9);

            CatchmentPfs valley = Find(root, "Valley");
            Assert.Equal(0.9, valley.RainfallRunoff_UHM_Parameters.ConstantLoss, 9);
            Assert.Equal(2, valley.RainfallRunoff_UHM_Parameters.LagTime, 9);
            Assert.Equal(4, valley.RainfallRunoff_UHM_Parameters.HLength, 9);
            Assert.Equal(2, valley.RainfallRunoff_UHM_Parameters.Slope, 9);

            CatchmentPfs upland = Find(root, "Upland");
            Assert.Equal(0.5, upland.RainfallRunoff_NAM_Irrigation.LocalRiver, 9);
            Assert.Equal(30, upland.RainfallRunoff_NAM_AutoCalibration.Autocal_NumberOfDaysExcluded);
            Assert.True(upland.RainfallRunoff_NAM_SurfaceRootZone.UseCK2);
            Assert.True(upland.RainfallRunoff_NAM_Groundwater.UseLowerBaseflow);
        }

        [Fact]
        public void DischargeCatchmentJoinsUrbanCatchmentBeforeIt()
        {
            RootPfs root = Import(out _, out _);

            // Town's LoadInhabitant comes from the TownWaste discharge catchment that follows it
            // in the file.
            Assert.Equal(12000, Find(root, "Town").RainfallRunoff_AdditionalUrbanParams.LoadInhabitant, 9);
            // FindByName returns a collection, so Empty means no separate catchment was created.
            Assert.Empty(root.CatchmentList.FindByName("TownWaste"));
            // After a catchment that is not urban it stays a catchment of its own.
            Assert.Equal(0, Find(root, "Valley").RainfallRunoff_AdditionalUrbanParams.LoadInhabitant, 9);
            // Plant follows Valley, which is not urban, so it stays a catchment of its own.
            Assert.Single(root.CatchmentList.FindByName("Plant"));
        }

        [Fact]
        public void MatchesBoundariesByName()
        {
            RootPfs root = Import(out _, out _);

            CatchmentPfs upland = Find(root, "Upland");
            CatchmentPfs town = Find(root, "Town");
            Assert.EndsWith("rain.dfs0", upland.RainfallRunoff_Timeseries.RainfallTimeSeries.FilePath);
            Assert.EndsWith("rain.dfs0", town.RainfallRunoff_Timeseries.RainfallTimeSeries.FilePath);
            Assert.Equal(new[] { 2 }, upland.RainfallRunoff_Timeseries.EvaporationTimeSeries.SelectedItems);
            // A catchment with no matching evaporation boundary gets null, not an empty series.
            Assert.Null(town.RainfallRunoff_Timeseries.EvaporationTimeSeries);
            Assert.Null(Find(root, "Suburb").RainfallRunoff_Timeseries.RainfallTimeSeries);
            Assert.EndsWith("waste.dfs0", town.RainfallRunoff_Timeseries.DischargePerPersonTimeSeries.FilePath);
            Assert.Equal(EnumAbstractionInputType.MonthlyVariation, upland.RainfallRunoff_NAM_Groundwater.AbstractionInputType);
            // Monthly abstraction values land in SeasonalVariationList; this checks the entry at
            // index 3.
            Assert.Equal(0.1, upland.SeasonalVariationList[3].MonthlyAbstraction, 9);
        }

        /// <summary>
        /// The first row uses UTM with a non-trivial box. In the second row the expected x of
        /// 500000 equals the False_Easting of Utm32. Without a projection and with a zero box,
        /// Upland's outlet is expected at 0, 0.
        /// </summary>
        [Theory]
        [InlineData(true, 100, 200, 300, 600, 200, 400)]
        [InlineData(true, 0, 0, 0.5, 10, 500000, 0)]
        [InlineData(false, 0, 0, 0, 0, 0, 0)]
        public void PlacesCatchments(bool utm, double x0, double y0, double x1, double y1, double x, double y)
        {
            var root = new RootPfs();
            if (utm)
            {
                root.CoordinateSystem.FeatureProjection = Utm32;
            }
            root.CoordinateSystem.X0 = x0;
            root.CoordinateSystem.Y0 = y0;
            root.CoordinateSystem.X1 = x1;
            root.CoordinateSystem.Y1 = y1;

            // The import result is ignored because only the placement is checked.
            new M11Importer(root).Import_RRFile(TestFiles.Path("rr", "catchments.json"), out _);

            CatchmentPfs upland = Find(root, "Upland");
            // Coordinates are compared to three decimal places.
            Assert.Equal(x, upland.OutletNode.X, 3);
            Assert.Equal(y, upland.OutletNode.Y, 3);
        }

        [Fact]
        public void BadFileFails()
        {
            var root = new RootPfs();
            bool ok = new M11Importer(root).Import_RRFile(TestFiles.Path("rr", "broken.json"), out string message);

            Assert.False(ok);
            // StartsWith allows further text after the parse error.
            Assert.StartsWith("Could not convert string to double: large.", message);
            // A failed import leaves no partly imported catchments in the root.
            Assert.Empty(root.CatchmentList);
        }
    }
}
