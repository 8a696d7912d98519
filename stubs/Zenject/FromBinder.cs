// Stand-in for Zenject's bind chain (Zenject's FromBinder and scope binders in one): how a binding's object
// is made and whether it is made once.
using ModestTree;

namespace Zenject
{
    public class FromBinder
    {
        private protected readonly Binding _binding;

        internal FromBinder(Binding binding)
        {
            _binding = binding;
        }

        // The object is the given one, whatever the scope.
        public FromBinder FromInstance(object instance)
        {
            Assert.That(_binding.Concrete.IsInstanceOfType(instance), $"FromInstance: {instance} is not a {_binding.Concrete}");
            _binding.Instance = instance;
            return this;
        }

        // The object is a component of its type on a new GameObject, named after the type unless WithGameObjectName.
        public FromBinder FromNewComponentOnNewGameObject()
        {
            _binding.OnNewGameObject = true;
            return this;
        }

        public FromBinder WithGameObjectName(string gameObjectName)
        {
            _binding.GameObjectName = gameObjectName;
            return this;
        }

        // The new GameObject goes under the root GameObject of this name, made if the scene has none.
        public FromBinder UnderTransformGroup(string transformGroupName)
        {
            _binding.GroupName = transformGroupName;
            return this;
        }

        // One object of the concrete type for every binding of it in the container; otherwise one each resolve.
        public FromBinder AsSingle()
        {
            _binding.Single = true;
            return this;
        }

        // The object is made once the scene context has run, not on its first resolve.
        public void NonLazy()
        {
            _binding.NonLazy = true;
        }
    }
}
