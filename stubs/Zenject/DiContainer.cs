// Stand-in for Zenject (Zenject.DiContainer): a small working container. Bindings are made lazily, on the
// first resolve; a contract is resolved through the one binding that names it (the container itself is bound
// to DiContainer); an unbound type is not made. Injection fills the [Inject]
// fields and properties, then calls the [Inject] methods, base class first, whatever their access.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ModestTree;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Zenject
{
    public class DiContainer
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        private readonly List<Binding> _bindings = new List<Binding>();
        private readonly Dictionary<Type, object> _singletons = new Dictionary<Type, object>();

        public DiContainer()
        {
            Bind<DiContainer>().FromInstance(this);
        }

        public ConcreteBinder<TContract> Bind<TContract>()
        {
            return new ConcreteBinder<TContract>(AddBinding(typeof(TContract), typeof(TContract)));
        }

        public FromBinder BindInterfacesTo<T>()
        {
            return new FromBinder(AddBinding(typeof(T), typeof(T).GetInterfaces()));
        }

        public FactoryBinder<TParam1, TParam2, TContract> BindIFactory<TParam1, TParam2, TContract>()
        {
            return new FactoryBinder<TParam1, TParam2, TContract>(AddBinding(null, typeof(IFactory<TParam1, TParam2, TContract>)));
        }

        public T Resolve<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public object Resolve(Type contract)
        {
            // A failed resolve, with nothing bound to the type or with several bindings matching
            // it, throws InvalidOperationException through Assert here, where Zenject throws its
            // ZenjectException.
            List<Binding> found = _bindings.FindAll(b => b.Contracts.Contains(contract));
            Assert.That(found.Count > 0, $"Unable to resolve {contract}: nothing is bound to it");
            Assert.That(found.Count == 1, $"Unable to resolve {contract}: {found.Count} bindings match it");
            return Provide(found[0]);
        }

        public void Inject(object injectable)
        {
            List<Type> chain = new List<Type>();
            for (Type type = injectable.GetType(); type != null && type != typeof(object); type = type.BaseType)
            {
                chain.Insert(0, type);
            }
            foreach (Type type in chain)
            {
                foreach (FieldInfo field in type.GetFields(Members))
                {
                    InjectAttribute inject = field.GetCustomAttribute<InjectAttribute>();
                    if (inject != null && TryResolveMember(field.FieldType, inject, out object value))
                    {
                        field.SetValue(injectable, value);
                    }
                }
                foreach (PropertyInfo property in type.GetProperties(Members))
                {
                    InjectAttribute inject = property.GetCustomAttribute<InjectAttribute>();
                    if (inject != null && TryResolveMember(property.PropertyType, inject, out object value))
                    {
                        property.SetValue(injectable, value);
                    }
                }
            }
            foreach (Type type in chain)
            {
                foreach (MethodInfo method in type.GetMethods(Members))
                {
                    InjectAttribute inject = method.GetCustomAttribute<InjectAttribute>();
                    if (inject != null)
                    {
                        method.Invoke(injectable, method.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
                    }
                }
            }
        }

        // Injects every MonoBehaviour of the GameObject and of its children, active or not.
        public void InjectGameObject(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(behaviour);
            }
        }

        internal void ResolveNonLazy()
        {
            foreach (Binding binding in _bindings.FindAll(b => b.NonLazy))
            {
                Provide(binding);
            }
        }

        private Binding AddBinding(Type concrete, params Type[] contracts)
        {
            Binding binding = new Binding { Concrete = concrete };
            binding.Contracts.AddRange(contracts);
            _bindings.Add(binding);
            return binding;
        }

        private bool TryResolveMember(Type type, InjectAttribute inject, out object value)
        {
            value = inject.Optional && !_bindings.Exists(b => b.Contracts.Contains(type)) ? null : Resolve(type);
            return value != null;
        }

        private object Provide(Binding binding)
        {
            if (binding.Instance != null)
            {
                return binding.Instance;
            }
            Assert.That(binding.Concrete != null, $"Unable to resolve {binding.Contracts[0]}: its factory is not named");
            if (binding.Single && _singletons.TryGetValue(binding.Concrete, out object single))
            {
                return single;
            }
            object made;
            if (binding.OnNewGameObject)
            {
                GameObject gameObject = new GameObject(binding.GameObjectName ?? binding.Concrete.Name);
                if (binding.GroupName != null)
                {
                    gameObject.transform.SetParent(Group(binding.GroupName), false);
                }
                // Awake runs once the object is injected, as it does in Zenject.
                gameObject.SetActive(false);
                made = gameObject.AddComponent(binding.Concrete);
                Remember(binding, made);
                Inject(made);
                gameObject.SetActive(true);
            }
            else
            {
                made = Construct(binding.Concrete);
                Remember(binding, made);
                Inject(made);
            }
            return made;
        }

        private void Remember(Binding binding, object made)
        {
            if (binding.Single)
            {
                _singletons[binding.Concrete] = made;
            }
        }

        private object Construct(Type type)
        {
            Assert.That(!type.IsAbstract && !type.IsInterface, $"Unable to make {type}: it is abstract");
            Assert.That(!typeof(Component).IsAssignableFrom(type), $"Unable to make {type}: a component lives on a GameObject");
            ConstructorInfo[] constructors = type.GetConstructors();
            Assert.That(constructors.Length > 0, $"Unable to make {type}: it has no public constructor");
            ConstructorInfo constructor = constructors.FirstOrDefault(c => c.IsDefined(typeof(InjectAttribute)))
                ?? constructors.OrderByDescending(c => c.GetParameters().Length).First();
            return constructor.Invoke(constructor.GetParameters().Select(p => Resolve(p.ParameterType)).ToArray());
        }

        private static Transform Group(string name)
        {
            GameObject group = SceneManager.GetActiveScene().GetRootGameObjects().FirstOrDefault(g => g.name == name);
            return (group ? group : new GameObject(name)).transform;
        }
    }
}
