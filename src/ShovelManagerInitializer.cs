/*
 * Registers each shovel listed in shovelDescriptor with the DeformableTerrain on this GameObject.
 * Start schedules Initialize 0.5 s later, but only in scenes whose name contains test_scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AGXUnity.Model;

public class ShovelManagerInitializer : MonoBehaviour
{
    DeformableTerrain deformableTerrain;
    public ShovelDescriptor[] shovelDescriptor;
    private void Start()
    {
        if (SceneManager.GetActiveScene().name.Contains("test_scene"))
        {
            Invoke("Initialize", 0.5f);
        }

    }

    public void Initialize()
    {

        deformableTerrain = GetComponent<DeformableTerrain>();
        // Nothing is added when there are no descriptors or no terrain component, and empty
        // entries are logged as errors and skipped.
        if (shovelDescriptor.Length > 0 && deformableTerrain)
        {
            foreach (var item in shovelDescriptor)
            {
                if (item.shovel)
                {
                    deformableTerrain.Add(item.shovel);
                    print("ShovelManagerInitializer: Shovel added " + item.shovel);
                }
                else
                {
                    Debug.LogError("ShovelManagerInitializer: Shovel not found at shovelDescriptor.");
                }

            }
        }


    }
}
