// Stand-in for AGX Dynamics for Unity (AGXUnity.Simulation): the scene's simulation; each FixedUpdate is
// one step: pre-step callbacks, driven constraints move, contacts are found, post-step callbacks.
using System.Collections.Generic;
using agx.Physics;
using AGXUnity.Model;
using UnityEngine;

namespace AGXUnity
{
    public class Simulation : UniqueGameObject<Simulation>
    {
        public StepCallbackFunctions StepCallbacks { get; } = new StepCallbackFunctions();

        public ContactEventHandler ContactCallbacks { get; } = new ContactEventHandler();

        public agxSDK.Simulation Native { get; } = new agxSDK.Simulation();

        private void FixedUpdate()
        {
            StepCallbacks.PreStepForward?.Invoke();
            // Only constraints move in this stub; bodies are not integrated, unlike AGX, which
            // solves the whole system each step.
            foreach (Constraint constraint in FindObjectsByType<Constraint>(FindObjectsSortMode.None))
                constraint.Step(Time.fixedDeltaTime);
            List<GranularBodyPtr> particles = new List<GranularBodyPtr>();
            foreach (DeformableTerrain terrain in FindObjectsByType<DeformableTerrain>(FindObjectsSortMode.None))
                if (terrain.Native != null)
                    particles.AddRange(terrain.Native.getSoilSimulationInterface().getGranularBodySystem().getParticles());
            Native.getSpace().FindContacts(particles);
            ContactCallbacks.FindContacts();
            StepCallbacks.PostStepForward?.Invoke();
        }
    }
}
