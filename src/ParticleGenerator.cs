/*
 * Spawns soil particles into the bucket manager's deformable terrain. It can spawn a batch at this
 * object's position, one every 0.2 seconds, or a single particle at a given Unity position, with X
 * negated for AGX.
 */
using UnityEngine;
public class ParticleGenerator : MonoBehaviour
{
    [SerializeField] private BucketManager bucketManager;
    public GameObject particle; // Particle generation poistion
    private int numOfParticles;
    public void ClickOnGenerate(int numOfParticles)
    {
        this.numOfParticles = numOfParticles;
        // The coroutine is started by name, so a renamed GenerateParticles method would fail only
        // at run time.
        StartCoroutine("GenerateParticles");
    }
    private System.Collections.IEnumerator GenerateParticles()
    {
        if (bucketManager.terrain)
        {
            for (int i = 0; i < numOfParticles; i++)
            {
                var particle = bucketManager.terrain.Native.getSoilSimulationInterface().createSoilParticle();

                var position = transform.position;
                particle.setPosition(new agx.Vec3(-position.x, position.y, position.z));
                yield return new WaitForSeconds(0.2f);
            }
        }
    }
    public void GenerateParticleAt(Vector3 position)
    {
        if (bucketManager.terrain)
        {
            var particle = bucketManager.terrain.Native.getSoilSimulationInterface().createSoilParticle();
            particle.setPosition(new agx.Vec3(-position.x, position.y, position.z));
        }
    }
}
