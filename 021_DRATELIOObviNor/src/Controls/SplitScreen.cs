/*
 * Shows a main content area with an optional bottom panel under a resize splitter. The template
 * supplies a grid named PART_MainGrid and a splitter named PART_GridSplitter, and OnApplyTemplate
 * stores both in fields. The bottom panel comes from the BottomControl property. ShowBottomControl
 * and HideBottomControl switch the bottom grid row, the splitter and that panel together. This
 * only works after the template has been applied and BottomControl has been set.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using DRATELIO.ViewModelsLib.Commands;
using System.Windows.Media.Animation;
using DRATELIO.TranslationLib;
using DRATELIO.ObviNor.Class;

namespace DRATELIO.ObviNor.Controls
{
    /// <summary>
    /// Child elements written in XAML become Content, the upper area; the bottom panel is supplied
    /// separately through BottomControl.
    /// </summary>
    [ContentProperty("Content")]
    public class SplitScreen : ContentControl
    {
        // ----- DependencyProperties -----
        /// <summary>
        /// The FrameworkElement that is going to be embedded 
        /// </summary>
        public static readonly DependencyProperty BottomControlProperty = DependencyProperty.Register("BottomControl", typeof(FrameworkElement), typeof(SplitScreen), new FrameworkPropertyMetadata(null));
        /// <summary>
        /// Gets or sets the Bottom Control.
        /// </summary>
        /// <value>The Bottom Control.</value>
        public FrameworkElement BottomControl
        {
            get { return (FrameworkElement)GetValue(BottomControlProperty); }
            set { SetValue(BottomControlProperty, value); }
        }
        // ----- CTORs -----
        /// <summary>
        /// Initializes the <see cref="SplitScreen"/> class.
        /// </summary>
        static SplitScreen()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(SplitScreen), new FrameworkPropertyMetadata(typeof(SplitScreen)));
        }

        // ----- Protected Fields -----
        protected Grid MainGrid;
        protected GridSplitter GridSplitter;

        // ----- Constants -----
        internal const double MinimumBottomRowHeight = 80.0;

        // ----- Methods -----
        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // The `as` casts give null when the template lacks a part of that name or type, and
            // ShowBottomControl or HideBottomControl would then throw a NullReferenceException.
            MainGrid = GetTemplateChild("PART_MainGrid") as Grid;
            GridSplitter = GetTemplateChild("PART_GridSplitter") as GridSplitter;
        }

        /// <summary>
        /// This method shows the bottom row of the grid, on which the BottomControl will be shown
        /// </summary>
        protected virtual void ShowBottomControl()
        {
            // The grid needs at least two row definitions, and row 1 is the bottom row. A
            // MinHeight of 80 stops the splitter from dragging the bottom row smaller than 80
            // units while it is shown.
            MainGrid.RowDefinitions[1].MinHeight = MinimumBottomRowHeight;
            GridSplitter.Visibility = Visibility.Visible;

            BottomControl.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// This method hides the bottom row of the grid, on which the BottomControl will be shown
        /// </summary>
        protected virtual void HideBottomControl()
        {
            // Resetting MinHeight to 0 removes the 80-unit floor, so the row no longer holds space
            // for the hidden panel.
            MainGrid.RowDefinitions[1].MinHeight = 0.0;
            GridSplitter.Visibility = Visibility.Collapsed;

            BottomControl.Visibility = Visibility.Collapsed;
        }
    }
}
