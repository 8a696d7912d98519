// Stand-in for AGX Dynamics for Unity (AGXUnity.Model.DeformableTerrainShovel): a shovel; the boxes on and
// below it hold the soil it carries.
namespace AGXUnity.Model
{
    public class DeformableTerrainShovel : ScriptComponent
    {
        public agxTerrain.Shovel Native { get; private set; }

        protected override bool Initialize()
        {
            Native = new agxTerrain.Shovel(this);
            return true;
        }
    }
}
