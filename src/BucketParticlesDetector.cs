using UnityEngine;

/// <summary>
/// Its own Start replaces the base Start, so it skips the scene terrain lookup.
/// </summary>
public class BucketParticlesDetector : AGXParticlesDetector
{
    // Start is called before the first frame update
    void Start()
    {
        Initialize();
    }


    override public void Initialize()
    {

    }

}
