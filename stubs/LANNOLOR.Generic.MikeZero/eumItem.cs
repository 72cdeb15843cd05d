// Stand-in for the EUM item types (the kind of quantity a value or time series holds).
namespace LANNOLOR.Generic.MikeZero
{
    public enum eumItem
    {
        eumIItemUndefined,
        eumIWaterLevel,
        eumIDischarge,
        eumIRainfallRate,
        eumIEvaporation,
        eumITemperature,
        eumIBedLevel,
        eumIConcentration
    }
}
