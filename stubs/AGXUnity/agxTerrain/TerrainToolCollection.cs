// Stand-in for AGX Dynamics (agxTerrain.TerrainToolCollection): a shovel working a terrain; its aggregate
// holds the terrain's particles inside the shovel's boxes.
namespace agxTerrain
{
    public class TerrainToolCollection
    {
        private readonly Terrain _terrain;
        private readonly Shovel _shovel;

        internal TerrainToolCollection(Terrain terrain, Shovel shovel)
        {
            _terrain = terrain;
            _shovel = shovel;
        }

        public SoilParticleAggregate getSoilParticleAggregate()
        {
            return new SoilParticleAggregate(_terrain.getSoilSimulationInterface().getGranularBodySystem().getParticles().FindAll(_shovel.Holds));
        }
    }
}
