using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.GeneralViewLib.MeasurementViews;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ObviNor.Behaviors;
using DRATELIO.ObviNor.Class;

namespace DRATELIO.GeneralViewLib.ViewModes
{
    /// <summary>
    /// Base class for views that contain a ControllerView for contextual operations (typically measurement and fitting).
    /// </summary>
    public class BaseView : UserControl
    {
        private readonly Action m_focusAction;

        private readonly FocusChangedBehavior m_focusChangedBehavior = new FocusChangedBehavior();
        private readonly InputBehavior m_inputBehavior = new InputBehavior();


        protected BaseView()
        {
            m_focusAction = () => { ControllerView.Focus(); };

            Loaded += (sender, args) =>
            {
                ControllerContext = TryFindResource("ControllerContext") as AudiometerControllerContext;
                ControllerViewContent = CreateOrUpdateController();
            };

            Unloaded += (sender, args) =>
            {
                ControllerViewContent = null;
                ControllerContext = null;
            };

            DataContextChanged += OnDataContextChanged;
        }

        protected TestDataViewModel ViewModel => DataContext as TestDataViewModel;
        private BehaviorCollection Behaviors => Interaction.GetBehaviors(this);

        private ControllerView ControllerView { get; set; }
        private ControllerBase ControllerViewContent
        {
            get => ControllerView?.Content as ControllerBase;
            set
            {
                //Controllers are encapsulated Page UI elements, but cannot  be modified from their encapsulating views, so do that now if required
                if (value == null)
                {
                    (ControllerView.Content as IDisposable)?.Dispose();
                }
                ControllerView.Content = value;
            }
        }
        private IControllerContext  ControllerContext { get; set; }

        /// Get the active views of the controller (which provide the contextual view model).
        private Func<IEnumerable<FrameworkElement>> ActiveViewProvider => ControllerContext?.ActiveViewEnumerator;
        /// Get the contextual view model of an active views (which is used to populate the controller).
        private Func<FrameworkElement, object> ActiveViewModelProvider => ControllerContext?.ActiveViewModelExtractor;
        /// Get a new instance of a controller (for manual measurement or fitting). Not for modifying the existing instance, because styles are not applied a second time.
        private Func<IInterfaceProvider, ControllerBase> ControllerCreator => ControllerContext?.ControllerCreator;

        protected override void OnInitialized(EventArgs e)
        {
            base.OnInitialized(e);

            //Find the encapsulated controller view for later replacement of its content
            ControllerView = FindName("PART_ControllerView") as ControllerView;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            //Add behaviors here so that any user-defined behaviors that are to be added in OnInitialized() are unaffected.
            if (!Behaviors.Contains(m_focusChangedBehavior))
            {
                Behaviors.Add(m_focusChangedBehavior);
            }

            if (!Behaviors.Contains(m_inputBehavior))
            {
                Behaviors.Add(m_inputBehavior);
            }
        }

        protected virtual void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (null == ViewModel)
            {
                return;
            }

            UpdateControllerViewContent();
        }

        /// Return the controller that serves the given controller view.
        private ControllerBase CreateOrUpdateController()
        {
            var controller = GetOrCreateController();
            if (null != controller)
            {
                UpdateBehaviorReceiver(controller);

                //Delegate the focus to the attached ControllerView (hence, the delegation from ControllerView to the StablelValueControl)
                controller.FocusRequested -= OnFocusRequested;
                controller.FocusRequested += OnFocusRequested;

                ActiveViewProvider?.Invoke().ForEach(v =>
                {
                    v.DataContextChanged -= OnActiveViewDataContextChanged;
                    controller.AddOrReplaceViewModel(ActiveViewModelProvider?.Invoke(v));
                    v.DataContextChanged += OnActiveViewDataContextChanged;
                });

                return controller;
            }

            return null;
        }

        private ControllerBase GetOrCreateController()
        {
            var controller = ControllerViewContent;
            if (null == controller)
            {
                controller = ControllerCreator?.Invoke(ViewModel.DeviceViewModel);
            }
            return controller;
        }

        private void OnActiveViewDataContextChanged(object sender, DependencyPropertyChangedEventArgs args) => UpdateControllerViewContent();

        private void UpdateControllerViewContent() => ControllerViewContent = ViewModel.DeviceViewModel.SupportsActiveMeasurements ? CreateOrUpdateController() : null;

        private void UpdateBehaviorReceiver(ControllerBase controller)
        {
            if (controller is IFocusChangedReceiver focusReceiver)
            {
                m_focusChangedBehavior.FocusChangedReceiver = focusReceiver;
            }

            if (controller is IInputReceiver inputReceiver)
            {
                m_inputBehavior.InputReceiver = inputReceiver;
            }
        }

        private void OnFocusRequested() => m_focusAction.SafeInvoke();
    }
}
