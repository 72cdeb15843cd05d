// Stand-in for the 1D engine's resistance formulations (bed resistance, bridge openings).
namespace LANNOLOR.Mike1D.Generic
{
    public enum ResistanceFormulation
    {
        Unknown,
        Manning,
        Chezy,
        Strickler,
        HydraulicRadius_White_Colebrook,
        HydraulicRadius_Colebrook_White,
        HydraulicRadius_Cone,
        HydraulicRadius_Darcy
    }
}
