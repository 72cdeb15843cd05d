/*
 * Imports a MIKE 11 simulation into an MHydro root object. A sim11 file is opened through a bridge
 * into a Mike1DData object. In recursive mode the network, rainfall-runoff, HD, cross-section, AD,
 * EcoLab, boundary and data assimilation files it references are then read in a fixed order and
 * converted into the root. Link channels that have additional storage and a closed boundary at an
 * end are turned into storage reservoirs attached to their branch. Problems are gathered in a
 * Diagnostics object and handed to a handler that produces the message text. The public entry
 * points return false with that text when an exception is thrown or errors were found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.Mike1D.CrossSectionModule;
using LANNOLOR.Mike1D.DataAssimilationModule;
using LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using LANNOLOR.Mike1D.StructureModule;
using ICoordinate = LANNOLOR.Mike1D.Generic.Spatial.Geometry.ICoordinate;
using LANNOLOR.Mike1D.Generic.Spatial;
using LANNOLOR.Mike1D.ResultDataAccess;
using Vector = LANNOLOR.Mike1D.Generic.Spatial.Geometry.Vector;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        // The purpose of this class is to import a M11 simulation into MHydro

        #region Unit conversion constants
        //constants
        const double ConvertFromMetersToMilimeters = 1000;
        const double ConvertFromMetersToKilometers = 0.001;
        const double ConvertFromFractionToPercent = 100;
        /// <summary>
        /// Multiplying a percentage by this gives a fraction, so 50 percent becomes 0.5.
        /// </summary>
        const double ConvertFromPercentToFraction = 0.01;
        /// <summary>
        /// The d suffix makes this a floating-point division; with integers, 1 / 3600 would be
        /// zero. Multiplying seconds by this gives hours, so 7200 s becomes 2 h.
        /// </summary>
        const double ConvertFromSecondsToHours = 1 / 3600d;
        const double ConvertFromSecondsToDays = 1 / 86400d;
        #endregion

        /// <summary>
        /// Set to Sucessful when the importer is constructed.
        /// </summary>
        public M11ImporterStatus ImporterStatus;

        /// <summary>
        /// Cleared at the start of each import, so text left over from an earlier call on the same
        /// instance is dropped before new diagnostics are written.
        /// </summary>
        protected List<string> _diagnosticMessageList;
        /// <summary>
        /// Its MessageEvent is wired to _WriteMessage in the constructor, so every issue the
        /// handler writes is routed through that method.
        /// </summary>
        protected DiagnosticsHandler _diagnosticHandler = null;

        /// <summary>
        /// Receives the converted data: the cross-section list, the storages and the branch
        /// connection changes are written into this object.
        /// </summary>
        protected RootPfs _mhydroRootPfs = null;

        /// <summary>
        /// This is used to pass the imported data to the caller
        /// </summary>
        protected Mike1DData _mike1DData = null;

        /// <summary>
        /// Keys are compared without regard to letter case, so two boundary IDs that differ only in
        /// case share one entry.
        /// </summary>
        Dictionary<string, string> DABoundaryIDToName = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase); //used in MIKE 11 import for DA
        /// <summary>
        /// Uses the default comparer, so unlike the dictionary above, lookups here are
        /// case-sensitive.
        /// </summary>
        Dictionary<string, Guid> _nameGuidDict = new Dictionary<string, Guid>();

        /// <summary>
        /// Every import method on this instance fills and reads the same Mike1DData that is created
        /// here.
        /// </summary>
        public M11Importer(RootPfs rootPfs)
        {
            _mhydroRootPfs = rootPfs;
            _diagnosticMessageList = new List<string>();
            _diagnosticHandler = new DiagnosticsHandler();
            // The subscription is made before any import runs, so no message is written before the
            // handler is connected.
            _diagnosticHandler.MessageEvent += _WriteMessage;
            _mike1DData = new Mike1DData();
            ImporterStatus = M11ImporterStatus.Sucessful;
        }

        /// <summary>
        /// A single sim11 file is imported into the MIKE 1D DataAccess Layer
        /// </summary>
        /// <param name="m11FilePath"></param>
        /// <param name="bRecursive">If true import the entire Sim11File including all its referencing m11 files</param>
        /// <param name="message"></param>
        /// <returns></returns>
        public bool Import_Sim11File(string m11FilePath, bool bRecursive, out string message)
        {
            // A fresh Diagnostics object is used for each call; the error count checked at the end
            // covers only this import.
            Diagnostics diagnostics = new Diagnostics();
            _diagnosticMessageList.Clear();

            try
            {
                // Opening the bridge fills _mike1DData from the sim11 file. The connections that
                // the recursive steps below check (Network, HDParameters, BoundaryData and so on)
                // are read from this data.
                Sim11Bridge simBridge = new Sim11Bridge
                {
                    Data = _mike1DData,
                    FilePath = new FilePath(m11FilePath)
                };
                simBridge.Open(diagnostics);

                // These four steps run in both modes; only the referenced files below depend on
                // bRecursive.
                Import_Modules_And_M11InputFiles();
                Import_InitialConditions();
                Import_Results();
                Import_SimulationPeriod_And_TimeStepping();

                if (bRecursive)
                {
                    // Stays null unless the network file exists. In that case
                    // ValidateAndImportLinkChannelStorages returns at once and no link-channel
                    // storages are checked.
                    Dictionary<IReach, Nwk11Bridge.LinkChannelData> linkChannels = null;

                    // Import network
                    if ((_mike1DData.Network != null) && File.Exists(_mike1DData.Network.Connection.FilePath.FullFilePath))
                    {
                        Nwk11Bridge nwkBridge = new Nwk11Bridge(_mike1DData)
                        {
                            FilePath = _mike1DData.Network.Connection.FilePath
                        };
                        nwkBridge.Open(diagnostics);
                        // The projection read from the network file is copied onto the data before
                        // Import_NetWorkData runs.
                        _mike1DData.ProjectionString = nwkBridge.ProjectionString;
                        linkChannels = nwkBridge.LinkChannels;

                        Import_NetWorkData(diagnostics);
                    }

                    // Import Rainfall Runoff file
                    if ((_mike1DData.RainfallRunoffData != null) && (_mike1DData.RainfallRunoffData.Connection != null))
                    {
                        Import_RRFile(_mike1DData.RainfallRunoffData.Connection.FilePath, diagnostics);
                    }

                    // Repeats the existence test so river links are built only when the network
                    // was read above. This step runs after the rainfall-runoff file has been
                    // imported.
                    if ((_mike1DData.Network != null) && File.Exists(_mike1DData.Network.Connection.FilePath.FullFilePath))
                    {
                        ImportRiverLinkFromNwkData(true);
                    }

                    // Import HD file
                    if ((_mike1DData.HDParameters != null) && (_mike1DData.HDParameters.Connection != null))
                    {
                        Import_HDFile(_mike1DData.HDParameters.Connection.FilePath, diagnostics);
                    }

                    // The cross-section file path is handed to the root's cross-section list,
                    // which then loads itself from that file.
                    if ((_mike1DData.CrossSectionsFilePath != null) && File.Exists(_mike1DData.CrossSectionsFilePath.FullFilePath))
                    {
                        _mhydroRootPfs.CrossSectionList.FilePath = _mike1DData.CrossSectionsFilePath.FullFilePath;
                        _mhydroRootPfs.CrossSectionList.LoadFromFile();
                    }

                    // Remains null when there is no AD file connection, unless the EcoLab step
                    // below sets it.
                    List<ADComponent> adComponents = null;

                    // Import AD file
                    if ((_mike1DData.ADComponentData != null) && (_mike1DData.ADComponentData.Connection != null))
                    {
                        adComponents = Import_ADFile(_mike1DData.ADComponentData.Connection.FilePath, diagnostics);
                    }

                    // temp hack to make m1d import eco lab it is not solved in the MikeZero Bridges
                    if ((_mike1DData.EcoLabData != null) && (_mike1DData.EcoLabData.Connection != null))
                    {
                        Import_EcoLabFile(_mike1DData.EcoLabData.Connection.FilePath.FullFilePath, diagnostics); // this adds additional adcomponents replacing the ones imported via the AD file
                        // After the EcoLab import, adComponents refers to the components held in
                        // _mike1DData. The boundary and data assimilation index lookups below
                        // therefore use that list and not the one returned from the AD file.
                        adComponents = _mike1DData.ADComponentData.Components;
                    }

                    // ADComponentIndexToId runs before Import_Bnd11Data, so the boundaries already
                    // carry component IDs when they are converted. The link-channel check that
                    // follows looks up open source boundaries in this BoundaryData.
                    if ((_mike1DData.BoundaryData != null) && File.Exists(_mike1DData.BoundaryData.Connection.FilePath.FullFilePath))
                    {
                        Bnd11Bridge bndBridge = new Bnd11Bridge(_mike1DData.BoundaryData)
                        {
                            FilePath = _mike1DData.BoundaryData.Connection.FilePath
                        };
                        bndBridge.Open(diagnostics);
                        LANNOLOR.Mike1D.M11Bridge.M11Bridge.ADComponentIndexToId(_mike1DData, adComponents, bndBridge.ADBoundarySourceComponents, diagnostics); //assign AD components to boundaries

                        Import_Bnd11Data(diagnostics);
                    }

                    // Check and/or import link channel storages
                    ValidateAndImportLinkChannelStorages(diagnostics, linkChannels);

                    if ((_mike1DData.DataAssimilationData != null) && (_mike1DData.DataAssimilationData.Connection != null))
                    {
                        // The bridge is given the boundary data, the AD data and the catchment
                        // connections. Measurements and equation parameters that name an AD
                        // component come back with the component's position in the AD11 file.
                        DataAssimilationBridge daBridge = new DataAssimilationBridge(_mike1DData.DataAssimilationData, _mike1DData.BoundaryData, _mike1DData.ADComponentData, _mike1DData.Network.CatchmentConnections)
                        {
                            FilePath = _mike1DData.DataAssimilationData.Connection.FilePath
                        };
                        daBridge.Open(diagnostics);

                        // Component mapping or deactivation happens only when at least one
                        // measurement refers to an AD component.
                        if(daBridge.ADComponentMeasurements.Count > 0)
                        {
                            if(_mike1DData.UseAD)
                            {
                                foreach(KeyValuePair<Measurement, int> kp in daBridge.ADComponentMeasurements)
                                {
                                    Measurement meas = kp.Key;
                                    int indexInAD11File = kp.Value;
                                    // The stored index is zero-based, but the message shows index
                                    // + 1. With three components, an index of 3 is reported as
                                    // number 4, and that measurement keeps the ComponentId it
                                    // already had.
                                    if (indexInAD11File < 0 || indexInAD11File >= adComponents.Count)
                                    {
                                        diagnostics.Error("GE_ERR_Generic", $"DA measurement at location {meas.Location.ToStringInUserUnits()} specifies an AD component number {indexInAD11File + 1} that is invalid");
                                        continue;
                                    }

                                    meas.ComponentId = adComponents[indexInAD11File].Id;
                                }

                                // Same bounds check and ID assignment as for measurements, applied
                                // to DA equation parameters.
                                foreach (KeyValuePair<EquationParameter, int> kp in daBridge.ADComponentEquationParameters)
                                {
                                    EquationParameter equationParameter = kp.Key;
                                    int indexInAD11File = kp.Value;
                                    if (indexInAD11File < 0 || indexInAD11File >= adComponents.Count)
                                    {
                                        diagnostics.Error("GE_ERR_Generic", $"DA equation parameter at location {equationParameter.Location.ToStringInUserUnits()} specifies an AD component number {indexInAD11File + 1} that is invalid");
                                        continue;
                                    }

                                    equationParameter.ComponentId = adComponents[indexInAD11File].Id;
                                }
                            }
                            else
                            {
                                // Only a warning is issued here, but every measurement in the data
                                // assimilation data is deactivated, not just those tied to AD
                                // components.
                                diagnostics.Warning("GE_ERR_Generic", $"DA measurement for AD components are specified, but AD is not enabled. Measurements are also disabled.");
                                for(int q = 0; q < _mike1DData.DataAssimilationData.Measurements.Count; q++)
                                {
                                    _mike1DData.DataAssimilationData.Measurements[q].Active = false;
                                }
                            }
                        }
                        // Runs even when some component numbers were reported as invalid, because
                        // those errors are only counted.
                        _ImportDataAssimilation(diagnostics);
                    }
                }

                // Collected diagnostics are written to the message list in both modes.
                _diagnosticHandler.WriteAllIssuesRecursive(diagnostics);
                // Issues are written first and the summary of skipped messages after them, so the
                // summary ends the message text.
                _diagnosticHandler.WriteSkippedMessagesSummary();
            }
            catch (Exception ex)
            {
                // On an exception the message is built from the exception text, the inner
                // exception text if there is one, and then whatever diagnostics text exists at
                // that point.
                message = ex.Message;
                if (ex.InnerException != null)
                {
                    message += "\r\n";
                    message += ex.InnerException.Message;
                }

                message += "\r\n\r\n" + _GetDiagnosticsAsString();
                return false;
            }

            // Only errors, including those in nested diagnostics, cause failure. An import that
            // produced only warnings returns true with an empty message.
            if (diagnostics.ErrorCountRecursive > 0)
            {
                message = _GetDiagnosticsAsString();
                return false;
            }

            message = string.Empty;

            return true;
        }

        /// <summary>
        /// Returns without doing anything when there are no link channels, no network, no boundary
        /// data, or no cross sections that can be loaded. Otherwise it checks both ends of every
        /// link channel and builds a reservoir at each end that CrossCheckLinkChannelEnd approves.
        /// </summary>
        private void ValidateAndImportLinkChannelStorages(
            Diagnostics diagnostics,
            Dictionary<IReach, Nwk11Bridge.LinkChannelData> linkChannels)
        {
            if (linkChannels == null)
                return;

            var network = _mike1DData.Network;
            if (network == null)
                return;

            var boundaryData = _mike1DData.BoundaryData;
            if (boundaryData == null)
                return;

            // Cross sections are opened from their file through the xns11 factory only if they are
            // not already loaded. The result is kept on _mike1DData for later use.
            if ((_mike1DData.CrossSections == null) && (_mike1DData.CrossSectionsFilePath != null))
            {
                var connection = new Connection
                {
                    BridgeName = "xns11",
                    FilePath = _mike1DData.CrossSectionsFilePath
                };

                _mike1DData.CrossSections = new CrossSectionDataFactory().Open(connection, diagnostics);
            }

            if (_mike1DData.CrossSections == null)
                return;

            foreach (KeyValuePair<IReach, Nwk11Bridge.LinkChannelData> linkChannelDatum in linkChannels)
            {
                var reach = linkChannelDatum.Key;
                var lcData = linkChannelDatum.Value;

                var locationStart = reach.LocationSpan.GetStartLocation();
                var locationEnd = reach.LocationSpan.GetEndLocation();

                // Either lookup may return null when no open source boundary sits at that end;
                // CrossCheckLinkChannelEnd treats null as no boundary.
                IOpenSourceBoundary osbStart = boundaryData.FindOpenSourceBoundary(locationStart);
                IOpenSourceBoundary osbEnd = boundaryData.FindOpenSourceBoundary(locationEnd);

                bool addStorageStart = lcData.UseAdditionalStorageUpstream;
                bool addStorageEnd = lcData.UseAdditionalStorageDownstream;

                // The upstream end is checked and converted before the downstream end, so a reach
                // with storage at both ends gets two reservoirs in that order.
                var reservoirReachStart = CrossCheckLinkChannelEnd(reach, lcData, true, addStorageStart, osbStart, diagnostics);
                if (reservoirReachStart)
                {
                    this.LinkChannelAdditionalStorageToReservoir(_mike1DData, reach, lcData, true, diagnostics);
                }

                var reservoirReachEnd = CrossCheckLinkChannelEnd(reach, lcData, false, addStorageEnd, osbEnd, diagnostics);
                if (reservoirReachEnd)
                {
                    this.LinkChannelAdditionalStorageToReservoir(_mike1DData, reach, lcData, false, diagnostics);
                }
            }
        }

        /**
         * Check first if there is a inconsistency of not using storage, but a closed end.
         * 
         * 1) Yes add a reservoir
         * 2) No check next
         */
        private static bool CrossCheckLinkChannelEnd(IReach reach, Nwk11Bridge.LinkChannelData lcData, bool start, bool useAdditionalStorage, IOpenSourceBoundary osbend, Diagnostics diagnostics)
        {
            // True is returned in only one case: additional storage is used, the end has no
            // connection, and the boundary there is Closed. Every other combination gives false,
            // and some of them also report an error.
            bool replaceOpenBoundaryByReservoir = false;

            if (useAdditionalStorage)
            {
                //Additional storage cannot be used wiith a connection point
                INetworkLocation connection = start ? reach.StartConnection : reach.EndConnection;
                // The connection test comes first, so with a connection at this end the boundary
                // type is not examined.
                if (connection != null)
                {
                    if (start)
                        diagnostics.Error("GE_ERR_Generic",
                            $"Link Channel '{reach.LocationSpan.ID}' has additional storage AND a connection in upstream end. That is not supported. Please move storage to connecting point or reverse connection.");
                    else
                        diagnostics.Error("GE_ERR_Generic",
                            $"Link Channel '{reach.LocationSpan.ID}' has additional storage AND a connection in downstream end. That is not supported. Please move storage to connecting point or reverse connection.");
                }
                else if (osbend != null)
                {
                    // Boundary types not listed below fall to default and pass without any
                    // diagnostic.
                    switch (osbend.OpenSourceBoundaryType)
                    {
                        case OpenSourceBoundaryTypes.Closed:
                            {
                                if (start)
                                    diagnostics.Warning(new DiagnosticItemID("GE_ERR_Generic",
                                        $"Link Channel '{reach.LocationSpan.ID}' has additional storage and a closed boundary in upstream end. This is replaced by a reservoir"));
                                else
                                    diagnostics.Warning(new DiagnosticItemID("GE_ERR_Generic",
                                        $"Link Channel '{reach.LocationSpan.ID}' has additional storage and a closed boundary in downstream end. This is replaced by a reservoir"));

                                replaceOpenBoundaryByReservoir = true;
                                break;
                            }
                        case OpenSourceBoundaryTypes.HQ:
                        case OpenSourceBoundaryTypes.QH:
                        case OpenSourceBoundaryTypes.WaterLevel:
                        case OpenSourceBoundaryTypes.Outlet:
                            {
                                if (start)
                                    diagnostics.Error("GE_ERR_Generic",
                                        $"Link Channel '{reach.LocationSpan.ID}' has additional storage AND an open boundary in upstream end. This is invalid.");
                                else
                                    diagnostics.Error("GE_ERR_Generic",
                                        $"Link Channel '{reach.LocationSpan.ID}' has additional storage AND an open boundary in downstream end. This is invalid.");
                                break;
                            }
                        default:
                            break;
                    }
                }
            }
            else
            {
                //Not using Additional storage

                if (osbend != null)
                {
                    //Water level and Outlet boundary is also OK without additonal storage, but only for single sided step input

                    if(osbend.OpenSourceBoundaryType == OpenSourceBoundaryTypes.Closed)
                    {
                        //If a closed boundary is present this is an error unless additional storage is used
                        if (start)
                            diagnostics.Error("GE_ERR_Generic",
                                $"Link Channel '{reach.LocationSpan.ID}' has closed boundary in upstream end. This is invalid without additional storage. A 'WaterLevel' or 'Outlet' boundary is valid.");
                        else
                            diagnostics.Error("GE_ERR_Generic",
                                $"Link Channel '{reach.LocationSpan.ID}' has closed boundary in downstream end. This is invalid without additional storage. A 'WaterLevel' or 'Outlet' boundary is valid.");
                    }
                    else
                    {
                        // Without additional storage, a missing boundary or a WaterLevel or Outlet
                        // boundary passes silently; any other non-closed type is an error.
                        if ((osbend.OpenSourceBoundaryType != OpenSourceBoundaryTypes.WaterLevel) &&
                             (osbend.OpenSourceBoundaryType != OpenSourceBoundaryTypes.Outlet))
                        {
                            //another than water level or Outlet boundary is an error
                            if (start)
                                diagnostics.Error("GE_ERR_Generic",
                                    $"Link Channel '{reach.LocationSpan.ID}' has open boundary in upstream end of type {osbend.OpenSourceBoundaryType}. This is invalid, only type 'WaterLevel' and 'Outlet' is valid.");
                            else
                                diagnostics.Error("GE_ERR_Generic",
                                    $"Link Channel '{reach.LocationSpan.ID}' has open boundary in downstream end of type {osbend.OpenSourceBoundaryType}. This is invalid, only type 'WaterLevel' and 'Outlet' is valid.");
                        }
                    }

                }
            }

            // A false result does not mean there was no error; errors are reported only through
            // diagnostics.
            return replaceOpenBoundaryByReservoir;
        }



        /// <summary>
        /// Finds the cross section at the chosen end and checks that it has processed levels and
        /// additional areas. It then places a round reservoir just beyond the channel end, fills
        /// its elevation-area curve, adds it to the root, and connects the matching branch to it.
        /// </summary>
        private void LinkChannelAdditionalStorageToReservoir(Mike1DData mike1DData, IReach reach, Nwk11Bridge.LinkChannelData lcData, bool start, Diagnostics diagnostics)
        {
            var crossSections = _mike1DData.CrossSections;
            var csLocation = start ? reach.LocationSpan.GetStartLocation() : reach.LocationSpan.GetEndLocation();

            ICrossSection cs = crossSections.FindCrossSection(csLocation, reach.TopoID);
            // Each of the three validations below returns immediately after reporting, so no
            // storage is created for that end.
            if (cs == null)
            {
                if(start)
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage cross section in upstream end could not be found");
                else
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage cross section in downstream end could not be found");

                return;
            }

            // A cross section with zero processed levels would leave the reservoir curve empty, so
            // it is rejected here.
            if(cs.BaseCrossSection.NumberOfProcessedLevels == 0)
            {
                if (start)
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage cross section in upstream end does not have any processed data");
                else
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage cross section in downstream end does not have any processed data");

                return;
            }

            if(cs.BaseCrossSection.ProcessedAdditionalSurfaceAreas == null)
            {
                if (start)
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage cross section in upstream end does not have any processed additional storage data");
                else
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage cross section in downstream end does not have any processed additional storage data");

                return;
            }

            //The active points of the link channel are used here
            double bedLevelLC;
            if(start)
            {
                bedLevelLC = lcData.BedLevelUpstream;
            }
            else
            {
                bedLevelLC = lcData.BedLevelDownstream;
            }

            //The bedlevel is without taking cross section local z into account
            if(bedLevelLC < cs.ZMin)
            {
                if (start)
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' bed level '{new DiagnosticsValue(bedLevelLC, eumItem.eumIBedLevel)}' is below additional storage bottom level '{new DiagnosticsValue(cs.ZMin, eumItem.eumIBedLevel)}' in upstream end.");
                else
                    diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' bed level '{new DiagnosticsValue(bedLevelLC, eumItem.eumIBedLevel)}'is below additional storage bottom level '{new DiagnosticsValue(cs.ZMin, eumItem.eumIBedLevel)}' in downstream end.");
            }

            //Check that there os an increasing surface area for the aditional storage
            for(int i = 0; i < cs.BaseCrossSection.NumberOfProcessedLevels; i++)
            {
                // Stops at the first level whose area is zero or negative, so at most one message
                // is issued per end. The reservoir is still built after this loop.
                if(cs.BaseCrossSection.ProcessedAdditionalSurfaceAreas[i] <= 0.0)
                {
                    if (start)
                        diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage is zero for one or more levels cross section in upstream end.");
                    else
                        diagnostics.Error("GE_ERR_Generic", $"Link channel '{reach.LocationSpan.ID}' additional storage is zero for one or more levels cross section in downstream end.");

                    break;
                }
            }
            
            //We pick the largest area of the additional storage. THis means that the area is kind of a "sack"
            //We find the  radius of it if it were circular

            //max storage area
            double maxArea = cs.BaseCrossSection.ProcessedAdditionalSurfaceAreas.Max();
            // Gives the radius of a circle whose area equals the largest additional area. For
            // example, an area of 314.16 m² gives sqrt(100), a radius of 10 m.
            double maxR = System.Math.Sqrt(maxArea / System.Math.PI);

            //the direction of the link channel
            var vector = reach.LocationSpan.Coordinates.DirectionUnitVector(csLocation.Chainage);

            // At the upstream end the direction is reversed, so the offset points away from the
            // channel, beyond its first coordinate, instead of into it.
            if (start)
            {
                vector *= (-1);
            }

            // Moves the reservoir centre out by one radius along that direction, so the circle
            // sits beside the channel end and does not overlap the channel.
            Vector extendedStart = vector * maxR;

            //The reservoir position is placed in the start or the end of the link channel
            ICoordinate coord;
            if (start)
            {
                coord = reach.LocationSpan.Coordinates[0];
            }
            else
            {
                coord = reach.LocationSpan.Coordinates.Last();
            }
            // For example, a last coordinate of (100, 200), a unit vector of (1, 0) and a radius
            // of 10 give a centre of (110, 200).
            var centreX = coord.X + extendedStart.X;
            var centreY = coord.Y + extendedStart.Y;

            StoragePfs storage = new StoragePfs(_mhydroRootPfs);

            // The location's string form becomes the storage name, so the name differs between the
            // upstream and downstream reservoirs of one channel.
            storage.Name = csLocation.ToString();
            storage.Shape = new ThinkGeo.MapSuite.Core.PointShape(centreX, centreY);
            // Restricted storage with ApplyXY set means the storage uses the point shape given
            // above as its position.
            storage.ReservoirStorage.StorageType = StorageType.RestrictedStorage;
            storage.ReservoirStorage.ApplyXY = true;

            //If the cross section has a non-zero z-value, we have to move the storagecurve relative to the link channel baseline
            //The cross sections z value is added to the processed levels
            double z = cs.Location.Z;
            // Each processed level is shifted by the cross section's z and paired with the
            // additional area at the same index. For example, a level of 2.0 with z = 10 gives an
            // elevation of 12.0.
            for (int i = 0; i < cs.BaseCrossSection.NumberOfProcessedLevels; i++)
            {
                double level = cs.BaseCrossSection.ProcessedLevel(i) + z;
                double area = cs.BaseCrossSection.ProcessedAdditionalSurfaceAreas[i];

                storage.ReservoirStorage.ReservoirList.Add(new ElevationStorage(_mhydroRootPfs) { Elevation = level, Storage = area });
            }

            // The storage must be in the root list before the branch refers to its ObjectID below.
            _mhydroRootPfs.StorageList.Add(storage);

            //replace the boundary with a branch to/from the reservoir
            {
                // Takes the first branch whose name equals the reach ID and whose chainage range
                // accepts the end's chainage.
                BranchPfs branch = _mhydroRootPfs.BranchList.Find(v => v.Name == csLocation.ID &&
                                                                           v.ChainageMgr.IsValidChainage(csLocation.Chainage));

                if (start)
                {
                    // The upstream end of the branch now connects to the new storage instead of to
                    // a boundary.
                    branch.UpStreamConnectionType = EnumBranchConnectionType.Storage;
                    branch.UpStreamStorageID = storage.ObjectID;
                }
                else
                {
                    branch.DownStreamConnectionType = EnumBranchConnectionType.Storage;
                    branch.DownStreamStorageID = storage.ObjectID;
                }
            }
        }

        /// <summary>
        /// A .NWK11 file is imported into the MIKE 1D DataAccess Layer
        /// </summary>
        /// <param name="strNetWork"></param>
        /// <returns></returns>
        /// <param name="message"></param>
        public bool Import_NetWorkFile(string strNetWork, out string message)
        {
            // Network-only import: it reads one nwk11 file into the shared data and then converts
            // it. No sim11 file or other referenced files are involved.
            Diagnostics diagnostics = new Diagnostics();
            try
            {
                Connection connection = new Connection
                {
                    BridgeName = "nwk11",
                    FilePath =
                        new FilePath(strNetWork)
                };

                Nwk11Bridge nwkBridge = new Nwk11Bridge(_mike1DData)
                {
                    FilePath = connection.FilePath
                };
                nwkBridge.Open(diagnostics);
                // The message list is cleared only after the bridge has opened, so an exception
                // thrown by Open leaves the previous text in the list.
                _diagnosticMessageList.Clear();
                _mike1DData.ProjectionString = nwkBridge.ProjectionString;

                Import_NetWorkData(diagnostics);
                // Passes false, whereas the sim11 path passes true for the same call.
                ImportRiverLinkFromNwkData(false);

                _diagnosticHandler.WriteAllIssuesRecursive(diagnostics);
                _diagnosticHandler.WriteSkippedMessagesSummary();

                // The message is set to the full diagnostics text, whether or not it contains
                // errors.
                message = _GetDiagnosticsAsString();
            }
            catch (Exception ex)
            {
                message = ex.Message;
                // Uses "\n\n" as the separator, where Import_Sim11File uses "\r\n\r\n".
                message += "\n\n" + _GetDiagnosticsAsString();
                return false;
            }

            // Unlike Import_Sim11File, which counts errors, any non-empty diagnostics text here,
            // such as warnings alone, makes the result false.
            if (!string.IsNullOrEmpty(message))
                return false;

            return true;
        }

        /// <summary>
        /// An EcoLab file is imported into the MIKE 1D DataAccess Layer
        /// </summary>
        /// <param name="strEcoLab"></param>
        /// <param name="diagnostics"></param>
        private void Import_EcoLabFile(string strEcoLab, Diagnostics diagnostics)
        {
            // Calls the overload that returns its result through an out string. When that overload
            // fails, its message is trimmed of trailing whitespace and added as one error.
            string message = string.Empty;
            // A failure goes into the caller's diagnostics.
            if (!Import_EcoLabFile(strEcoLab, out message))
                diagnostics.Error("GE_ERR_Generic", message.TrimEnd());
        }
    }
}
