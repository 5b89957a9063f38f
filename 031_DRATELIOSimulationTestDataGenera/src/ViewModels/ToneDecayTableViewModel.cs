using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    /// <summary>
    /// Presents one tone decay measurement as a table.
    /// </summary>
    public class ToneDecayTableViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ToneDecayTableViewModel"/> class.
        /// </summary>
        /// <param name="toneDecay">The tone decay.</param>
        public ToneDecayTableViewModel(ToneDecay toneDecay)
        {
            Model = toneDecay;
            LocalizedDurations = Model.Durations.Select(d => $"{d} {LanguageReader.Instance.GetString(StringIDEnum.StringIDTinitusSoundTherapySeconds, false)}");
        }

        /// <summary>
        /// Gets the localization frequency.
        /// </summary>
        /// <value>
        /// The localization frequency.
        /// </value>
        public string LocalizedFrequency => $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Frequency, false)}: {Model.Frequency} {LanguageReader.Instance.GetString(StringIDEnum.StringIDSymdbHz, false)}";

        /// <summary>
        /// Gets the localized base level.
        /// </summary>
        /// <value>
        /// The localized base level.
        /// </value>
        public string LocalizedBaseLevel => $"Base Level: {Model.BaseLevel} {LanguageReader.Instance.GetString(StringIDEnum.StringIDSymDbHL, false)}";

        /// <summary>
        /// Gets the localized durations.
        /// </summary>
        /// <value>
        /// The localized durations.
        /// </value>
        public IEnumerable<string> LocalizedDurations { get; }

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>
        /// The model.
        /// </value>
        internal ToneDecay Model { get; }

        /// <summary>
        /// Gets the duration brush.
        /// </summary>
        /// <value>
        /// The duration brush.
        /// </value>
        /// <exception cref="System.ArgumentOutOfRangeException"></exception>
        public SolidColorBrush DurationBrush
        {
            get
            {
                switch (Model.EarSide)
                {
                    case EarSide.Left:
                        return Application.Current.Resources["LeftBrush"] as SolidColorBrush ?? Brushes.Blue;
                    case EarSide.Right:
                        return Application.Current.Resources["RightBrush"] as SolidColorBrush ?? Brushes.Red;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
    }
}
