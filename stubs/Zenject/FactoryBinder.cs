// Stand-in for Zenject's bind chain (Zenject's FactoryToChoiceIdBinder): BindIFactory<TParam1, TParam2, TContract>(),
// served by one factory object that the container makes and injects.
namespace Zenject
{
    public class FactoryBinder<TParam1, TParam2, TContract>
    {
        private readonly Binding _binding;

        internal FactoryBinder(Binding binding)
        {
            _binding = binding;
        }

        public FromBinder FromFactory<TFactory>() where TFactory : IFactory<TParam1, TParam2, TContract>
        {
            _binding.Concrete = typeof(TFactory);
            _binding.Single = true;
            return new FromBinder(_binding);
        }
    }
}
