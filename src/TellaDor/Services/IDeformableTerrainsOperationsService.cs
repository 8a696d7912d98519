/*
 * Contract for reaching the scene's deformable terrains and height fields, and the cargo manager
 * that reports unloaded amounts.
 */
using System.Collections.Generic;
using AGXUnity.Collide;
using AGXUnity.Model;

namespace TellaDor.Services
{
    public interface IDeformableTerrainsOperationsService : IService
    {
        List<DeformableTerrain> GetDeformableTerrains();
        List<HeightField> GetHeightFields();
        ISceneryCargoManager GetSceneryCargoManager();
    }
}
