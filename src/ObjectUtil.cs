// Null tests that also see a destroyed UnityEngine.Object as null, as Unity's own == does.
public static class ObjectUtil
{
    public static bool IsNull(this object obj)
    {
        return obj == null || (obj is UnityEngine.Object unityObject && !unityObject);
    }

    public static bool IsNotNull(this object obj)
    {
        return !IsNull(obj);
    }
}
