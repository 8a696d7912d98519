using System;
using UnityEngine;

public class TrainingManager
{
    // An object that a training exercise places in the scene.
    [Serializable]
    public class TMAsset
    {
        public string Name;
        public string Prefab;
        public bool AgxPhysics;
        public Vector3 Position;
        public Vector3 Angle;
    }
}
