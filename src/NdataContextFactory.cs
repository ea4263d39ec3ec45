/*
 * Builds a context with the given constructor, then injects its dependencies from the container
 * before returning it.
 */
using EZData;
using IoC;
using System;

public class NdataContextFactory : INdataContextFactory {


    [Inject]
    public IContainer container
    {
        private get;
        set;
    }

    public M Build<M>(Func<M> constructor) where M : Context {
        M m = constructor();
        this.container.Inject<M>(m);
        return m;
    }

}
