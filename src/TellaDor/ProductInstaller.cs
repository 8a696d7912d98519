using Zenject;

namespace TellaDor
{
    /// <summary>
    /// Base of the products' installers, beside the framework's JALTALORMonoInstaller in the scene context.
    /// </summary>
    public abstract class ProductInstaller : MonoInstaller
    {
    }
}
