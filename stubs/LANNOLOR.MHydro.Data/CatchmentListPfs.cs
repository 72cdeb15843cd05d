// Stand-in for the host program's catchment lists: the rainfall-runoff catchments of a setup and the
// combined catchments made of them.
using LANNOLOR.SetupEditorEx.Data;

namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// The catchments of a setup.
    /// </summary>
    public class CatchmentListPfs : MHydroListBase<CatchmentPfs>
    {
        public CatchmentListPfs(RootPfs rootPfs)
        {
        }

        public void AddCatchment(CatchmentPfs catchment)
        {
            Add(catchment);
        }

        /// <summary>
        /// Whether a catchment has that name, compared without case.
        /// </summary>
        public bool Contains(string catchmentName)
        {
            return FindByName(catchmentName).Length > 0;
        }
    }

    /// <summary>
    /// A catchment made of other catchments of the setup.
    /// </summary>
    public class CombinedCatchmentPfs : GenericObjectBase
    {
        /// <summary>
        /// Starts with an unused name of the setup's combined catchments.
        /// </summary>
        public CombinedCatchmentPfs(RootPfs rootPfs) : base(rootPfs)
        {
            if (rootPfs != null)
                Name = rootPfs.CombinedCatchmentList.GetNextObjectName();
        }

        /// <summary>
        /// The combined catchment's name (its object name).
        /// </summary>
        public string CombinedName
        {
            get { return Name; }
            set { Name = value; }
        }

        /// <summary>
        /// Whether a calibration plot against the observed discharge is made.
        /// </summary>
        public bool CalibrationPlot { get; set; }

        public LannolorSeDfsSelection ObservedDischargeTS { get; set; }

        public MHydroListBase<SubCatchment> SubCatchmentList { get; } = new MHydroListBase<SubCatchment>();
    }

    /// <summary>
    /// A catchment that is part of a combined catchment, named by the catchment's name.
    /// </summary>
    public class SubCatchment : GenericObjectBase
    {
        public SubCatchment(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string CatchmentName { get; set; }
    }
}
