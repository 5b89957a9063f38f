/*
 * Base of a driver's component factory: one Unity container holding the driver's private types
 * (its own plumbing) and its public types (what it hands out through GetInterface and
 * CreateMeasurement). Single types live once per factory, multi types are created on each resolve.
 * The resolver overrides given to the constructor apply to every resolve.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Unity;
using Unity.Lifetime;
using Unity.Resolution;
using ZALNERO.Common.CommonTools;

namespace Seldavex.Common.DependencyInjectionTools
{
    public abstract class HardwareFactory
    {
        private readonly ResolverOverride[] overrides;
        private readonly HashSet<Type> privateTypes = new HashSet<Type>();
        private readonly HashSet<Type> publicTypes = new HashSet<Type>();
        private readonly List<Type> singleTypes = new List<Type>();

        protected HardwareFactory(params ResolverOverride[] overrides)
        {
            this.overrides = overrides;
            UnityContainer = new UnityContainer();
        }

        public IUnityContainer UnityContainer { get; }

        protected void RegisterPrivateTypes(ITypeMaps typeMaps) => Register(typeMaps, privateTypes);

        protected void RegisterPublicTypes(ITypeMaps typeMaps) => Register(typeMaps, publicTypes);

        protected void RegisterInstance<T>(T instance) => UnityContainer.RegisterInstance(instance);

        /// <summary>
        /// Lets constructors that take a T get null.
        /// </summary>
        protected void RegisterNull<T>() where T : class => UnityContainer.RegisterFactory<T>(_ => null);

        /// <summary>
        /// Creates every single type now, so that those that listen to the device from their
        /// constructor do so before the first connection.
        /// </summary>
        protected void CreateSingleTypes()
        {
            foreach (var type in singleTypes.Distinct())
                UnityContainer.Resolve(type, overrides);
        }

        public T Resolve<T>() => UnityContainer.Resolve<T>(overrides);

        /// <summary>
        /// Resolves a private type; any other type gives default(T).
        /// </summary>
        public T PrivateResolve<T>() => privateTypes.Contains(typeof(T)) ? Resolve<T>() : default(T);

        /// <summary>
        /// Resolves a public type; any other type gives default(T).
        /// </summary>
        public T PublicResolve<T>() => publicTypes.Contains(typeof(T)) ? Resolve<T>() : default(T);

        private void Register(ITypeMaps typeMaps, HashSet<Type> types)
        {
            foreach (var map in typeMaps.GetSingleTypes())
            {
                UnityContainer.RegisterType(map.From, map.To, new ContainerControlledLifetimeManager());
                types.Add(map.From);
                singleTypes.Add(map.From);
            }

            foreach (var map in typeMaps.GetMultiTypes())
            {
                UnityContainer.RegisterType(map.From, map.To, new TransientLifetimeManager());
                types.Add(map.From);
            }
        }
    }
}
