// Stand-in for AGX Dynamics (agxTerrain.Terrain): the native deformable terrain: its soil and the shovels
// added to it.
using System.Collections.Generic;

namespace agxTerrain
{
    public class Terrain
    {
        private readonly SoilSimulationInterface _soilSimulationInterface = new SoilSimulationInterface();
        private readonly List<Shovel> _shovels = new List<Shovel>();

        public SoilSimulationInterface getSoilSimulationInterface() => _soilSimulationInterface;

        public bool add(Shovel shovel)
        {
            if (shovel == null || _shovels.Contains(shovel))
                return false;
            _shovels.Add(shovel);
            return true;
        }

        public TerrainToolCollection getToolCollection(Shovel shovel) => _shovels.Contains(shovel) ? new TerrainToolCollection(this, shovel) : null;
    }
}
