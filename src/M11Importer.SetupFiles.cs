/*
 * Loads rainfall-runoff, HD parameter and AD files into the matching sections of _mike1DData. Each
 * Import_*File method creates its section if it is null and skips the file silently when it does
 * not exist on disk. Otherwise it binds a bridge to that section, calls Open, then passes the
 * bridge to Import_RRData, Import_HDParameters or Import_ADParameters. The RR and HD imports turn
 * any exception into a warning through _WriteMessage, while the AD import lets exceptions reach
 * its caller. The RR import also adds each catchment source boundary to the boundary data and
 * records its ID in DABoundaryIDToName.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

using LANNOLOR.Generic.DfsSelection.Constraints;
using LANNOLOR.MikeBasin.Common;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.BoundaryModule;
using LANNOLOR.MHydro.Data;
using LANNOLOR.Mike1D.Mike1DDataAccess;
using LANNOLOR.Mike1D.M11Bridge;
using LANNOLOR.Mike1D.Generic;
using LANNOLOR.Mike1D.NetworkDataAccess;
using LANNOLOR.Projections;
using LANNOLOR.Mike1D.RainfallRunoffModule;
using LANNOLOR.Mike1D.ResultDataAccess;
using LANNOLOR.SetupEditorEx.Data;
using LANNOLOR.Mike1D.HDParameterDataAccess;
using ThinkGeo.MapSuite.Core;
using LANNOLOR.Mike1D.StructureModule;
using LANNOLOR.Mike1D.ControlModule;
using LANNOLOR.Math.Expression;
using LANNOLOR.Mike1D.DataAssimilationModule;

using LANNOLOR.Mike1D.CrossSectionModule;
using System.Windows.Forms;

namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        /// <summary>
        /// Creates a square shape with 
        /// (FeatLLX, FeatLLY) as the lower left corner,
        /// and of size x meters, where x is Sqrt(Area), and so the shape has the given area.
        /// 
        /// Used to create the DataAssimilation shapes.
        /// </summary>
        private MultipolygonShape createCatchmentShape(double FeatLLX, double FeatLLY, double Area)
        {
            MultipolygonShape ms = new MultipolygonShape();

            // The side is the square root of the area, so an area of 10000 gives a 100 by 100
            // square from (FeatLLX, FeatLLY) to (FeatLLX+100, FeatLLY+100).
            double size = System.Math.Sqrt(Area);
            // Five vertices form a closed ring, with the last repeating the first; the path goes
            // up, right, down and back.
            var vs = new Vertex[] {
                        new Vertex(FeatLLX, FeatLLY),
                        new Vertex(FeatLLX, FeatLLY+size),
                        new Vertex(FeatLLX+size, FeatLLY+size),
                        new Vertex(FeatLLX+size, FeatLLY),
                        new Vertex(FeatLLX, FeatLLY)
                    };
            RingShape ls = new RingShape(vs);
            ms.Polygons.Add(new PolygonShape(ls));

            return ms;        
        }

        private LannolorSeDfsSelection readTSFromCatchmentSourceBoundary(LANNOLOR.Mike1D.BoundaryModule.CatchmentSourceBoundary csb)
        {
            LannolorSeDfsSelection sel = new LannolorSeDfsSelection();

            // A null boundary or one with no items yields a selection with FilePath and
            // SelectedItems left as the constructor set them.
            if (csb != null && csb.Items.Count > 0)
            {
                foreach (IBoundaryItem boundaryItem in csb.Items)
                {
                    BoundaryItemTimeSeries biTS = boundaryItem as BoundaryItemTimeSeries;
                    if (biTS != null)
                    {
                        sel.FilePath = biTS.FilePath.FullFilePath;
                        // The stored index is shifted up by one, so ItemIndex 2 is selected as
                        // item 3.
                        sel.SelectedItems = new int[] { biTS.ItemIndex + 1 };
                        // Only the first time-series item is used; any later items are ignored.
                        break;
                    }
                }
            }

            return sel;
        }

        public void Import_RRFile(IFilePath RRFile, Diagnostics diagnostics)
        {
            if (_mike1DData.RainfallRunoffData == null)
            {
                _mike1DData.RainfallRunoffData = new RainfallRunoffData();
            }

            // A missing RR file is skipped without any message, and RainfallRunoffData is still
            // left non-null.
            if (_mike1DData.RainfallRunoffData != null && File.Exists(RRFile.FullFilePath))
            {
                try
                {
                    var rrBridge = new RainfallRunoffRR11Bridge(_mike1DData.RainfallRunoffData);
                    rrBridge.FilePath = RRFile;
                    
                    // Open is called on the bridge before it is handed to Import_RRData.
                    rrBridge.Open(diagnostics);
                    Import_RRData(rrBridge, diagnostics);

                    if (_mike1DData.BoundaryData != null)
                    {
                        foreach (LANNOLOR.Mike1D.BoundaryModule.ICatchmentSourceBoundary aCSB in rrBridge.CatchmentSourceBoundaries)
                        {
                            _mike1DData.BoundaryData.CatchmentSourceBoundaries.Add(aCSB);
                            // Each ID maps to itself. A repeated ID is not added to the dictionary
                            // again, but its boundary is still appended to
                            // CatchmentSourceBoundaries.
                            if( !DABoundaryIDToName.ContainsKey( aCSB.BoundaryID)) {
                                DABoundaryIDToName.Add( aCSB.BoundaryID, aCSB.BoundaryID);
                            }
                        }
                    }
                }
                catch (Exception exp)
                {
                    // Only the exception message is kept. Boundaries added before the failure stay
                    // in BoundaryData.
                    _WriteMessage(DiagnosticsHandler.MessageType.Warning, exp.Message);
                }
            }
        }

        public void Import_HDFile(LANNOLOR.Mike1D.Generic.IFilePath HDFile, Diagnostics diagnostics)
        {
            if (_mike1DData.HDParameters == null)
            {
                _mike1DData.HDParameters = new HDParameterData();
            }

            if (_mike1DData.HDParameters != null && File.Exists(HDFile.FullFilePath))
            {
                try
                {
                    var hdBridge = new HD11Bridge(_mike1DData.HDParameters);
                    hdBridge.FilePath = HDFile;

                    hdBridge.Open(diagnostics);
                    Import_HDParameters(hdBridge);
                }
                catch (Exception exp)
                {
                    _WriteMessage(DiagnosticsHandler.MessageType.Warning, exp.Message);
                }
            }
        }


        private List<ADComponent> Import_ADFile(IFilePath ADFile, Diagnostics diagnostics)
        {
            if (_mike1DData.ADComponentData == null)
            {
                _mike1DData.ADComponentData = new ADComponentData();
            }

            if (_mike1DData.ADComponentData != null && File.Exists(ADFile.FullFilePath))
            {
                // There is no try/catch here, so failures from Open or Import_ADParameters
                // propagate to the caller.
                var adBridge = new AdvectionDispersionAD11Bridge(this._mike1DData.ADComponentData, false);
                adBridge.FilePath = ADFile;

                adBridge.Open(diagnostics);
                Import_ADParameters(adBridge);

                // The component list comes from the bridge after Import_ADParameters has run.
                return adBridge.AD11Components;
            }

            // The result is null when the AD file does not exist.
            return null;
        }

        #region CLIAPIStuff

        public bool ImportHDParameterHD11File(string FullFilePath, out string message)
        {
            bool success = false;
            message = string.Empty;
            try
            {
                // Clearing first makes the success check below reflect only this import.
                _diagnosticMessageList.Clear();
                // The Diagnostics instance passed in is never read afterwards.
                Import_HDFile(new FilePath(FullFilePath), new Diagnostics());
                // Success is true only when _diagnosticMessageList is still empty after the
                // import.
                success = (this._diagnosticMessageList.Count == 0);
                message = this._GetDiagnosticsAsString();
            }
            catch (Exception exp)
            {
                // An exception here leaves success false and replaces any collected diagnostics
                // text.
                message = exp.Message;
            }

            return success;
        }

        #endregion
    }

}
