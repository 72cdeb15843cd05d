// Stand-in for the EUM quantities: the kind of quantity a value holds and its unit.
namespace LANNOLOR.Generic.MikeZero
{
    public enum eumUnit
    {
        eumUUnitUndefined,
        eumUmilligramPerL,
        eumUgramPerM3,
        eumUkilogramPerM3
    }

    /// <summary>
    /// An EUM item with its unit.
    /// </summary>
    public class eumQuantity
    {
        public eumItem Item { get; set; }

        public eumUnit Unit { get; set; }
    }
}
