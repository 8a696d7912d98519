/*
 * A MonoBehaviour and the interface it implements, both without any members.
 */
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    public interface ICargoIsTranslatedCheckingDistance
    {
    }

    public class CargoIsTranslatedCheckingDistance : MonoBehaviour, ICargoIsTranslatedCheckingDistance
    {
    }
}
