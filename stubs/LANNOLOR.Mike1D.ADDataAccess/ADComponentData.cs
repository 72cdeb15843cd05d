// Stand-in for the 1D engine's advection-dispersion data: components with their decay and initial
// values, dispersion parameters and the additional output flags.
using System.Collections.Generic;
using LANNOLOR.Generic.MikeZero;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.ADDataAccess
{
    /// <summary>
    /// A transported component, e.g. a substance.
    /// </summary>
    public class ADComponent
    {
        public string Id { get; set; }

        public eumQuantity EumQuantity { get; set; } = new eumQuantity();

        /// <summary>
        /// First-order decay coefficient in 1/s, global and per reach.
        /// </summary>
        public NetworkData<double> DecayCoefficient { get; set; } = new NetworkData<double>();

        /// <summary>
        /// Initial concentration, global and per reach.
        /// </summary>
        public NetworkData<double> InitialValues { get; set; } = new NetworkData<double>();
    }

    /// <summary>
    /// Dispersion coefficient D = Factor * |velocity|^Exponent, kept between the minimum and
    /// maximum coefficient.
    /// </summary>
    public class ADDispersionParameters
    {
        public double Factor { get; set; }

        public double Exponent { get; set; }

        public double MinimumCoefficient { get; set; }

        public double MaximumCoefficient { get; set; }
    }

    /// <summary>
    /// Which additional results the AD module writes.
    /// </summary>
    public class ADAdditionalOutput
    {
        public bool Mass { get; set; }

        public bool MassTotal { get; set; }

        public bool MassBalance { get; set; }

        public bool MassBalanceTotal { get; set; }

        public bool MassBalanceAccumulated { get; set; }

        public bool MassBalanceTotalAccumulated { get; set; }

        public bool Decay { get; set; }

        public bool DecayTotal { get; set; }

        public bool DecayAccumulated { get; set; }

        public bool DecayTotalAccumulated { get; set; }
    }

    /// <summary>
    /// The advection-dispersion setup.
    /// </summary>
    public class ADComponentData
    {
        /// <summary>
        /// The file the data is read from.
        /// </summary>
        public Connection Connection { get; set; }

        public List<ADComponent> Components { get; set; } = new List<ADComponent>();

        public NetworkData<ADDispersionParameters> DispersionParameters { get; set; } = new NetworkData<ADDispersionParameters>();

        public ADAdditionalOutput AdditionalOutput { get; set; } = new ADAdditionalOutput();
    }
}
