// Stand-in for Zenject (Extenject) dependency injection: attributes, lifecycle interfaces and the fluent binding chain.
// Not Zenject's code; written from this game's callers.
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute { public object Id { get; set; } public bool Optional { get; set; } }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectOptionalAttribute : Attribute { public object Id { get; set; } }

    public interface IInitializable { void Initialize(); }
    public interface ITickable { void Tick(); }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message, Exception inner = null) : base(message, inner) { }
    }

    internal enum CreateKind { New, Instance, NewComponentOnNewGameObject, Prefab, PrefabResource, ScriptableObjectResource, Getter }

    // One binding statement: the contracts it exposes, how its value is made and its scope.
    internal sealed class Binding
    {
        public List<Type> Contracts;
        public object Id;
        public Type Concrete;
        public CreateKind Kind = CreateKind.New;
        public object Source;                       // the instance, the prefab or the resource path
        public Func<DiContainer, object> Getter;
        public bool Single, NonLazy;
    }

    public class NonLazyBinder
    {
        internal readonly Binding Binding;
        internal NonLazyBinder(Binding binding) { Binding = binding; }
        // The value is made right after the context's install instead of on first use.
        public void NonLazy() { Binding.NonLazy = true; }
    }

    public class ScopeBinder : NonLazyBinder
    {
        internal ScopeBinder(Binding binding) : base(binding) { }
        // One instance per concrete type per container, shared by every contract bound to it.
        public NonLazyBinder AsSingle() { Binding.Single = true; return this; }
        public NonLazyBinder AsTransient() { Binding.Single = false; return this; }
    }

    public class FromBinder<TContract> : ScopeBinder
    {
        internal FromBinder(Binding binding) : base(binding) { }

        public ScopeBinder FromComponentInNewPrefab(Object prefab) => Set(CreateKind.Prefab, prefab);
        public ScopeBinder FromComponentInNewPrefabResource(string resourcePath) => Set(CreateKind.PrefabResource, resourcePath);
        public ScopeBinder FromScriptableObjectResource(string resourcePath) => Set(CreateKind.ScriptableObjectResource, resourcePath);
        public ScopeBinder FromNewComponentOnNewGameObject() => Set(CreateKind.NewComponentOnNewGameObject, null);

        public ScopeBinder FromInstance(TContract instance)
        {
            if (instance != null) Binding.Concrete = instance.GetType();
            return Set(CreateKind.Instance, instance);
        }

        public ScopeBinder FromResolveGetter<TObj>(Func<TObj, TContract> method)
        {
            Binding.Getter = c => method(c.Resolve<TObj>());
            return Set(CreateKind.Getter, null);
        }

        ScopeBinder Set(CreateKind kind, object source)
        {
            Binding.Kind = kind;
            Binding.Source = source;
            return this;
        }
    }

    public class ConcreteBinder<TContract> : FromBinder<TContract>
    {
        internal ConcreteBinder(Binding binding) : base(binding) { }

        public FromBinder<TConcrete> To<TConcrete>() where TConcrete : TContract
        {
            Binding.Concrete = typeof(TConcrete);
            return new FromBinder<TConcrete>(Binding);
        }

        // Only injection points asking for this id ([Inject(Id = ...)]) get this binding.
        public ConcreteBinder<TContract> WithId(object id) { Binding.Id = id; return this; }
    }
}
