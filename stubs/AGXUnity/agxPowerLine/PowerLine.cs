// Stand-in for AGX Dynamics (agxPowerLine.PowerLine): the container of a drive train (the project only
// holds one).
namespace agxPowerLine
{
    public class PowerLine
    {
    }
}
