// Stand-in for AGX Dynamics for Unity (AGXUnity.SeparationData): what a separation callback receives (the
// project reads nothing of it).
namespace AGXUnity
{
    public struct SeparationData
    {
    }
}
