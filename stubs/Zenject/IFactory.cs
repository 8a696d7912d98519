// Stand-in for Zenject (Zenject.IFactory<TParam1, TParam2, TValue>): a factory bound with
// DiContainer.BindIFactory<TParam1, TParam2, TValue>().FromFactory<TFactory>().
namespace Zenject
{
    public interface IFactory<TParam1, TParam2, TValue>
    {
        TValue Create(TParam1 param1, TParam2 param2);
    }
}
