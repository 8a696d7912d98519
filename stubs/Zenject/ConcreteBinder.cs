// Stand-in for Zenject's bind chain (Zenject's ConcreteIdBinderGeneric<TContract>): Bind<TContract>(), made
// as TContract itself unless To names another type.
namespace Zenject
{
    public class ConcreteBinder<TContract> : FromBinder
    {
        internal ConcreteBinder(Binding binding) : base(binding)
        {
        }

        public FromBinder To<TConcrete>() where TConcrete : TContract
        {
            _binding.Concrete = typeof(TConcrete);
            return this;
        }
    }
}
