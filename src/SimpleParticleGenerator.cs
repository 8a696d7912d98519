/*
 * Spawns soil particles at this object's position, one every 0.2 seconds, and reads keypad keys to
 * control it. Minus starts a batch of numOfParticles. Plus clones a generator prefab under this
 * object's grandparent and hands the clone this bucket manager.
 */
using UnityEngine;
using AGXUnity.Model;
public class SimpleParticleGenerator : MonoBehaviour
{
    public GameObject particle; // Particle generation poistion
    public BucketManager bucketManager;// Bucket manager
    public GameObject prefabGenPart; // Generator prefab
    [SerializeField] private int numOfParticles; // Number of particles to generate
    public DeformableTerrain terrain;
    private GameObject gen;
    public void ClickOnGenerate(int numOfParticles)
    {
        this.numOfParticles = numOfParticles;
        StartCoroutine("GenerateParticles");
    }
    public void SeBucketManager(BucketManager bucket) => bucketManager = bucket;

    private System.Collections.IEnumerator GenerateParticles()
    {
        // A set bucket manager's terrain is used first, and the local terrain field otherwise;
        // with neither set, nothing spawns and a message is printed.
        if (bucketManager || terrain)
        {
            for (int i = 0; i < numOfParticles; i++)
            {
                if (bucketManager)
                {
                    var particle = bucketManager.terrain.Native.getSoilSimulationInterface().createSoilParticle();

                    var position = transform.position;
                    // X is negated when converting the Unity position to AGX coordinates.
                    particle.setPosition(new agx.Vec3(-position.x, position.y, position.z));
                }
                else
                {
                    var particle = terrain.Native.getSoilSimulationInterface().createSoilParticle();

                    var position = transform.position;
                    particle.setPosition(new agx.Vec3(-position.x, position.y, position.z));

                }

                yield return new WaitForSeconds(0.2f);
            }
        }
        else
        {
            print("No terrain");
        }
    }
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.KeypadMinus))
        {
            ClickOnGenerate(numOfParticles);
        }

        if (Input.GetKeyDown(KeyCode.KeypadPlus))
        {
            CreateParticlesGen();
        }
    }

    void CreateParticlesGen()
    {
        if (prefabGenPart)
        {
            // The copy is parented to the grandparent, so this object needs at least two
            // ancestors.
            gen = Instantiate(prefabGenPart, this.transform.parent.parent);
            // The clone's generator, found among its children, receives this bucket manager so
            // that it spawns into the same terrain.
            gen.GetComponentInChildren<SimpleParticleGenerator>().SeBucketManager(bucketManager);
        }

    }


}
