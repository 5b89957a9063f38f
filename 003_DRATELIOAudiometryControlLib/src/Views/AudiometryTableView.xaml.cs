/*
 * Rebuilds the base table, and the masking table when masking is to be shown, whenever the data
 * context changes.
 */
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Tone audiometry table with its masking table below it.
    /// </summary>
    public partial class AudiometryTableView : UserControl
    {
        public AudiometryTableView()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) =>
            {
                BaseTable.Content = AudiometryTableViewModel.Create(DataContext as BaseViewModel, TableTypeEnum.BASE);
                // The masking table is built only for a tone audiometry collection whose ShowMask
                // is true; otherwise it is set to null, so no table from an earlier context
                // remains.
                MaskingTable.Content = (DataContext as ToneAudiometryCollectionViewModel)?.ShowMask == true
                    ? AudiometryTableViewModel.Create(DataContext as BaseViewModel, TableTypeEnum.MASKING)
                    : null;
            };
        }
    }
}
