// Part of the Zenject replacement (no public Zenject type): one binding of a DiContainer, as its bind chain set it.
using System;
using System.Collections.Generic;

namespace Zenject
{
    internal class Binding
    {
        public readonly List<Type> Contracts = new List<Type>();

        // The type made for the contracts; null until a factory binding names its factory.
        public Type Concrete;

        public object Instance;

        public bool Single;

        public bool OnNewGameObject;

        public string GameObjectName;

        public string GroupName;

        public bool NonLazy;
    }
}
