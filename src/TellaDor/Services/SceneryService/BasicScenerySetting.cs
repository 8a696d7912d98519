using UnityEngine;

namespace TellaDor.Services.SceneryService
{
    public class BasicScenerySetting
    {
        // The grounds that vehicles may drive on without being offroad.
        public PhysicMaterial[] allowedGrounds = new PhysicMaterial[0];
    }
}
