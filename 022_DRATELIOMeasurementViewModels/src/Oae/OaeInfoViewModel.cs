/*
 * Builds the info line for a pair of OAE view models as a list of rich text runs. A main and a sub
 * view model are picked so that one with data fills any side without data. Each setting
 * (frequencies for pass, SNR for pass, minimum level, averaging time) is written as title and
 * separator, then either one shared value or the main value followed by the sub value in
 * parentheses, each in its own ear color. A bold pass-colored dash precedes the SNR entry on
 * linear graphs or the minimum-level entry on LogMag graphs.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using System.Collections.Generic;

namespace DRATELIO.MeasurementViewModels.Oae
{
    public class OaeInfoViewModel : List<RichString>
    {
        public OaeInfoViewModel(OaeViewModel lhsViewModel, OaeViewModel rhsViewModel)
        {
            // With no data on either side the list stays empty.
            if (!lhsViewModel.HasData && !rhsViewModel.HasData)
                return;

            // If only lhs has data, main and sub are both lhs, so every comparison below matches
            // and single values are printed; the same holds for rhs alone.
            var mainViewModel = lhsViewModel.HasData ? lhsViewModel : rhsViewModel;
            var subViewModel = rhsViewModel.HasData ? rhsViewModel : lhsViewModel;

            // A leading asterisk flags that either side's protocol was modified.
            if (mainViewModel.IsProtocolModified || subViewModel.IsProtocolModified) Add('*'.ToRichString());

            if (mainViewModel.PassFrequencyOn || subViewModel.PassFrequencyOn)
            {
                Add(new RichString($@"{
                        mainViewModel.LocalizedFrequenciesForPassTitle}{Constants.Separator} "));
                // Compares the formatted strings: "12/16" on both sides gives "12/16; ", while
                // "12/16" against "10/16" gives colored "12/16", then " (", colored "10/16" and
                // "); ".
                if (mainViewModel.LocalizedFrequenciesForPass == subViewModel.LocalizedFrequenciesForPass)
                {
                    Add(new RichString($@"{mainViewModel.LocalizedFrequenciesForPass}{Constants.Divider} "));
                }
                else
                {
                    Add(new RichString(mainViewModel.LocalizedFrequenciesForPass ?? "", mainViewModel.ColorBrush));
                    Add(new RichString(" ("));
                    Add(new RichString(subViewModel.LocalizedFrequenciesForPass ?? "", subViewModel.ColorBrush));
                    Add(new RichString($@"){Constants.Divider} "));
                }
            }

            // Nested condition: the dash is added only when both graphs are linear and pass
            // frequency is on for a side, and it lands just before the SNR title.
            if (mainViewModel.InstrumentGraphType == InstrumentGraphType.Linear &&
                subViewModel.InstrumentGraphType == InstrumentGraphType.Linear)
                if (mainViewModel.PassFrequencyOn || subViewModel.PassFrequencyOn)
                    Add(new RichString("–– ", ColorBrushManager.Instance.OaePassBrush) {IsBold = true});

            Add(new RichString($@"{mainViewModel.LocalizedSnrForPassTitle}{Constants.Separator} "));
            if (mainViewModel.LocalizedSnrForPass == subViewModel.LocalizedSnrForPass)
            {
                Add(new RichString($@"{mainViewModel.LocalizedSnrForPass}{Constants.Divider} "));
            }
            else
            {
                Add(new RichString(mainViewModel.LocalizedSnrForPass ?? "", mainViewModel.ColorBrush));
                Add(new RichString(" ("));
                Add(new RichString(subViewModel.LocalizedSnrForPass ?? "", subViewModel.ColorBrush));
                Add(new RichString($@"){Constants.Divider} "));
            }

            // Shown when at least one side has a setting; a side without one formats as "--" plus
            // the SPL unit, so the values then differ.
            if (mainViewModel.MinPassSetting != null || subViewModel.MinPassSetting != null)
            {
                if (InstrumentGraphType.LogMag == mainViewModel.InstrumentGraphType &&
                    InstrumentGraphType.LogMag == subViewModel.InstrumentGraphType)
                    Add(new RichString("–– ", ColorBrushManager.Instance.OaePassBrush) {IsBold = true});

                Add(new RichString(
                    $@"{mainViewModel.LocalizedMinLevelTitle}{Constants.Separator} "));
                if (mainViewModel.LocalizedMinLevel == subViewModel.LocalizedMinLevel)
                {
                    Add(new RichString($@"{mainViewModel.LocalizedMinLevel}{Constants.Divider} "));
                }
                else
                {
                    Add(new RichString(mainViewModel.LocalizedMinLevel ?? "", mainViewModel.ColorBrush));
                    Add(new RichString(" ("));
                    Add(new RichString(subViewModel.LocalizedMinLevel ?? "", subViewModel.ColorBrush));
                    Add(new RichString($@"){Constants.Divider} "));
                }
            }

            Add(new RichString($@"{mainViewModel.LocalizedAveragingTimeTitle}{Constants.Separator} "));
            if (mainViewModel.LocalizedAveragingTime == subViewModel.LocalizedAveragingTime)
            {
                // Averaging time is the last entry, so no divider follows it.
                Add(mainViewModel.LocalizedAveragingTime.ToRichString());
            }
            else
            {
                Add(new RichString(mainViewModel.LocalizedAveragingTime ?? "", mainViewModel.ColorBrush));
                Add(new RichString(" ("));
                Add(new RichString(subViewModel.LocalizedAveragingTime ?? "", subViewModel.ColorBrush));
                Add(new RichString(")"));
            }
        }
    }
}
