// Stands in for Zenject (dependency injection): a small working container written from what the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Parameter | AttributeTargets.Constructor)]
    public class InjectAttribute : Attribute
    {
        public object Id { get; set; }
    }

    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message) {}
    }

    public class BindingBinder
    {
        internal List<Type> contracts;
        internal object id, instance;
        internal Type concrete;
        internal bool hasInstance, single;

        public BindingBinder WithId(object id) { this.id = id; return this; }
        public BindingBinder To<TConcrete>() { concrete = typeof(TConcrete); return this; }
        public BindingBinder FromInstance(object instance) { this.instance = instance; hasInstance = true; return this; }
        public BindingBinder AsSingle() { single = true; return this; }
        public BindingBinder AsTransient() { single = false; return this; }
    }

    public class DiContainer
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        readonly List<BindingBinder> _bindings = new List<BindingBinder>();
        readonly Dictionary<Type, object> _singles = new Dictionary<Type, object>();

        BindingBinder Add(Type concrete, params Type[] contracts)
        {
            var b = new BindingBinder { contracts = contracts.ToList(), concrete = concrete };
            _bindings.Add(b);
            return b;
        }

        public BindingBinder Bind<T>() { return Add(typeof(T), typeof(T)); }
        public BindingBinder BindInstance<T>(T instance) { return Bind<T>().FromInstance(instance); }
        public BindingBinder BindAllInterfacesAndSelf<T>() { return Add(typeof(T), typeof(T).GetInterfaces().Prepend(typeof(T)).ToArray()); }

        public T Resolve<T>() { return (T)Resolve(typeof(T)); }
        public T ResolveId<T>(object id) { return (T)Resolve(typeof(T), id); }

        public object Resolve(Type type, object id = null)
        {
            // Zenject throws when several bindings match; this stub takes the last one added.
            var b = _bindings.LastOrDefault(x => x.contracts.Contains(type) && Equals(x.id, id));
            if (b == null)
            {
                if (id == null && type == typeof(DiContainer))
                {
                    return this;
                }
                throw new ZenjectException("Unable to resolve type '" + type + "' with id '" + (id ?? "null") + "'");
            }
            if (b.hasInstance)
            {
                return b.instance;
            }
            if (!b.single)
            {
                return Create(b.concrete, null);
            }
            object o;
            return _singles.TryGetValue(b.concrete, out o) ? o : Create(b.concrete, x => _singles[b.concrete] = x);
        }

        public T Instantiate<T>() { return (T)Create(typeof(T), null); }

        object Create(Type type, Action<object> onCreated)
        {
            var ctor = type.GetConstructors(All & ~BindingFlags.DeclaredOnly).OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
            if (ctor == null)
            {
                throw new ZenjectException("No constructor for type '" + type + "'");
            }
            var o = ctor.Invoke(ctor.GetParameters().Select(p => Resolve(p.ParameterType, p.GetCustomAttribute<InjectAttribute>()?.Id)).ToArray());
            onCreated?.Invoke(o);
            Inject(o);
            return o;
        }

        /// <summary>
        /// Only fields and properties are injected; unlike Zenject, methods marked [Inject] are not
        /// called.
        /// </summary>
        public void Inject(object instance)
        {
            for (var t = instance.GetType(); t != null; t = t.BaseType)
            {
                foreach (var f in t.GetFields(All))
                {
                    var a = f.GetCustomAttribute<InjectAttribute>();
                    if (a != null) f.SetValue(instance, Resolve(f.FieldType, a.Id));
                }
                foreach (var p in t.GetProperties(All))
                {
                    var a = p.GetCustomAttribute<InjectAttribute>();
                    if (a != null) p.GetSetMethod(true).Invoke(instance, new[] { Resolve(p.PropertyType, a.Id) });
                }
            }
        }

        public void InjectGameObject(GameObject go)
        {
            foreach (var c in go.GetComponentsInChildren<MonoBehaviour>(true))
            {
                Inject(c);
            }
        }

        public GameObject InstantiatePrefab(UnityEngine.Object prefab)
        {
            var go = UnityEngine.Object.CloneWithoutAwake(prefab as GameObject ?? ((Component)prefab).gameObject);
            InjectGameObject(go);
            UnityEngine.Object.SendAwake(go);
            return go;
        }
    }

    public class MonoInstaller : MonoBehaviour
    {
        [Inject] protected DiContainer Container { get; private set; }
        public virtual void InstallBindings() {}
    }

    public class MonoInstaller<TDerived> : MonoInstaller {}

    public class ScriptableObjectInstaller : ScriptableObject
    {
        [Inject] protected DiContainer Container { get; private set; }
        public virtual void InstallBindings() {}
    }

    public class ScriptableObjectInstaller<TDerived> : ScriptableObjectInstaller {}
}
