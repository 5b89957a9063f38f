using System;
using System.Windows;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.Printing
{
    /// <summary>
    /// Contains 2 instances of <see cref="BaseViewModel"/> combined with information
    /// about how to print - horizontal or vertical.
    /// </summary>
    public class PairedBaseViewModel
    {
        /// <summary>
        /// Gets or sets a provider which returns the requested height of a viewmodel depending
        /// on what structural changes to the used layout are applied.
        /// </summary>
        public Func<BaseViewModel, double> DesiredHeightProvider { get; set; } = v => m_renderSizeProvider.GetSize(v).Height;

        private static readonly RenderSizeProvider m_renderSizeProvider = new RenderSizeProvider(null);

        public PairedBaseViewModel(BaseViewModel first, BaseViewModel second)
        {
            First = first;
            Second = second;

            var firstSize = DesiredHeightProvider(first);
            var secondSize = DesiredHeightProvider(second);

            FirstRowHeight = new GridLength(firstSize / (firstSize + secondSize), GridUnitType.Star);
            SecondRowHeight = new GridLength(secondSize / (firstSize + secondSize), GridUnitType.Star);
        }

        /// <summary>
        /// Get the first view model to print.
        /// </summary>
        public BaseViewModel First { get; }

        /// <summary>
        /// Get the second view model to print.
        /// </summary>
        public BaseViewModel Second { get; }

        /// <summary>
        /// Gets the height to use for the first row.
        /// </summary>
        public GridLength FirstRowHeight { get; }

        /// <summary>
        /// Gets the height to use for the second row.
        /// </summary>
        public GridLength SecondRowHeight { get; }

        /// <summary>
        /// Gets a flag whether to respect the facility infos in
        /// the <see cref="PairedBaseViewModel.First"/> or <see cref="PairedBaseViewModel.Second"/>
        /// view models.
        /// </summary>
        public bool RespectFacilityInfos { get; internal set; }

        /// <summary>
        /// Gets a flag whether to respect the general infos in
        /// the <see cref="PairedBaseViewModel.First"/> or <see cref="PairedBaseViewModel.Second"/>
        /// view models.
        /// </summary>
        public bool RespectGeneralInfo { get; internal set; }

        /// <summary>
        /// Gets a flag whether to respect the miscellaneous infos in
        /// the <see cref="PairedBaseViewModel.First"/> or <see cref="PairedBaseViewModel.Second"/>
        /// view models.
        /// </summary>
        public bool RespectMiscInfos { get; internal set; }
    }
}
