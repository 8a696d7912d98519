// Stand-in for AGX Dynamics for Unity (AGXUnity.ElementaryConstraint): a controller component of a
// constraint; Enable is the component's enabled state.
namespace AGXUnity
{
    public class ElementaryConstraint : ScriptComponent
    {
        public bool Enable
        {
            get => enabled;
            set => enabled = value;
        }
    }
}
