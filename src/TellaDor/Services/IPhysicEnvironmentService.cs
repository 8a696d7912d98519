/*
 * Applies tyre grip to the user vehicle from a named tyre-pressure type.
 */
namespace TellaDor.Services
{
    public interface IPhysicEnvironmentService
    {
        void UpdatePhysicMaterialWithPressureTire(string tirePressureType);
    }
}
