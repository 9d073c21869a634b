/*
 * Gives subclasses lazy access to services from the common service locator, caching each resolved
 * instance per object and per type.
 */
using System;
using System.Collections.Generic;
using CommonServiceLocator;

namespace Happy.Primitive
{
    public abstract class ServiceBase
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();
        protected ServiceBase()
        {
        }
        protected TService Service<TService>()
        {
            // The first request for a type goes to ServiceLocator.Current. Later requests on the
            // same object return that cached instance, so a transient registration acts as one
            // shared instance per service object.
            if(!_services.ContainsKey(typeof(TService)))
            {
                _services[typeof(TService)] = ServiceLocator.Current.GetInstance<TService>();
            }
            return (TService)_services[typeof(TService)];
        }
    }
}
