// Stand-in for the 1D engine's network data: a global value with values per reach, each at a
// chainage or over a span of chainages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace LANNOLOR.Mike1D.Generic
{
    /// <summary>
    /// A value at a chainage, or over a span when the end chainage lies beyond the start.
    /// </summary>
    public class ReachLocationValue<T>
    {
        private double? _endChainage;

        public double StartChainage { get; set; }

        /// <summary>
        /// The end of the span; the start chainage for a value at a point.
        /// </summary>
        public double EndChainage
        {
            get { return _endChainage ?? StartChainage; }
            set { _endChainage = value; }
        }

        public T Value { get; set; }

        public bool IsSpan
        {
            get { return EndChainage > StartChainage; }
        }
    }

    /// <summary>
    /// The values of one reach.
    /// </summary>
    public class NetworkReachDataSet<T>
    {
        private const double ChainageTolerance = 1e-6;

        public string ReachId { get; set; }

        public List<ReachLocationValue<T>> Values { get; set; } = new List<ReachLocationValue<T>>();

        /// <summary>
        /// The start chainage of each value, in chainage order.
        /// </summary>
        public IList<double> Chainages
        {
            get { return ChainageSortedValues.Keys; }
        }

        /// <summary>
        /// The values by their start chainage.
        /// </summary>
        public SortedList<double, ReachLocationValue<T>> ChainageSortedValues
        {
            get
            {
                var sorted = new SortedList<double, ReachLocationValue<T>>();
                foreach (ReachLocationValue<T> value in Values)
                {
                    sorted[value.StartChainage] = value;
                }
                return sorted;
            }
        }

        /// <summary>
        /// The value stored at a chainage, or of the span holding it; false when there is none.
        /// </summary>
        public bool GetValue(double chainage, out T value)
        {
            ReachLocationValue<T> found = Values.FirstOrDefault(v => System.Math.Abs(v.StartChainage - chainage) <= ChainageTolerance)
                ?? Values.FirstOrDefault(v => v.IsSpan && v.StartChainage <= chainage && chainage <= v.EndChainage);
            value = found != null ? found.Value : default(T);
            return found != null;
        }
    }

    /// <summary>
    /// A parameter with a global value and values per reach.
    /// </summary>
    public class NetworkData<T>
    {
        private T _globalValue;

        /// <summary>
        /// The global value; setting it marks it as given (<see cref="HasGlobalValue"/>).
        /// </summary>
        public T GlobalValue
        {
            get { return _globalValue; }
            set
            {
                _globalValue = value;
                HasGlobalValue = true;
            }
        }

        /// <summary>
        /// Whether a global value was given.
        /// </summary>
        public bool HasGlobalValue { get; private set; }

        public List<NetworkReachDataSet<T>> ReachData { get; set; } = new List<NetworkReachDataSet<T>>();

        /// <summary>
        /// Whether values between the given chainages are interpolated.
        /// </summary>
        public bool CanInterpolate { get; set; }

        /// <summary>
        /// The value stored at a location of a reach (reach ids matched without case); false when
        /// there is none.
        /// </summary>
        public bool GetValue(Location location, out T value)
        {
            NetworkReachDataSet<T> reach = ReachData.FirstOrDefault(r => string.Equals(r.ReachId, location.ID, StringComparison.OrdinalIgnoreCase));
            if (reach == null)
            {
                value = default(T);
                return false;
            }
            return reach.GetValue(location.Chainage, out value);
        }
    }
}
