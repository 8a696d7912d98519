/*
 * Trigger at the bucket's exit that, while the bucket holds particles, makes any entering object
 * whose name contains "Particle" visible again and reports one departure to the manager.
 */
using UnityEngine;

public class BuckektAreaExit : MonoBehaviour
{
    [SerializeField] private BucketManager bucketManager;

    private void OnTriggerEnter(Collider other)
    {
        if (!bucketManager.IsEmpty())
        {
            var go = other.gameObject;

            if (go && go.name.Contains("Particle"))
            {
                ShowParticle(go);
                bucketManager.ParticleLeftTheBucket();
            }
        }
    }

    private void HideParticle(GameObject goParticle)
    {
        goParticle.GetComponent<Renderer>().enabled = false;
    }

    private void ShowParticle(GameObject goParticle)
    {
        goParticle.GetComponent<Renderer>().enabled = true;
    }
}
