/*
 * Turns the pure-tone averages of one ear into a list of colored text lines for an info panel. The
 * object is itself the list: a header line, then one indented "label: value" line for each of air,
 * insert phones and bone that has a value. The constructor builds the lines, and UpdateColor
 * rebuilds them all with a normal or supplemental color.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class PureToneAveragesViewModel : List<RichString>, INotifyPropertyChanged, INotifyCollectionChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public PureToneAveragesViewModel(PureToneAverages pureToneAverages, EarSide earSide, ConductionTypeLabelProvider conductionTypeLabelProvider, bool supplemental = false)
        {
            this.PureToneAverages = pureToneAverages;
            this.EarSide = earSide;
            this.ConductionTypeLabelProvider = conductionTypeLabelProvider;
            this.UpdateRichStrings(supplemental);
        }

        private PureToneAverages PureToneAverages { get; }
        public EarSide EarSide { get; }
        private ConductionTypeLabelProvider ConductionTypeLabelProvider { get; }

        /// <summary>
        /// Uses the Null averages and no label provider.
        /// </summary>
        public static PureToneAveragesViewModel CreateEmpty(EarSide earSide)
        {
            return new PureToneAveragesViewModel(PureToneAverages.Null, earSide, null);
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The list is cleared first so a rebuild never duplicates lines. If the ear has no data,
        /// the list stays empty and there is no header.
        /// </summary>
        private void UpdateRichStrings(bool supplemental)
        {
            this.Clear();

            if (!PureToneAverages.HasData(this.EarSide))
            {
                return;
            }

            // Supplemental lines use dim gray for the header and the supplemental ear-side brush
            // for the values. Otherwise the header brush is null.
            this.Add(new RichString(LanguageReader.Instance.GetString(StringIDEnum.InfoPanelItem32), supplemental ? System.Windows.Media.Brushes.DimGray : null));
            var brush = EarSideBrushes.Get(this.EarSide, supplemental);

            // The order is fixed as Air, Phones, Bone, and Soundfield is never listed. Items
            // without a value are dropped. With no provider the label is null, which concatenates
            // as an empty string.
            var pureToneAveragesFormatted = new[]
            {
                ConductionTypes.Air, ConductionTypes.Phones, ConductionTypes.Bone
            }.Select(c => (Label: this.ConductionTypeLabelProvider
                ?.GetLabel(c),
                Value: this.PureToneAverages.GetValue(c, this.EarSide))).Where(x => x.Value.HasValue);

            foreach (var (label, value) in pureToneAveragesFormatted)
            {
                // Extended calculations show one decimal and others show none. For example, 23.46
                // gives "23.5" with F1 and "23" with F0, using the current culture's separator.
                var formattedValue = value?.ToString(this.PureToneAverages.IsCalculationExtended == true ? "F1" : "F0", CultureInfo.CurrentCulture);
                this.Add(new RichString("  " + label + ": " + formattedValue, brush));
            }
        }

        public void UpdateColor(bool supplemental)
        {
            this.UpdateRichStrings(supplemental);
            this.OnPropertyChanged(nameof(this.Count));
            this.OnPropertyChanged("Item[]");
            this.CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
