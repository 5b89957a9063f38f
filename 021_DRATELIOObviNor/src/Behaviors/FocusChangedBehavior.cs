/*
 * Reports focus changes on a UI element to a view-model receiver bound through a dependency
 * property. OnAttached subscribes the focus handlers and OnDetaching removes them. Each handler
 * passes true for gained focus or false for lost focus. GotFocus and LostFocus bubble, so focus
 * moving into or out of a descendant also reaches the receiver.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using DRATELIO.GuiViewModels.Interface;

namespace DRATELIO.ObviNor.Behaviors
{
    public class FocusChangedBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// The default is null, and both handlers skip the call while no receiver is bound.
        /// </summary>
        public static readonly DependencyProperty FocusChangedReceiverProperty = DependencyProperty.Register(
            "FocusChangedReceiver", typeof(IFocusChangedReceiver), typeof(FocusChangedBehavior), new FrameworkPropertyMetadata(null));

        public IFocusChangedReceiver FocusChangedReceiver
        {
            get => (IFocusChangedReceiver)GetValue(FocusChangedReceiverProperty);
            set => SetValue(FocusChangedReceiverProperty, value);
        }

        protected override void OnAttached()
        {
            AssociatedObject.GotFocus += OnGotFocus;
            AssociatedObject.LostFocus += OnLostFocus;
        }

        /// <summary>
        /// Removes exactly the handlers added in OnAttached, so the element stops calling this
        /// behavior.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.GotFocus -= OnGotFocus;
            AssociatedObject.LostFocus -= OnLostFocus;
        }

        private void OnGotFocus(object sender, RoutedEventArgs args)
        {
            FocusChangedReceiver?.OnFocusChanged(true);
        }

        private void OnLostFocus(object sender, RoutedEventArgs args)
        {
            FocusChangedReceiver?.OnFocusChanged(false);
        }
    }
}
