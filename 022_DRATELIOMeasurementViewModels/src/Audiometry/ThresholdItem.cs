/*
 * Plain data holder without logic: every property reads publicly but is set only from within this
 * assembly.
 */
using DRATELIO.Data.TestDataLib.Enums;
using System.Windows.Media;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class ThresholdItem
    {
        public EarSide EarSide { get; internal set; }

        public Color Color { get; internal set; }

        public ConductionTypes ConductionType { get; internal set; }

        public bool HasMask { get; internal set; }

        /// <summary>
        /// Stays null until assigned, since nothing here initialises it.
        /// </summary>
        public ThresholdViewModel ViewModel { get; internal set; }
    }
}
