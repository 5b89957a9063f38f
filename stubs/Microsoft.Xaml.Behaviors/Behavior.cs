// Replacement for the XAML behaviors library (Microsoft.Xaml.Behaviors, formerly
// System.Windows.Interactivity), which NuGet does not serve here: a behavior is attached to one
// element, gets OnAttached when it joins the element's BehaviorCollection and OnDetaching when it
// leaves it.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior : Animatable
    {
        private readonly Type m_associatedType;
        private DependencyObject m_associatedObject;

        internal Behavior(Type associatedType)
        {
            m_associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject => m_associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == m_associatedObject)
            {
                return;
            }
            if (m_associatedObject != null)
            {
                throw new InvalidOperationException("The behavior is already attached to another element.");
            }
            if (dependencyObject != null && !m_associatedType.IsInstanceOfType(dependencyObject))
            {
                throw new InvalidOperationException($"The behavior can only be attached to a {m_associatedType.Name}.");
            }
            // The library's Behavior also raises its AssociatedObjectChanged event after storing
            // the element and before OnAttached, and again in Detach; this stub has no such event,
            // so nothing else learns of the change.
            m_associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            if (m_associatedObject == null)
            {
                return;
            }
            OnDetaching();
            m_associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
