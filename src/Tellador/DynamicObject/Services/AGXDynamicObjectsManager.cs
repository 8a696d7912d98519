/*
 * A MonoBehaviour and its interface, both declared with no members.
 */
using UnityEngine;

namespace Tellador.DynamicObject.Services
{
    public interface IAGXDynamicObjectsManager
    {
    }

    public class AGXDynamicObjectsManager : MonoBehaviour, IAGXDynamicObjectsManager
    {
    }
}
