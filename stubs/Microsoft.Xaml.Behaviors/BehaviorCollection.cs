// Replacement for the XAML behaviors library (Microsoft.Xaml.Behaviors): the behaviors of one
// element. Behaviors added to the collection are attached to its element, removed ones detached.
// As a FreezableCollection held by the element, it passes the element's inheritance context (and
// so its DataContext) on to the behaviors.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace Microsoft.Xaml.Behaviors
{
    public sealed class BehaviorCollection : FreezableCollection<Behavior>
    {
        private readonly List<Behavior> m_attached = new List<Behavior>();

        internal BehaviorCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        public DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject dependencyObject)
        {
            AssociatedObject = dependencyObject;
            Synchronize();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Synchronize();

        /// <summary>
        /// Detaches the behaviors that left the collection and attaches the new ones.
        /// </summary>
        private void Synchronize()
        {
            foreach (Behavior behavior in m_attached.Except(this).ToList())
            {
                behavior.Detach();
                m_attached.Remove(behavior);
            }
            if (AssociatedObject == null)
            {
                return;
            }
            foreach (Behavior behavior in this.Except(m_attached).ToList())
            {
                behavior.Attach(AssociatedObject);
                m_attached.Add(behavior);
            }
        }

        protected override Freezable CreateInstanceCore() => new BehaviorCollection();
    }
}
