// Stand-in for the host program's advection-dispersion setup: components, decay, initial values,
// dispersion and additional results.
using System;
using LANNOLOR.Generic.MikeZero;

namespace LANNOLOR.MHydro.Data
{
    /// <summary>
    /// A transported component; <see cref="GenericObjectBase.Name"/> is its id.
    /// </summary>
    public class ADComponentPfs : GenericObjectBase
    {
        public ADComponentPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public eumItem Type { get; set; }

        public eumUnit Unit { get; set; }
    }

    public class ADComponentListPfs : MHydroListBase<ADComponentPfs>
    {
        public ADComponentListPfs(RootPfs rootPfs)
        {
        }
    }

    /// <summary>
    /// A decay coefficient of a component in 1/h: global, or at a chainage of a branch.
    /// </summary>
    public class ADDecayPfs : GenericObjectBase
    {
        public ADDecayPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public Guid ComponentID { get; set; }

        public string BranchName { get; set; }

        public double Chainage { get; set; }

        public double Decay { get; set; }
    }

    /// <summary>
    /// The local decay coefficients, with the global ones (one per component) apart.
    /// </summary>
    public class ADDecayListPfs : MHydroListBase<ADDecayPfs>
    {
        public ADDecayListPfs(RootPfs rootPfs)
        {
        }

        public MHydroListBase<ADDecayPfs> GlobalValues { get; } = new MHydroListBase<ADDecayPfs>();
    }

    /// <summary>
    /// An initial value of a component: global, or at a chainage of a branch.
    /// </summary>
    public class ADInitialConditionPfs : GenericObjectBase
    {
        public ADInitialConditionPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public Guid ComponentID { get; set; }

        public string BranchName { get; set; }

        public double Chainage { get; set; }

        public double InitValue { get; set; }
    }

    /// <summary>
    /// The local initial values, with the global ones (one per component) apart.
    /// </summary>
    public class ADInitialConditionListPfs : MHydroListBase<ADInitialConditionPfs>
    {
        public ADInitialConditionListPfs(RootPfs rootPfs)
        {
        }

        public MHydroListBase<ADInitialConditionPfs> GlobalValues { get; } = new MHydroListBase<ADInitialConditionPfs>();
    }

    /// <summary>
    /// Dispersion parameters at a chainage of a branch.
    /// </summary>
    public class ADDispersionPfs : GenericObjectBase
    {
        public ADDispersionPfs(RootPfs rootPfs) : base(rootPfs)
        {
        }

        public string BranchName { get; set; }

        public double Chainage { get; set; }

        public double DispFactor { get; set; }

        public double Exp { get; set; }

        public double MinDispCoef { get; set; }

        public double MaxDispCoef { get; set; }
    }

    /// <summary>
    /// The local dispersion parameters; the global ones are properties of the list.
    /// </summary>
    public class ADDispersionListPfs : MHydroListBase<ADDispersionPfs>
    {
        public ADDispersionListPfs(RootPfs rootPfs)
        {
        }

        public double DispersionFactor { get; set; }

        public double Exp { get; set; }

        public double MinDispCoef { get; set; }

        public double MaxDispCoef { get; set; }
    }

    /// <summary>
    /// Which additional AD results are written, including those of data assimilation.
    /// </summary>
    public class ADAdditionalResultsPfs
    {
        public ADAdditionalResultsPfs(RootPfs rootPfs)
        {
        }

        public bool GridMassNo { get; set; }

        public bool TotalMassNo { get; set; }

        public bool GridMassErrNo { get; set; }

        public bool TotalMassErrNo { get; set; }

        public bool GridAccMassErrNo { get; set; }

        public bool TotalAccMassErrNo { get; set; }

        public bool GridOrderDecay { get; set; }

        public bool TotalOrderDecay { get; set; }

        public bool GridAccOrderDecNo { get; set; }

        public bool TotalAccOrderDecNo { get; set; }

        public bool ADaddConf { get; set; }

        public bool ADaddDev { get; set; }

        public bool ADaddCorr { get; set; }

        public bool ADaddGain { get; set; }

        /// <summary>
        /// Confidence levels in percent.
        /// </summary>
        public MHydroListBase<DAPercentPfs> ADaddPercent { get; } = new MHydroListBase<DAPercentPfs>();
    }
}
