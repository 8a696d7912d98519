/*
 * Polls each frame how many soil particles the shovel holds in the assigned terrain. It raises the
 * mass-variation event only when that count differs from the previous frame's. The previous count
 * starts at zero, so a first non-zero reading raises the event.
 */
using UnityEngine;
using AGXUnity.Model;


public class ShovelParticlesDetector : AGXParticlesDetector
{
    public DeformableTerrainShovel shovel;



    float prevParticlesInShovel;
    float particlesInShovel;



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

            if (terrainToolCollection != null)
            {
                particlesInShovel = terrainToolCollection.getSoilParticleAggregate().getInnerBodyParticles().Count;

                if (prevParticlesInShovel != particlesInShovel)
                {
                    CallOnMassVariation(particlesInShovel);
                }
                prevParticlesInShovel = particlesInShovel;
            }
        }

    }

}
