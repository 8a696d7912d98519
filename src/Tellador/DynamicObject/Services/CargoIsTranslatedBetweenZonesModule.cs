/*
 * A MonoBehaviour and the interface it implements, both declared with no members at all.
 */
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    public interface ICargoIsTranslatedBetweenZonesModule
    {
    }

    public class CargoIsTranslatedBetweenZonesModule : MonoBehaviour, ICargoIsTranslatedBetweenZonesModule
    {
    }
}
