/*
 * Logs each frame how many soil particles one shovel holds in each of two deformable terrains. The
 * terrain array only sizes particlesInShovel in Start, while the counts come from terrain1 and
 * terrain2.
 */
using UnityEngine;
using AGXUnity.Model;

public class MultipleShovelLoad : MonoBehaviour
{

    public DeformableTerrain[] terrain;



    public DeformableTerrainShovel shovel;





    public float[] particlesInShovel;

    public DeformableTerrain terrain1, terrain2;
    public float p1, p2;


    // Start is called before the first frame update

    void Start()
    {
        particlesInShovel = new float[terrain.Length];
    }



    // Update is called once per frame
    void Update()
    {



        var shovelAGX = shovel.Native;

        var terrainToolCollection1 = terrain1.Native.getToolCollection(shovelAGX);

        // The count is the number of inner-body particles in the soil aggregate that this terrain
        // keeps for the shovel.
        p1 = terrainToolCollection1.getSoilParticleAggregate().getInnerBodyParticles().Count;

        var terrainToolCollection2 = terrain2.Native.getToolCollection(shovelAGX);
        p2 = terrainToolCollection2.getSoilParticleAggregate().getInnerBodyParticles().Count;
        print(("p1  = ") + p1 + " p2 " + p2);
    }
}
