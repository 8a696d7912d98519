using System;
using System.Linq;
using UnityEngine;

namespace Perception
{
    // What the vehicle perceives around it: whether it stands under a roof (a collider tagged Ceiling above it).
    public class VehiclePerceptionController : MonoBehaviour, IVehiclePerceptionController
    {
        public const string CeilingTag = "Ceiling";

        public event Action<bool> OnCeilingChanged;

        public bool UnderCeiling { get; private set; }

        private void FixedUpdate()
        {
            Vector3 position = transform.position;
            bool underCeiling = FindObjectsByType<Collider>(FindObjectsSortMode.None).Any(c => c.tag == CeilingTag && c.bounds.min.y > position.y
                && c.bounds.Contains(new Vector3(position.x, c.bounds.center.y, position.z)));
            if (underCeiling != UnderCeiling)
            {
                UnderCeiling = underCeiling;
                OnCeilingChanged?.Invoke(underCeiling);
            }
        }
    }
}
