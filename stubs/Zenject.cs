// Stand-in for Zenject: the container calls an installer makes, [Inject] fields, ticks, and the scene
// context that installs, injects the scene, ticks and disposes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field)]
    public class InjectAttribute : Attribute { }

    public interface ITickable
    {
        void Tick();
    }

    public class BindingBuilder
    {
        internal readonly List<Type> Contracts = new();
        internal Type Concrete;
        internal object Instance;
        internal object[] Arguments = [];
        internal bool Eager;

        public BindingBuilder To<TConcrete>()
        {
            Concrete = typeof(TConcrete);
            return this;
        }

        public BindingBuilder FromInstance(object instance)
        {
            Instance = instance;
            return this;
        }

        public BindingBuilder AsSingle() => this;

        public BindingBuilder WithArguments(params object[] arguments)
        {
            Arguments = arguments;
            return this;
        }

        public void NonLazy() => Eager = true;
    }

    public class DiContainer
    {
        internal readonly List<BindingBuilder> Bindings = new();

        public BindingBuilder Bind<TContract>() => Add(typeof(TContract));

        public BindingBuilder BindInterfacesAndSelfTo<T>()
        {
            var binding = Add(typeof(T));
            binding.Contracts.AddRange(typeof(T).GetInterfaces());
            return binding;
        }

        private BindingBuilder Add(Type type)
        {
            var binding = new BindingBuilder { Concrete = type };
            binding.Contracts.Add(type);
            Bindings.Add(binding);
            return binding;
        }

        public object Resolve(Type contract) =>
            Instantiate(Bindings.FirstOrDefault(b => b.Contracts.Contains(contract))
                ?? throw new InvalidOperationException($"Unable to resolve '{contract}'"));

        internal List<T> ResolveAll<T>() => Bindings.Where(b => b.Contracts.Contains(typeof(T))).Select(b => (T)Instantiate(b)).ToList();

        // A constructor parameter takes the first unused argument of its type, else a binding.
        internal object Instantiate(BindingBuilder binding)
        {
            if (binding.Instance != null) return binding.Instance;
            var constructor = binding.Concrete.GetConstructors()[0];
            var unused = binding.Arguments.ToList();
            var values = constructor.GetParameters().Select(p =>
            {
                var argument = unused.FirstOrDefault(p.ParameterType.IsInstanceOfType);
                return argument != null && unused.Remove(argument) ? argument : Resolve(p.ParameterType);
            }).ToArray();
            return binding.Instance = constructor.Invoke(values);
        }

        public void Inject(object target)
        {
            for (var type = target.GetType(); type != null; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.IsDefined(typeof(InjectAttribute))) field.SetValue(target, Resolve(field.FieldType));
        }
    }

    public class MonoInstaller : MonoBehaviour
    {
        public DiContainer Container { get; internal set; }

        public virtual void InstallBindings() { }
    }

    public class SceneContext : MonoBehaviour
    {
        private readonly DiContainer _container = new();
        private List<ITickable> _tickables = new();
        private List<IDisposable> _disposables = new();
        public List<MonoInstaller> Installers = new();

        private void Awake()
        {
            foreach (var installer in Installers)
            {
                installer.Container = _container;
                installer.InstallBindings();
            }
            _disposables = _container.ResolveAll<IDisposable>();
            _tickables = _container.ResolveAll<ITickable>();
            foreach (var binding in _container.Bindings.Where(b => b.Eager)) _container.Instantiate(binding);
            foreach (var behaviour in PlayerLoop.Scene.SelectMany(g => g._components).OfType<MonoBehaviour>()) _container.Inject(behaviour);
            PlayerLoop.Ticks += Tick;
        }

        private void Tick()
        {
            foreach (var tickable in _tickables) PlayerLoop.Guard(tickable.Tick);
        }

        private void OnDestroy()
        {
            PlayerLoop.Ticks -= Tick;
            foreach (var disposable in _disposables) disposable.Dispose();
        }
    }
}
