/*
 * An interface and its implementing class, both declared with no members.
 */
namespace TellaDor.Services.Orchestrator.Plugins.AlgorixPlugin
{
    public interface IAlgoryxSimulationPlugin
    {
    }

    public class AlgoryxSimulationPlugin : IAlgoryxSimulationPlugin
    {
    }
}
