// Stand-in for AGX Dynamics for Unity (AGXUnity.CollisionGroupEntry): a collision group's tag.
namespace AGXUnity
{
    public class CollisionGroupEntry
    {
        public string Tag { get; set; }
    }
}
