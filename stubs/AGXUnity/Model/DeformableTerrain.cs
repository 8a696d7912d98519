// Stand-in for AGX Dynamics for Unity (AGXUnity.Model.DeformableTerrain): a deformable terrain whose native
// terrain holds the soil particles and the shovels added to it.
namespace AGXUnity.Model
{
    public class DeformableTerrain : ScriptComponent
    {
        public agxTerrain.Terrain Native { get; private set; }

        protected override bool Initialize()
        {
            Native = new agxTerrain.Terrain();
            return true;
        }

        public agxTerrain.SoilSimulationInterface GetSoilSimulationInterface() => Native.getSoilSimulationInterface();

        public bool Add(DeformableTerrainShovel shovel) => GetInitialized<DeformableTerrain>().Native.add(shovel.GetInitialized<DeformableTerrainShovel>().Native);
    }
}
