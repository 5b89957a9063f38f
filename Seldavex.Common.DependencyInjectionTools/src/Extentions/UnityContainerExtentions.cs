/*
 * Registrations for the span of one resolve, and a single type whose constructor arguments are only
 * computed when it is first resolved.
 */
using System;
using System.Linq;
using Unity;
using Unity.Lifetime;

namespace Seldavex.Common.DependencyInjectionTools.Extentions
{
    public static class UnityContainerExtentions
    {
        /// <summary>
        /// Registers instance as the T of every resolve until the returned handle is disposed.
        /// </summary>
        public static IDisposable RegisterTemporary<T>(this IUnityContainer container, T instance)
        {
            container.RegisterInstance(instance);
            return new Registration(() => container.RegisterType<T>(new TransientLifetimeManager()));
        }

        /// <summary>
        /// Makes every resolve share one T until the returned handle is disposed; afterwards each
        /// resolve gets a new one again.
        /// </summary>
        public static IDisposable RegisterTemporary<T>(this IUnityContainer container)
        {
            container.RegisterType<T>(new ContainerControlledLifetimeManager());
            return new Registration(() => container.RegisterType<T>(new TransientLifetimeManager()));
        }

        public static void RegisterSingleTypeAndConstructorDelayed<T>(this IUnityContainer container, params Func<object>[] constructorArguments)
        {
            container.RegisterFactory<T>(
                _ => Activator.CreateInstance(typeof(T), constructorArguments.Select(argument => argument()).ToArray()),
                new ContainerControlledLifetimeManager());
        }

        private class Registration : IDisposable
        {
            private Action undo;

            public Registration(Action undo)
            {
                this.undo = undo;
            }

            public void Dispose()
            {
                undo?.Invoke();
                undo = null;
            }
        }
    }
}
