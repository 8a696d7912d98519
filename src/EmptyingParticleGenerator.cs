/*
 * Drives the visible side of bucket emptying by starting and stopping the smoke, stone and ambient
 * effect systems. It can also spawn a given number of soil particles, one every 0.2 seconds, into
 * the terrain of either the bucket manager or the shovel manager. For the spawning and the effects
 * alike, the bucket manager wins when it has a terrain, and the shovel manager is used otherwise.
 */
using UnityEngine;
public class EmptyingParticleGenerator : MonoBehaviour
{
    public bool fxPaticlesEnable; // Turn on/off particles by build setting 
    public BucketManager bucketManager;  // Bucket manager
    public ShovelManager shovelManager; 
    [SerializeField] private ParticleSystem fxParticlesEmptiyingSmoke; // Effect Particle emitter position, when the bucket is empting
    [SerializeField] private ParticleSystem fxParticlesEmptiyingStones; // Effect Particle emitter position, when the bucket is empting
    [SerializeField] private ParticleSystem fxParticlesAmbiental; // Effect Particle emitter position, when the bucket is empting
    private int numOfParticles;

    /// <summary>
    /// The count goes into a field that the coroutine reads on each loop step, so starting another
    /// run before one finishes changes the count for both.
    /// </summary>
    public void ClickOnGenerate(int numOfParticles)
    {
        this.numOfParticles = numOfParticles;
        // The coroutine is started by its name, so renaming GenerateParticles breaks this call
        // without a compile error.
        StartCoroutine("GenerateParticles");
    }
    private System.Collections.IEnumerator GenerateParticles()
    {
        if (bucketManager && bucketManager.terrain)
        {
            for (int i = 0; i < numOfParticles; i++)
            {
                var particle = bucketManager.terrain.Native.getSoilSimulationInterface().createSoilParticle();

                var position = transform.position;
                // X is negated to turn the Unity position into AGX's coordinate handedness.
                particle.setPosition(new agx.Vec3(-position.x, position.y, position.z));

                // At one particle per 0.2 s, a batch of 10 particles takes about 2 seconds.
                yield return new WaitForSeconds(0.2f);
            }
        }
        else if (shovelManager && shovelManager.terrain)
        {
            for (int i = 0; i < numOfParticles; i++)
            {
                var particle = shovelManager.terrain.Native.getSoilSimulationInterface().createSoilParticle();

                var position = transform.position;
                particle.setPosition(new agx.Vec3(-position.x, position.y, position.z));

                yield return new WaitForSeconds(0.2f);
            }
        }
    }

    /// <summary>
    /// Create Particle
    /// </summary>
    /// <param name="position"></param>
    public void GenerateParticleAt(Vector3 position)
    {
        if (fxPaticlesEnable && bucketManager && bucketManager.terrain)
        {
            // Each system is started only when it isn't already emitting, so calling this for
            // every emitted particle does not restart the effect.
            if (fxParticlesEmptiyingSmoke && !fxParticlesEmptiyingSmoke.isEmitting)
                fxParticlesEmptiyingSmoke.Play();

            if (fxParticlesEmptiyingStones && !fxParticlesEmptiyingStones.isEmitting)
                fxParticlesEmptiyingStones.Play();

            if (fxParticlesAmbiental && !fxParticlesAmbiental.isEmitting)
                fxParticlesAmbiental.Play();
        }
        else if (fxPaticlesEnable && shovelManager && shovelManager.terrain)
        {
            if (fxParticlesEmptiyingSmoke && !fxParticlesEmptiyingSmoke.isEmitting)
                fxParticlesEmptiyingSmoke.Play();

            if (fxParticlesEmptiyingStones && !fxParticlesEmptiyingStones.isEmitting)
                fxParticlesEmptiyingStones.Play();

            if (fxParticlesAmbiental && !fxParticlesAmbiental.isEmitting)
                fxParticlesAmbiental.Play();
        }

    }

    public void StopParticlesGenaration()
    {
        // Only smoke and stones are stopped here; once the ambient system has started, it keeps
        // playing.
        if (fxPaticlesEnable)
        {
            if (fxParticlesEmptiyingSmoke && fxParticlesEmptiyingSmoke.isPlaying)
                fxParticlesEmptiyingSmoke.Stop();

            if (fxParticlesEmptiyingStones && fxParticlesEmptiyingStones.isPlaying)
                fxParticlesEmptiyingStones.Stop();
        }
    }
}
