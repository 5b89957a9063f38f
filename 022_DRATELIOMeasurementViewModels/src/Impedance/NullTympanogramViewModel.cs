/*
 * Provides a placeholder tympanogram view model with no data, for an ear that lacks a measurement.
 * It still carries the frequency, the compensation flag and a data range for the chart. It is
 * built either by mirroring an existing tympanogram onto the opposite ear or from a type, an ear
 * and the compensation flag with defaults. Its data-table cells show headers and units only.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Impedance
{
    public class NullTympanogramViewModel : TympanogramViewModel
    {
        /// <summary>
        /// autoZoom goes to the base constructor; the remaining settings are stored in this class's
        /// properties.
        /// </summary>
        private NullTympanogramViewModel(MeasurementTypeEnum measurementType, EarSide earSide, double frequency,
            bool? uncompensated, (double Min, double Max) sharedDataRange, bool autoZoom) : base(autoZoom)
        {
            MeasurementType = measurementType;
            EarSide = earSide;
            Frequency = frequency;
            IsUncompensated = uncompensated;
            SharedDataRange = sharedDataRange;
        }

        public override MeasurementTypeEnum MeasurementType { get; }
        public override EarSide EarSide { get; }
        public override bool HasData => false;
        public override double Frequency { get; }
        public override bool? IsUncompensated { get; }

        public override IEnumerable<DataTableCellViewModel> DataTableCells
        {
            get
            {
                switch (MeasurementType)
                {
                    case MeasurementTypeEnum.Impedance:
                        return new[]
                        {
                            new DataTableCellViewModel(LocalizedVolumeTitle, LocalizedVolumeUnit),
                            new DataTableCellViewModel(LocalizedPressureTitle, LocalizedPressureUnit),
                            new DataTableCellViewModel(LocalizedComplianceTitle, LocalizedComplianceUnit),
                            new DataTableCellViewModel(LocalizedGradientTitle, LocalizedGradientUnit)
                        };
                    // After the volume cell, the pressure columns are labelled in the order 2, 1,
                    // 3.
                    case MeasurementTypeEnum.Tubotympanometry:
                        return new[]
                        {
                            new DataTableCellViewModel(LocalizedVolumeTitle, LocalizedVolumeUnit),
                            new DataTableCellViewModel($"{LocalizedPressureTitle} 2", LocalizedPressureUnit),
                            new DataTableCellViewModel($"{LocalizedPressureTitle} 1", LocalizedPressureUnit),
                            new DataTableCellViewModel($"{LocalizedPressureTitle} 3", LocalizedPressureUnit)
                        };
                }
                // Other measurement types yield an empty array, so callers always get a sequence
                // rather than null.
                return new DataTableCellViewModel[0];
            }
        }

        public static NullTympanogramViewModel CreateOpposite(TympanogramViewModel otherTympanogramViewModel)
        {
            var earSide = EnumExtensions.ToOpposite(otherTympanogramViewModel.EarSide);
            // The shared data range and auto-zoom setting are copied, so the empty opposite-ear
            // chart uses the same scale as the real one.
            return new NullTympanogramViewModel(otherTympanogramViewModel.MeasurementType, earSide, otherTympanogramViewModel.Frequency, otherTympanogramViewModel.IsUncompensated, otherTympanogramViewModel.SharedDataRange, otherTympanogramViewModel.SupportsAutoZoom);
        }

        public static NullTympanogramViewModel Create(MeasurementTypeEnum measurementType, EarSide earSide, bool? uncompensated)
        {
            // The range maximum is 6 when uncompensated is true and 3 when it is false or null.
            // Auto zoom is on only when the flag has a value. Frequency defaults to 226.
            return new NullTympanogramViewModel(measurementType, earSide, 226, uncompensated, (0, uncompensated == true ? 6 : 3), uncompensated.HasValue);
        }
    }
}
