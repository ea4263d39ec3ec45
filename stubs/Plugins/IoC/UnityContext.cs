// Stand-in for the IoC container plug-in's Unity side: the scene context that builds the context root, and injection of MonoBehaviours.
using System;
using IoC;
using UnityEngine;

public class UnityContext<T> : MonoBehaviour where T : IContextRoot, new()
{
    protected virtual void Awake()
    {
        MonoInjection.Container = new T().container;
    }
}

public static class MonoInjection
{
    // The running context's container; set when a container is made and by UnityContext.Awake. Tests set it to null to reset.
    public static IContainer Container { get; set; }

    public static void Inject(this MonoBehaviour behaviour)
    {
        Container.Inject(behaviour);
    }
}

public class MonoBehaviourFactory : IMonoBehaviourFactory
{
    [Inject]
    public IContainer Container { private get; set; }

    public T Build<T>(Func<T> create)
    {
        T behaviour = create();
        Container.Inject(behaviour);
        return behaviour;
    }
}
