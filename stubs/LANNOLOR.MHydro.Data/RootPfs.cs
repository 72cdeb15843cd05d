// Stand-in for the host program's setup model: the root that holds every part of a setup.
using LANNOLOR.MHydro.Data.WQ;

namespace LANNOLOR.MHydro.Data
{
    public enum EnumBackgroundMapType
    {
        None,
        Google
    }

    /// <summary>
    /// The projections of the setup and its working area.
    /// </summary>
    public class CoordinateSystemPfs
    {
        public string FeatureProjection { get; set; } = "NON-UTM";

        public string MapProjection { get; set; } = "NON-UTM";

        public double X0 { get; set; }

        public double Y0 { get; set; }

        public double X1 { get; set; }

        public double Y1 { get; set; }
    }

    public class BackgroundMapPfs
    {
        public EnumBackgroundMapType MapType { get; set; }

        public bool MapVisible { get; set; }
    }

    /// <summary>
    /// The root of a setup.
    /// </summary>
    public class RootPfs
    {
        public RootPfs()
        {
            ADAdditionalResults = new ADAdditionalResultsPfs(this);
            ADComponentList = new ADComponentListPfs(this);
            ADDecayList = new ADDecayListPfs(this);
            ADDispersionList = new ADDispersionListPfs(this);
            ADInitialConditionList = new ADInitialConditionListPfs(this);
            BoundaryList = new BoundaryListPfs(this);
            CatchmentList = new CatchmentListPfs(this);
            Control = new ControlPfs(this);
            CrossSectionList = new CrossSectionListPfs(this);
            DAEquationList = new DAEquationListPfs(this);
            DAGeneralParameters = new DAGeneralParametersPfs(this);
            DAHotstart = new DAHotstartPfs(this);
            DAPerturbationParameterList = new DAPerturbationParameterListPfs(this);
            DAStandardDeviationList = new DAStandardDeviationListPfs(this);
            DAUpdateParameterList = new DAUpdateParameterListPfs(this);
            DecoupledSim = new DecoupledSimPfs(this);
            GWLeakageList = new GWLeakageListPfs(this);
            HDAdditionalResults = new HDAdditionalResultsPfs(this);
            HDBedResistanceFactorList = new HDBedResistanceFactorListPfs(this);
            HDBedResistanceList = new HDBedResistanceListPfs(this);
            HDWindField = new HDWindFieldPfs(this);
            HdInitialConditionList = new HdInitialConditionListPfs(this);
            HdWindFrictionList = new HdWindFrictionListPfs(this);
            MSheLinkList = new MSheLinkListPfs(this);
            MapResult = new MapResultPfs(this);
            RRAdditionalResult = new RRAdditionalResultPfs(this);
            RRHotstartFiles = new RRHotstartFilesPfs(this);
            ResultPfs = new ResultPfs(this);
            RiverLinkList = new RiverLinkListPfs(this);
            Simulation = new SimulationPfs(this);
            SimulationCcp = new SimulationCcpPfs(this);
            SimulationDesc = new SimulationDescPfs(this);
            SimulationModules = new SimulationModulesPfs(this);
            SimulationPeriod = new SimulationPeriodPfs(this);
            SimulationTimeStep = new SimulationTimeStepPfs(this);
            Structures = new StructuresPfs(this);
            TimeSeriesOutputList = new TimeSeriesOutputListPfs(this);
            WQRiver = new WQRiverPfs(this);
            WorkingArea = new WorkingAreaPfs(this);
        }

        public CoordinateSystemPfs CoordinateSystem { get; } = new CoordinateSystemPfs();

        public BackgroundMapPfs BackgroundMap { get; } = new BackgroundMapPfs();

        public WorkingAreaPfs WorkingArea { get; }

        public SimulationPfs Simulation { get; }

        public SimulationDescPfs SimulationDesc { get; }

        public SimulationModulesPfs SimulationModules { get; }

        /// <summary>
        /// The modules of the river simulation (those of <see cref="SimulationModules"/>).
        /// </summary>
        public RiverPfs Simulation11
        {
            get { return SimulationModules.RiverPfs; }
        }

        public SimulationPeriodPfs SimulationPeriod { get; }

        public SimulationTimeStepPfs SimulationTimeStep { get; }

        public SimulationCcpPfs SimulationCcp { get; }

        public DecoupledSimPfs DecoupledSim { get; }

        public ResultPfs ResultPfs { get; }

        public RRHotstartFilesPfs RRHotstartFiles { get; }

        public MHydroListBase<BranchPfs> BranchList { get; } = new MHydroListBase<BranchPfs>();

        public MHydroListBase<ConnectionPfs> ConnectionList { get; } = new MHydroListBase<ConnectionPfs>();

        public CrossSectionListPfs CrossSectionList { get; }

        public StructuresPfs Structures { get; }

        public MHydroListBase<StoragePfs> StorageList { get; } = new MHydroListBase<StoragePfs>();

        public MHydroListBase<KinematicRoutingMethodPfs> KinematicRoutingMethodList { get; } = new MHydroListBase<KinematicRoutingMethodPfs>();

        public MSheLinkListPfs MSheLinkList { get; }

        public RiverLinkListPfs RiverLinkList { get; }

        public ControlPfs Control { get; }

        public BoundaryListPfs BoundaryList { get; }

        public HDWindFieldPfs HDWindField { get; }

        public HDBedResistanceFactorListPfs HDBedResistanceFactorList { get; }

        public HDBedResistanceListPfs HDBedResistanceList { get; }

        public HdInitialConditionListPfs HdInitialConditionList { get; }

        public HdWindFrictionListPfs HdWindFrictionList { get; }

        public GWLeakageListPfs GWLeakageList { get; }

        public HDAdditionalResultsPfs HDAdditionalResults { get; }

        public MapResultPfs MapResult { get; }

        public TimeSeriesOutputListPfs TimeSeriesOutputList { get; }

        public ADComponentListPfs ADComponentList { get; }

        public ADDecayListPfs ADDecayList { get; }

        public ADInitialConditionListPfs ADInitialConditionList { get; }

        public ADDispersionListPfs ADDispersionList { get; }

        public ADAdditionalResultsPfs ADAdditionalResults { get; }

        public WQRiverPfs WQRiver { get; }

        public CatchmentListPfs CatchmentList { get; }

        public MHydroListBase<CombinedCatchmentPfs> CombinedCatchmentList { get; } = new MHydroListBase<CombinedCatchmentPfs>();

        public DAGeneralParametersPfs DAGeneralParameters { get; }

        public DAEquationListPfs DAEquationList { get; }

        public DAUpdateParameterListPfs DAUpdateParameterList { get; }

        public DAStandardDeviationListPfs DAStandardDeviationList { get; }

        public DAPerturbationParameterListPfs DAPerturbationParameterList { get; }

        public DAHotstartPfs DAHotstart { get; }

        public RRAdditionalResultPfs RRAdditionalResult { get; }
    }
}
