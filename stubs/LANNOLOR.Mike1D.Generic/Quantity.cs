// Stand-in for the 1D engine's quantities: a quantity is known by its id.
using System;

namespace LANNOLOR.Mike1D.Generic
{
    public enum PredefinedQuantity
    {
        WaterLevel,
        Discharge,
        Rainfall,
        HydBoundSectionUSValue,
        Profile,
        AdaptiveParameterCorrectionFactor,
        GateCrest,
        FromDownstreamDischarge,
        SourceSink,
        WindSpeed,
        WindDirection
    }

    /// <summary>
    /// A quantity; two instances with the same id are equal.
    /// </summary>
    public class Quantity
    {
        public Quantity()
        {
        }

        public Quantity(string id)
        {
            Id = id;
        }

        public string Id { get; set; }

        public static Quantity Create(PredefinedQuantity predefinedQuantity)
        {
            return new Quantity(predefinedQuantity.ToString());
        }

        public static bool operator ==(Quantity left, Quantity right)
        {
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;
            return string.Equals(left.Id, right.Id, StringComparison.OrdinalIgnoreCase);
        }

        public static bool operator !=(Quantity left, Quantity right)
        {
            return !(left == right);
        }

        public override bool Equals(object obj)
        {
            return this == obj as Quantity;
        }

        public override int GetHashCode()
        {
            return Id == null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(Id);
        }
    }
}
