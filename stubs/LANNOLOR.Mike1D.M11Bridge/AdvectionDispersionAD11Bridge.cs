// Stand-in for the 1D engine's AD file bridge: reads an AD file (JSON) into the AD data.
using System.Collections.Generic;
using LANNOLOR.Mike1D.ADDataAccess;
using LANNOLOR.Mike1D.Generic;

namespace LANNOLOR.Mike1D.M11Bridge
{
    /// <summary>
    /// Reads an AD file: its components, dispersion parameters and additional output.
    /// </summary>
    public class AdvectionDispersionAD11Bridge
    {
        private readonly ADComponentData _data;
        private readonly bool _ecoLabComponents;

        /// <param name="data">The data to fill.</param>
        /// <param name="ecoLabComponents">Whether the components come from an EcoLab file; then
        /// the file's components are listed in <see cref="AD11Components"/> but the data keeps its
        /// own.</param>
        public AdvectionDispersionAD11Bridge(ADComponentData data, bool ecoLabComponents)
        {
            _data = data;
            _ecoLabComponents = ecoLabComponents;
        }

        public IFilePath FilePath { get; set; }

        /// <summary>
        /// The components of the file, in file order.
        /// </summary>
        public List<ADComponent> AD11Components { get; private set; } = new List<ADComponent>();

        /// <summary>
        /// Reads the file; its components (unless the data's components come from an EcoLab
        /// file), dispersion parameters and additional output replace those of the data.
        /// </summary>
        public void Open(Diagnostics diagnostics)
        {
            var read = new ADComponentData();
            BridgeFileReader.Populate(FilePath, read);
            AD11Components = new List<ADComponent>(read.Components);
            if (!_ecoLabComponents)
                _data.Components = read.Components;
            _data.DispersionParameters = read.DispersionParameters;
            _data.AdditionalOutput = read.AdditionalOutput;
        }
    }
}
