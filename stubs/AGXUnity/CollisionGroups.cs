// Stand-in for AGX Dynamics for Unity (AGXUnity.CollisionGroups): the collision groups of a GameObject's shapes.
using System.Collections.Generic;

namespace AGXUnity
{
    public class CollisionGroups : ScriptComponent
    {
        public List<CollisionGroupEntry> Groups { get; } = new List<CollisionGroupEntry>();
    }
}
