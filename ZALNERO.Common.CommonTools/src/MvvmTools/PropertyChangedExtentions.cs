/*
 * Subscribes to one property of an INotifyPropertyChanged source, named by a lambda such as
 * () => IsConnected. The handler runs after each change notification for that property (or for
 * all properties), and once at subscription when invokeNow is set.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;

namespace ZALNERO.Common.CommonTools.MvvmTools
{
    public static class PropertyChangedExtentions
    {
        /// <summary>
        /// Runs handler with the property's current value.
        /// </summary>
        public static void Subscribe<T>(this INotifyPropertyChanged source, Expression<Func<T>> property, Action<T> handler, bool invokeNow)
        {
            string name = ((MemberExpression)property.Body).Member.Name;
            Func<T> getValue = property.Compile();
            source.PropertyChanged += (sender, e) =>
            {
                if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                    handler(getValue());
            };
            if (invokeNow)
                handler(getValue());
        }

        /// <summary>
        /// Runs handler only when the property's current value equals value.
        /// </summary>
        public static void Subscribe<T>(this INotifyPropertyChanged source, Expression<Func<T>> property, T value, Action handler, bool invokeNow)
        {
            source.Subscribe(property, current =>
            {
                if (Equals(current, value))
                    handler();
            }, invokeNow);
        }
    }
}
