// Stand-in for the IoC container plug-in: bindings to single shared instances, [Inject] property filling and OnInject.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace IoC
{
    [AttributeUsage(AttributeTargets.Property)]
    public class InjectAttribute : Attribute
    {
    }

    public interface IInitialize
    {
        void OnInject();
    }

    public interface IContainer
    {
        Binding<T> Bind<T>();
        T Build<T>();
        void Inject<T>(T obj);
    }

    public interface IMonoBehaviourFactory
    {
        T Build<T>(Func<T> create);
    }

    public class Binding<T>
    {
        private readonly UnityContainer container;

        internal Binding(UnityContainer container)
        {
            this.container = container;
        }

        public void AsSingle()
        {
            container.types[typeof(T)] = typeof(T);
        }

        public void AsSingle<C>() where C : T
        {
            container.types[typeof(T)] = typeof(C);
        }
    }

    // Each bound type maps to a class; each class has one instance, made on first use and shared by every
    // binding (and every [Inject] of the class itself) that leads to it. An unbound class is made the same way;
    // an unbound interface or abstract class resolves to null.
    public class UnityContainer : IContainer
    {
        internal readonly Dictionary<Type, Type> types = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, object> singles = new Dictionary<Type, object>();

        public UnityContainer()
        {
            types[typeof(IContainer)] = typeof(UnityContainer);
            singles[typeof(UnityContainer)] = this;
            MonoInjection.Container = this;
        }

        public Binding<T> Bind<T>()
        {
            return new Binding<T>(this);
        }

        public T Build<T>()
        {
            return (T)Resolve(typeof(T));
        }

        public void Inject<T>(T obj)
        {
            if (obj == null)
                return;
            Fill(obj);
            var init = obj as IInitialize;
            if (init != null)
                init.OnInject();
        }

        private object Resolve(Type type)
        {
            Type impl;
            if (!types.TryGetValue(type, out impl))
                impl = type;
            object single;
            if (singles.TryGetValue(impl, out single))
                return single;
            if (impl.IsInterface || impl.IsAbstract)
                return null;
            single = Activator.CreateInstance(impl, true);
            singles[impl] = single;
            Inject(single);
            return single;
        }

        private void Fill(object obj)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            for (var t = obj.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (var p in t.GetProperties(flags | BindingFlags.DeclaredOnly))
                {
                    var set = p.GetSetMethod(true);
                    if (set != null && p.IsDefined(typeof(InjectAttribute), true))
                        set.Invoke(obj, new[] { Resolve(p.PropertyType) });
                }
            }
        }
    }
}
