/*
 * Half a second after Start, it points oriented contact materials at the chassis found in the
 * scene, but only in scenes whose name contains "test_scene". In every scene it also logs each
 * contact material's name, friction and viscosity. Both steps read the ContactMaterialManager on
 * this GameObject.
 */
using System;
using System.Linq;
using AGXUnity;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ContactMaterialManagerInitializer : MonoBehaviour
{
    ContactMaterialManager contactMaterialManager;
    ChasisDescriptor chasisDescriptor;

    private void Start() {
        if (SceneManager.GetActiveScene().name.Contains("test_scene")) {
            // Invoke calls methods by name, so renaming Initialize or CheckContactMaterialManager
            // stops these calls without a compile error.
            Invoke("Initialize", 0.5f);
        }
        Invoke("CheckContactMaterialManager", 0.5f);
    }

    void Initialize() {
        chasisDescriptor = FindAnyObjectByType<ChasisDescriptor>();
        contactMaterialManager = GetComponent<ContactMaterialManager>();

        if (chasisDescriptor && contactMaterialManager) {
            foreach (ContactMaterialEntry entry in contactMaterialManager.ContactMaterialEntries) {
                if (entry.IsOriented) {
                    // Only oriented entries take the first ChasisDescriptor found as their
                    // reference object. Other entries keep theirs.
                    entry.ReferenceObject = chasisDescriptor.chasis.gameObject;
                }
            }
        }
    }

    void CheckContactMaterialManager() {
        contactMaterialManager = GetComponent<ContactMaterialManager>();
        // Unlike Initialize, this has no null check, so a missing ContactMaterialManager throws
        // here.
        foreach (ContactMaterialEntry entry in contactMaterialManager.ContactMaterialEntries) {
            print("CheckContactMaterialManager contactmaterialname: " + entry.ContactMaterial.name);
            print("CheckContactMaterialManager friction: " + entry.ContactMaterial.FrictionCoefficients.x.ToString());
            print("CheckContactMaterialManager visco: " + entry.ContactMaterial.SurfaceViscosity.x.ToString());
        }
    }
}
