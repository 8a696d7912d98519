/*
 * Polls each frame how many soil particles the assigned shovel holds in the terrain. It raises the
 * mass-variation event only when that count differs from the previous frame's. The previous count
 * starts at zero, so the first non-zero reading always raises the event.
 */
using UnityEngine;
using AGXUnity.Model;

public class UnloadZoneParticlesDetector : AGXParticlesDetector
{
    public DeformableTerrainShovel shovel;

    float prevParticlesInShovel;
    float particlesInShovel;

    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }

    override public void Initialize()
    {
        prevParticlesInShovel = 0;

    }

    // Update is called once per frame
    void Update()
    {
        if (terrain && shovel)
        {
            var shovelAGX = shovel.Native;
            var terrainToolCollection = terrain.Native.getToolCollection(shovelAGX);
            particlesInShovel = terrainToolCollection.getSoilParticleAggregate().getInnerBodyParticles().Count;

            if (prevParticlesInShovel != particlesInShovel)
            {
                CallOnMassVariation(particlesInShovel);
            }
            prevParticlesInShovel = particlesInShovel;
        }
    }
}
