using System;
using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    [Serializable]
    public class BasicScenerySetting
    {
        // The grounds that vehicles may drive on without being offroad.
        public PhysicMaterial[] allowedGrounds = new PhysicMaterial[0];
    }
}
