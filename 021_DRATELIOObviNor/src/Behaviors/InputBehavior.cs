/*
 * Passes key-up, key-down and mouse-wheel input from a UI element to a view-model receiver bound
 * through a dependency property. OnAttached subscribes all three handlers and OnDetaching removes
 * the same three. Each handler forwards the original sender and event arguments unchanged.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Input;
using DRATELIO.GuiViewModels.Interface;

namespace DRATELIO.ObviNor.Behaviors
{
    public class InputBehavior : Behavior<UIElement>
    {
        /// <summary>
        /// The default is null, and input arrives silently dropped until a receiver is bound.
        /// </summary>
        public static readonly DependencyProperty InputReceiverProperty = DependencyProperty.Register(
            "InputReceiver", typeof(IInputReceiver), typeof(InputBehavior), new FrameworkPropertyMetadata(null));

        public IInputReceiver InputReceiver
        {
            get => (IInputReceiver)GetValue(InputReceiverProperty);
            set => SetValue(InputReceiverProperty, value);
        }

        protected override void OnAttached()
        {
            AssociatedObject.KeyUp += OnKeyUp;
            AssociatedObject.KeyDown += OnKeyDown;
            AssociatedObject.MouseWheel += OnMouseWheel;
        }

        /// <summary>
        /// Must unsubscribe the same three handlers OnAttached added, or the element keeps calling
        /// this behavior after detach.
        /// </summary>
        protected override void OnDetaching()
        {
            AssociatedObject.KeyUp -= OnKeyUp;
            AssociatedObject.KeyDown -= OnKeyDown;
            AssociatedObject.MouseWheel -= OnMouseWheel;
        }

        /// <summary>
        /// These routed events bubble, so input aimed at focused descendants also arrives here. The
        /// receiver gets the live arguments and can set Handled to stop further routing.
        /// </summary>
        private void OnKeyUp(object sender, KeyEventArgs args)
        {
            InputReceiver?.OnKeyUp(sender, args);
        }

        private void OnKeyDown(object sender, KeyEventArgs args)
        {
            InputReceiver?.OnKeyDown(sender, args);
        }

        private void OnMouseWheel(object sender, MouseWheelEventArgs args)
        {
            InputReceiver?.OnMouseWheel(sender, args);
        }
    }
}
