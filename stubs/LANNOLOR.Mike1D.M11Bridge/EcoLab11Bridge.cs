// Stand-in for the 1D engine's EcoLab file bridge: reads an EcoLab file (JSON) into the EcoLab data
// and the AD components.
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.EcoLabDataAccess;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads an EcoLab file: its models, and the AD components of the model's state variables with
    /// their initial values.
    /// </summary>
    public class EcoLab11Bridge
    {
        private readonly EcoLabData _ecoLabData;
        private readonly ADComponentData _adComponentData;

        public EcoLab11Bridge(EcoLabData ecoLabData, ADComponentData adComponentData)
        {
            _ecoLabData = ecoLabData;
            _adComponentData = adComponentData;
        }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// Whether the water-quality processes are switched off.
        /// </summary>
        public bool DisableEcoLab { get; set; }

        public void Open(Diagnostics diagnostics)
        {
            BridgeFileReader.Populate(FilePath, this, _ecoLabData, _adComponentData);
        }
    }
}
