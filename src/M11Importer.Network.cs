/*
 * Converts the loaded network data in _mike1DData into the model held by _mhydroRootPfs.
 * Import_NetWorkData works in stages that depend on each other. First it builds one branch per
 * reach and records its lowercased name in _nameGuidDict. A second pass uses that dictionary,
 * GetStartConnectionInfo and GetEndConnectionInfo to link reach ends to river nodes on other
 * branches. Later stages import structures, control sensors and rules, routing elements and
 * coupling rows, and look up branches by name and chainage, so they need the branch list built
 * first. ImportRiverLinkFromNwkData links catchments to branches by name, and Import_Bnd11File
 * reads a boundary file and reports failure as a non-empty message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ThinkGeo.MapSuite.Core;
using LANNOLOR.MHydro.Data;
using Mike1DNet = LANNOLOR.Mike1D.NetworkDataAccess;
using Mike1DGeneric = LANNOLOR.Mike1D.Generic;
using Mike1DStruct = LANNOLOR.Mike1D.StructureModule;
using MikeM11 = LANNOLOR.Mike1D.M11Bridge;
using Mike1DHDPara = LANNOLOR.Mike1D.HDParameterDataAccess;
using Mike1DSpatial = LANNOLOR.Mike1D.Generic.Spatial.Geometry;
using LANNOLOR.MHydro.Import.FromM11.Properties;


namespace LANNOLOR.MHydro.Import.FromM11
{
    public partial class M11Importer
    {
        /// <summary>
        /// Fills the model in a fixed order: branches, then connections, structures, control data,
        /// routing and coupling. Each stage finds the branches created by the earlier ones by name.
        /// </summary>
        private void Import_NetWorkData(Mike1DGeneric.Diagnostics diagnostics)
        {
            Mike1DNet.Network network = _mike1DData.Network;

            // The simulation type is set to River1D1D unconditionally, before any data is checked.
            _mhydroRootPfs.Simulation.Type = EnumSimulationType.River1D1D;

            // The working area is optional. When it is absent or is not an Extent, the coordinate
            // system bounds keep their current values.
            Mike1DSpatial.Extent workingArea = _mike1DData.GetAdditionalData("WorkingArea") as Mike1DSpatial.Extent;
            if (workingArea != null)
            {
                _mhydroRootPfs.CoordinateSystem.X0 = workingArea.XMin;
                _mhydroRootPfs.CoordinateSystem.Y0 = workingArea.YMin;
                _mhydroRootPfs.CoordinateSystem.X1 = workingArea.XMax;
                _mhydroRootPfs.CoordinateSystem.Y1 = workingArea.YMax;
            }            

            // A failed projection import marks the whole import as Canceled and returns before any
            // branch is created. Only the working-area bounds set above remain.
            if (!_ImportProjection(_mike1DData.ProjectionString))
            {
                this.ImporterStatus = M11ImporterStatus.Canceled;
                return;
            }

            foreach (var reach in network.Reaches)            
            {
                // The exact runtime type is kept so the branch type can be chosen below by exact
                // type comparison rather than by inheritance.
                Type tReach = reach.GetType();
                var points = reach.LocationSpan.Coordinates;
                LineShape ls = new LineShape();

                foreach (var p in points)
                {
                    ls.Vertices.Add(new Vertex(p.X, p.Y));
                }
                // The branch geometry takes the reach coordinates in their given order, so vertex
                // 0 is the reach start and the last vertex is its end. The connection code below
                // relies on this.
                BranchPfs branch = new BranchPfs(ls, _mhydroRootPfs);

                // vertexIndex counts the vertices added to ls, so it must advance for every point,
                // fixed or not, to stay aligned with the vertices added above.
                int vertexIndex = 0;
                foreach (var p in points)
                {                    
                    // Only points flagged FixedChainage become user-defined chainage vertices,
                    // each carrying its vertex index and its M value as the chainage.
                    Mike1DNet.DigiPoint digipoint = p as Mike1DNet.DigiPoint;
                    if(digipoint.FixedChainage)
                    { branch.UDCList.Add(new UserDefinedChainageVertexPfs(_mhydroRootPfs, branch.ObjectID, vertexIndex, digipoint.M)); }

                    vertexIndex++;
                }

                // Changes are committed once per branch, after all fixed chainage vertices for
                // that branch are in UDCList.
                branch.ChainageMgr.CommitAllChanges(null, false);
                branch.Name = reach.LocationSpan.ID;
                if (string.IsNullOrWhiteSpace(reach.TopoID) == false)
                { branch.TopoID = reach.TopoID; }

                // Each branch gets its own grid-space entry, using the reach's MaximumDx as the
                // spacing.
                GridSpacePfs gridSpace = new GridSpacePfs(branch.ObjectID, reach.MaximumDx, _mhydroRootPfs);
                _mhydroRootPfs.SimulationCcp.GridSpaceList.Add(gridSpace);

                // Names are stored lowercased, so lookups are case-insensitive. When two reaches
                // share a name, only the first branch's ObjectID is kept; later duplicates are
                // still added to BranchList.
                if (!_nameGuidDict.ContainsKey(branch.Name.ToLower()))
                {
                    _nameGuidDict.Add(branch.Name.ToLower(), branch.ObjectID);
                }
                branch.FlowDirection = reach.ReverseDirection ? FlowDirection.Reverse : FlowDirection.Normal;
                // Exact type checks come first, so Reach maps to Channel and RoutingReach to
                // Routing. Any other type is tested for IStructureReach. A type that matches none
                // of these leaves BranchType at its default.
                if (tReach == typeof(Mike1DNet.Reach))
                { branch.BranchType = BranchType.Channel; }
                else if (tReach == typeof(Mike1DNet.RoutingReach))
                { branch.BranchType = BranchType.Routing; }
                else if (reach is Mike1DNet.IStructureReach)
                { branch.BranchType = BranchType.Structure; }

                _mhydroRootPfs.BranchList.Add(branch);

                // For a structure reach, every structure whose ID equals the branch name exactly
                // (case-sensitive) is passed to ImportLinkChannelData, so a name shared by several
                // structures imports each of them.
                if (reach is Mike1DNet.IStructureReach)
                {
                    foreach (var structure in network.StructureCollection.Structures)
                    {
                        if (branch.Name == structure.ID)
                        {
                            ImportLinkChannelData(branch, structure);
                        }
                    }
                }
            }

            // branchName and chainage are reused across iterations. Each Get...ConnectionData call
            // overwrites them through ref before they are read.
            string branchName = string.Empty;
            double chainage = 0;
            foreach (Mike1DNet.IReach reach in network.Reaches)
            {
                // Only reaches that produced a branch in the first loop are connected. The
                // connection target must also be a known branch name.
                if (_nameGuidDict.ContainsKey(reach.LocationSpan.ID.ToLower()))
                {
                    if (GetBranchStartConnectionData(reach, ref branchName, ref chainage))
                    {
                        if (_nameGuidDict.ContainsKey(branchName.ToLower()))
                        {
                            BranchPfs startBranch = null;
                            BranchPfs connect2Branch = null;

                            // Two branches may share a name. The start branch is resolved from the
                            // reach's own start chainage, and the target from the connection
                            // chainage.
                            GetStartConnectionInfo(reach.LocationSpan.ID, reach.LocationSpan.StartChainage, branchName, chainage, out startBranch, out connect2Branch);
                            // Without a single target branch (no same-named branch covers the
                            // chainage, or three or more do) no connection is made.
                            if (connect2Branch != null)
                            {
                                // A river node is added on the target branch at the connection
                                // chainage. Its id becomes the upstream connection of the start
                                // branch.
                                RiverNodePfs topnode = connect2Branch.AddRiverNode(chainage);
                                startBranch.UpStreamConnRiverNodeID = topnode.ObjectID;
                                LineShape lineshape = new LineShape();

                                // The connection line runs from the first vertex of the start
                                // branch to the new node. For example, a branch starting at
                                // (10,20) joined to a node at (50,60) gives the line
                                // (10,20)–(50,60).
                                Vertex start = startBranch.Shape.Vertices[0];
                                lineshape.Vertices.Add(new Vertex(start.X, start.Y));
                                lineshape.Vertices.Add(new Vertex(topnode.Shape.X, topnode.Shape.Y));
                                ConnectionPfs connection = new ConnectionPfs(lineshape, _mhydroRootPfs);  
                                connection.RiverNodeID = topnode.ObjectID;
                                connection.StartBranchID = startBranch.ObjectID;
                                connection.StartPoint = StartingPoint.Start;
                                _mhydroRootPfs.ConnectionList.Add(connection);
                            }

                        }
                    }

                    // This mirrors the start case, but uses the reach's end chainage and the last
                    // vertex of the branch. Both ends can be connected for the same reach.
                    if (GetBranchEndConnectionData(reach, ref branchName, ref chainage))
                    {
                        if (_nameGuidDict.ContainsKey(branchName.ToLower()))
                        {
                            BranchPfs endBranch = null;
                            BranchPfs connect2Branch = null;

                            GetEndConnectionInfo(reach.LocationSpan.ID, reach.LocationSpan.EndChainage, branchName, chainage, out endBranch, out connect2Branch);
                            if (connect2Branch != null)
                            {
                                RiverNodePfs dwnode = connect2Branch.AddRiverNode(chainage);
                                // The node id is stored as the downstream connection, and
                                // StartPoint.End marks that the connection leaves from the branch
                                // end.
                                endBranch.DownStreamConnRiverNodeID = dwnode.ObjectID;

                                LineShape lineshape = new LineShape();
                                Vertex end = endBranch.Shape.Vertices[endBranch.Shape.Vertices.Count - 1];
                                lineshape.Vertices.Add(new Vertex(end.X, end.Y));
                                lineshape.Vertices.Add(new Vertex(dwnode.Shape.X, dwnode.Shape.Y));
                                ConnectionPfs connection = new ConnectionPfs(lineshape, _mhydroRootPfs);  
                                connection.RiverNodeID = dwnode.ObjectID;
                                connection.StartBranchID = endBranch.ObjectID;
                                connection.StartPoint = StartingPoint.End;
                                _mhydroRootPfs.ConnectionList.Add(connection);
                            }

                        }
                    }
                }
            }

            // Global structure solver parameters are copied once, before the individual structures
            // are imported.
            _mhydroRootPfs.SimulationCcp.Delhs = network.StructureCollection.Parameters.Delhs;
            _mhydroRootPfs.SimulationCcp.ZetaMin = network.StructureCollection.Parameters.MinimumHeadloss;
            _mhydroRootPfs.SimulationCcp.MaxIterStruc = network.StructureCollection.Parameters.MaximumIterationsInStructure;

            // Bridges are not imported one by one. SetBridgeSubBridgeIds collects them, each with
            // a Guid and a double, into this map, and ImportBridgesStructure imports them all
            // together after the loop.
            Dictionary<Mike1DStruct.IStructure, Tuple<Guid, double>> bridgeMap = new Dictionary<Mike1DStruct.IStructure, Tuple<Guid, double>>();
            
            foreach (var structure in network.StructureCollection.Structures)
            {
                Mike1DStruct.ReservoirData rdata = structure.SideStructureReservoir;
                StructureBasePfs resultStruct = null;
                // The structure category decides which importer runs. A category with no case here
                // produces no structure and gets no shape recalculation.
                River1DStructureCategory structCategory = FindStructureCategory(structure);
                switch (structCategory)
                {
                    case River1DStructureCategory.WeirCategory:
                        resultStruct = ImportWeirStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.CulvertCategory:
                        // When IsLinkChannelCulvert reports a culvert for these reaches, no
                        // culvert structure is imported for it. The loop moves to the next
                        // structure, so ReCalculateShape is not called either.
                        if (ImportUtil.IsLinkChannelCulvert(structure, network.Reaches))
                        { continue; }  // skip import it.

                        resultStruct = ImportCulvertStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.PumpCategory:
                        resultStruct = ImportPumpStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.ControlCategory:
                        resultStruct = ImportGateStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.TabulatedCategory:
                        resultStruct = ImportTabulatedStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.EnergyLossCategory:
                        resultStruct = ImportEnergyLossStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.DamBreakCategory:
                        resultStruct = ImportDambreakStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.UserDefinedCategory:
                        resultStruct = ImportDischargeStructure(structure, rdata, network.Reaches);
                        break;
                    case River1DStructureCategory.BridgesCategory:
                        SetBridgeSubBridgeIds(structure, network.Reaches, bridgeMap);
                        break;
                }
                // Only structures returned by an importer have their shape recalculated. A null
                // result, such as a bridge, is left to its own import path.
                if (resultStruct != null)
                {
                    //Recalculate the shape
                    resultStruct.ReCalculateShape();
                }
            }

            if (bridgeMap.Keys.Count > 0)
            {
                ImportBridgesStructure(bridgeMap);
            }


            ImportControlSensors(diagnostics);   // Sensors and triggers must be imported BEFORE the data objects that uses them, e.g. RuleData and Controller
            ImportControlRulesAndPID();


            //routing and MSheLink
            foreach (var reach in network.Reaches)
            {
                // Only reaches whose exact type is RoutingReach contribute kinematic routing
                // methods.
                if (reach.GetType() != typeof(Mike1DNet.RoutingReach))
                { continue; }

                foreach (var routingElement in (reach as Mike1DNet.IRoutingReach).RoutingElements)
                {                    
                    KinematicRoutingMethodPfs krm = new KinematicRoutingMethodPfs(_mhydroRootPfs);
                    // The target branch must match the element's location name case-insensitively
                    // and accept its chainage. The first such branch in BranchList is used.
                    BranchPfs kbranch = _mhydroRootPfs.BranchList.FirstOrDefault(v => string.Compare(v.Name, routingElement.Location.ID, true) == 0 && v.ChainageMgr.IsValidChainage(routingElement.Location.Chainage));
                    // An element with no matching branch is reported as a warning and skipped, and
                    // the remaining elements are still imported.
                    if (kbranch == null)
                    {
                        _WriteMessage(Mike1DGeneric.DiagnosticsHandler.MessageType.Warning, String.Format(Resources.ImportNetwork_Routing, routingElement.Location.ID));
                        continue;
                    }

                    krm.BranchID = kbranch.ObjectID;
                    krm.RnChainage = routingElement.Location.Chainage;
                    krm.RoutingID = routingElement.Description;

                    //Routing Method
                    switch (routingElement.RoutingMethod)
                    {
                        case Mike1DHDPara.RoutingMethod.Puls:
                            krm.FlowRoutingMethod = LANNOLOR.Generic.RoutingType.Puls;
                            break;
                        case Mike1DHDPara.RoutingMethod.Muskingum:
                            krm.FlowRoutingMethod = LANNOLOR.Generic.RoutingType.MUSK;
                            break;
                        case Mike1DHDPara.RoutingMethod.ConstantQ:
                            krm.FlowRoutingMethod = LANNOLOR.Generic.RoutingType.UserQ;
                            break;
                    }

                    // Muskingum K and X are copied whatever routing method is selected.
                    krm.DelayK = routingElement.MuskingumK;
                    krm.ShapeX = routingElement.MuskingumX;
                    //routing elevation
                    switch (routingElement.RoutingElevation)
                    {
                        case Mike1DHDPara.RoutingElevationMethod.ConstantElevation:
                            krm.WaterLevelMethod = LANNOLOR.MikeBasin.Common.WaterLevelMethods.Time_varying_constant;
                            break;
                        case Mike1DHDPara.RoutingElevationMethod.QHTable:
                            krm.WaterLevelMethod = LANNOLOR.MikeBasin.Common.WaterLevelMethods.Q_H_relation;
                            // The loop length comes from XValues. Each pair becomes one relation,
                            // with XValues as elevation and YValues as discharge; for example,
                            // X={1.2,1.8} and Y={0,5} give (1.2,0) and (1.8,5).
                            for (int i = 0; i < routingElement.QhTable.XValues.Length; i++)
                            {
                                var qhrelation = new KinematicRoutingMethodPfs.QHRelation(_mhydroRootPfs);
                                qhrelation.Elevation = routingElement.QhTable.XValues[i];
                                qhrelation.Discharge = routingElement.QhTable.YValues[i];
                                krm.QHRelations.Add(qhrelation);
                            }
                            break;
                        // Any other elevation method adds a warning, but the routing method is
                        // still added with WaterLevelMethod unset by this switch.
                        default:
                            _WriteMessage(Mike1DGeneric.DiagnosticsHandler.MessageType.Warning, Resources.ImportNetwork_RoutingElevationNotSupport);
                            break;
                    }

                    _mhydroRootPfs.KinematicRoutingMethodList.Add(krm);

                }
            }
            //import MSheLink
            var msheLink = this._mike1DData.GetAdditionalData("NoMSheCoupling");
            var msheLinkTable =  this._mike1DData.GetAdditionalData("MSheCoupling");
            // Coupling is imported only when both the row count and the table are present. The
            // count is unboxed to int directly, so it must be stored as an int.
            if (msheLink != null && msheLinkTable != null)
            {
                int noMSheCoupling = (int)msheLink;
                var msheData = msheLinkTable as Mike1DNet.MSheCouplingDataSet;
                // The loop runs to the stored count, not to the table's own size, reading rows 0
                // to count−1.
                for (int i = 0; i < noMSheCoupling; i++)
                {
                    MSheLinkPfs mshelink = new MSheLinkPfs(_mhydroRootPfs);
                    mshelink.BranchName = msheData[i].BranchName;
                    mshelink.Chainage = msheData[i].UpstreamChainage;
                    mshelink.ToChainage = msheData[i].DownStreamChainage;

                    //coductance option
                    var conductance = msheData[i].Conductance;
                    // The integer codes map to enum values by position. A code outside the listed
                    // cases leaves the property at its default; the same holds for the switches
                    // below.
                    switch (conductance)
                    {
                        case 0:
                            mshelink.Conductance = EnumConductance.Low;
                            break;
                        case 1:
                            mshelink.Conductance = EnumConductance.High;
                            break;
                        case 2:
                            mshelink.Conductance = EnumConductance.ComputedByMSHE;
                            break;
                    }

                    mshelink.LeakageCoef = msheData[i].LeakageCoeff;
                    
                    var linearReservoirExchange = msheData[i].LinearReservExchange;
                    switch(linearReservoirExchange)
                    {
                        case 0:
                            mshelink.LineResExc = EnumLinearReservoirExchange.Allow;
                            break;
                        case 1:
                            mshelink.LineResExc = EnumLinearReservoirExchange.Prohibited;
                            break;
                    }

                    mshelink.WeirCoef = msheData[i].WeirCoeff;
                    mshelink.WeirExpCoef = msheData[i].HeadExpon;
                    mshelink.MinHeight = msheData[i].MinUpHeight;
                    // Any non-zero value enables overbank spilling. For example, 1 or 2 gives true
                    // and 0 gives false.
                    mshelink.OverbankSpill = msheData[i].AllowOverBankSpilling != 0;
                    mshelink.MinFlowArea = msheData[i].MinFlowArea;

                    //floodarea option
                    var floodArea = msheData[i].FlowAreaOpt;
                    switch (floodArea)
                    {
                        case 0:
                            mshelink.FloodArea = EnumFloodArea.FreeCouplingNotAllow;
                            break;
                        case 1:
                            mshelink.FloodArea = EnumFloodArea.FreeCouplingAccumulate;
                            break;
                        case 2:
                            mshelink.FloodArea = EnumFloodArea.FreeCouplingSkip;
                            break;
                    }

                    mshelink.FloodCode = msheData[i].FloodCode;
                    
                    //bedtopo option
                    var bedTopoOption = msheData[i].BedTopography;
                    switch(bedTopoOption)
                    {
                        case 0:
                            mshelink.BedTopo = EnumBedTopography.BedTopographyNone;
                            break;
                        case 1:
                            mshelink.BedTopo = EnumBedTopography.BedTopographyActive;
                            break;
                    }

                    // Code 0 means leakage active and 1 means none, the reverse of the bed
                    // topography order just above.
                    switch(msheData[i].BedLeakage)
                    {
                        case 0:
                            mshelink.BedLeakage = EnumBedLeakage.BedLeakageActive;
                            break;
                        case 1:
                            mshelink.BedLeakage = EnumBedLeakage.BedLeakageNone;
                            break;
                    }

                    mshelink.ReCalculateShape();                   
                    _mhydroRootPfs.MSheLinkList.Add(mshelink);
                }

                // The flag is derived from the list content, so it is true whenever at least one
                // link is present after this import.
                _mhydroRootPfs.MSheLinkList.IncludeMSheCoupling = (_mhydroRootPfs.MSheLinkList.Count > 0);
            }
        }

        /// <summary>
        /// Find the branches for the start connection
        /// </summary>
        private void GetStartConnectionInfo(string startBranchName, double startChainage, string connect2BranchName, double connect2Chainage, out BranchPfs startBranch, out BranchPfs connect2Branch)
        {

            connect2Branch = null;
            startBranch = null;

            var connect2BranchList = this._mhydroRootPfs.BranchList.FindAll(item => string.Compare(item.Name, connect2BranchName, true) == 0 && item.ChainageMgr.IsValidChainage(connect2Chainage));     //some branch have same name

            if (connect2BranchList.Count == 1)
            {
                connect2Branch = connect2BranchList[0];
            }
            else if (connect2BranchList.Count == 2)
            {
                var tempBranch1 = connect2BranchList[0];
                var tempBranch2 = connect2BranchList[1];

                connect2Branch = tempBranch1.StartChainage < tempBranch2.StartChainage ? tempBranch1 : tempBranch2;
            }

            var branchList = this._mhydroRootPfs.BranchList.FindAll(item => string.Compare(item.Name, startBranchName, true) == 0 && item.ChainageMgr.IsValidChainage(startChainage));

            if (branchList.Count == 1)
            {
                startBranch = branchList[0];
            }
            else
            {
                var tempBranch1 = branchList[0];
                var tempBranch2 = branchList[1];
                var dis1 = System.Math.Abs(tempBranch1.StartChainage - startChainage);
                var dis2 = System.Math.Abs(tempBranch2.StartChainage - startChainage);

                startBranch = dis1 < dis2 ? tempBranch1 : tempBranch2;
            }
        }

        /// <summary>
        /// Same search as GetStartConnectionInfo, applied to reach ends. With two target matches,
        /// the one with the larger EndChainage wins. The end branch is the one whose EndChainage is
        /// closest to endChainage. For example, with ends 1000 and 2000 and endChainage 1000, the
        /// first branch is chosen.
        /// </summary>
        private void GetEndConnectionInfo(string endBranchName, double endChainage, string connect2BranchName, double connect2Chainage, out BranchPfs endBranch, out BranchPfs connect2Branch)
        {

            connect2Branch = null;
            endBranch = null;

            var connect2BranchList = this._mhydroRootPfs.BranchList.FindAll((item) => string.Compare(item.Name, connect2BranchName, true) == 0 && item.ChainageMgr.IsValidChainage(connect2Chainage));     //some branch have same name

            if (connect2BranchList.Count == 1)
            {
                connect2Branch = connect2BranchList[0];
            }
            else if (connect2BranchList.Count == 2)
            {
                var tempBranch1 = connect2BranchList[0];
                var tempBranch2 = connect2BranchList[1];

                connect2Branch = tempBranch1.EndChainage > tempBranch2.EndChainage ? tempBranch1 : tempBranch2;
            }

            var branchList = this._mhydroRootPfs.BranchList.FindAll(item => string.Compare(item.Name, endBranchName, true) == 0 && item.ChainageMgr.IsValidChainage(endChainage));

            if (branchList.Count == 1)
            {
                endBranch = branchList[0];
            }
            else
            {
                var tempBranch1 = branchList[0];
                var tempBranch2 = branchList[1];
                var dis1 = System.Math.Abs(tempBranch1.EndChainage - endChainage);
                var dis2 = System.Math.Abs(tempBranch2.EndChainage - endChainage);

                endBranch = dis1 < dis2 ? tempBranch1 : tempBranch2;
            }
        }

        /// <summary>
        /// Creates one catchment-to-river link for each catchment connection in the network. The
        /// catchment and the branch are matched by case-insensitive name, and the first match is
        /// used.
        /// </summary>
        private void ImportRiverLinkFromNwkData(bool isCreateShape)
        {
            if (_mike1DData.Network.CatchmentConnections != null)
            {
                foreach (Mike1DNet.ICatchmentConnection icc in _mike1DData.Network.CatchmentConnections)
                {
                    // Find returns null when no name matches. The possibly null catchment or
                    // branch is passed to AddRiverLink as is.
                    var matchedCatchment = _mhydroRootPfs.CatchmentList.Find(v => string.Compare(v.Name, icc.CatchmentId, true) == 0);
                    var matchedBranch = _mhydroRootPfs.BranchList.Find(v => string.Compare(v.Name, icc.ReachId, true) == 0);
                    
                    var requiredRiverLink = _mhydroRootPfs.RiverLinkList.AddRiverLink(matchedCatchment, matchedBranch, icc.StartChainage, icc.EndChainage);
                    requiredRiverLink.AreaType = EnumLinkedAreaType.RiverAndCatchmentItself;
                    requiredRiverLink.Area = icc.Area / (1000 * 1000);
                    requiredRiverLink.LinkType = EnumRiverLinkType.CatchmentToRiver;

                    if (matchedCatchment != null)
                    {
                        // A shape is built only for a matched catchment and only when
                        // isCreateShape is set. It is placed at the last vertex of the river link
                        // shape.
                        if (isCreateShape)
                        {
                            var maxCoord = requiredRiverLink.Shape.Vertices[requiredRiverLink.Shape.Vertices.Count - 1];
                            matchedCatchment.Shape = createCatchmentShape(maxCoord.X, maxCoord.Y, matchedCatchment.Area * 1000 * 1000);
                        }                        
                    }
                }
            }
        }

        /// <summary>
        /// Reads a boundary file into _mike1DData.BoundaryData and imports it. Success is only a
        /// true return with an empty message. Any diagnostic text also returns false, even though
        /// the data has already been imported.
        /// </summary>
        public bool Import_Bnd11File(string strBndFile, out string message)
        {
            var diagnostics = new Mike1DGeneric.Diagnostics();

            try
            {
                // Boundary data is created on demand so the reader always has a target object to
                // fill.
                if (_mike1DData.BoundaryData == null)
                    _mike1DData.BoundaryData = new LANNOLOR.Mike1D.BoundaryModule.BoundaryData();

                var connection = new Mike1DGeneric.Connection();
                connection.BridgeName = "bnd11";
                connection.FilePath = new Mike1DGeneric.FilePath(strBndFile);
                var reader = new MikeM11.Bnd11Bridge(this._mike1DData.BoundaryData);
                reader.FilePath = connection.FilePath;
                reader.Open(diagnostics);

                // The message list is cleared here, after the file is opened and before the
                // import, so the returned text comes only from this import and the diagnostics
                // written after it.
                _diagnosticMessageList.Clear();

                Import_Bnd11Data(diagnostics);

                _diagnosticHandler.WriteAllIssuesRecursive(diagnostics);
                _diagnosticHandler.WriteSkippedMessagesSummary();

                message = _GetDiagnosticsAsString();
            }
            catch (Exception ex)
            {
                // On an exception, the message combines the exception text and any diagnostics
                // gathered so far, and the method returns false.
                message = ex.Message;
                message += "\n\n" + _GetDiagnosticsAsString();

                return false;
            }

            if (!string.IsNullOrEmpty(message))
                return false;

            return true;
        }
    }
}
