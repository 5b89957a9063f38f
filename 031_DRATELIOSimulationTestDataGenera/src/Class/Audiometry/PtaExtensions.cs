/*
 * Computes pure-tone averages from tone audiometry view models. For headphone (Air), insert-phone
 * and bone conduction, it takes the first left and the first right model and averages their
 * thresholds at 500, 1000 and 2000, rounding up. Each of the six results stays null when that side
 * has no model or no usable threshold at those frequencies. SupportsPureToneAverages returns true
 * only for DeviceEnum.MA41.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    static class PtaExtensions
    {
        static int[] PtaFrequencies => new[] { 500, 1000, 2000 };

        internal static PureToneAverages GetCalculatedPureToneAverages(this IEnumerable<ToneAudiometryViewModel> viewModels)
        {
            var pta = new PureToneAverages();

            var phoneViewModels = GetToneAudiometryViewModel(ConductionTypes.Air, viewModels);
            pta.PhoneLeft = CalculatePtaValue(EarSide.Left, PtaFrequencies, phoneViewModels);
            pta.PhoneRight = CalculatePtaValue(EarSide.Right, PtaFrequencies, phoneViewModels);

            var insertPhonesViewModels = GetToneAudiometryViewModel(ConductionTypes.Inserphone, viewModels);
            pta.InsertPhoneLeft = CalculatePtaValue(EarSide.Left, PtaFrequencies, insertPhonesViewModels);
            pta.InsertPhoneRight = CalculatePtaValue(EarSide.Right, PtaFrequencies, insertPhonesViewModels);

            var boneViewModels = GetToneAudiometryViewModel(ConductionTypes.Bone, viewModels);
            pta.BoneLeft = CalculatePtaValue(EarSide.Left, PtaFrequencies, boneViewModels);
            pta.BoneRight = CalculatePtaValue(EarSide.Right, PtaFrequencies, boneViewModels);

            return pta;
        }

        internal static bool SupportsPureToneAverages(this DeviceEnum deviceEnum)
        {
            return DeviceEnum.MA41 == deviceEnum;
        }

        static IEnumerable<ToneAudiometryViewModel> GetToneAudiometryViewModel(ConductionTypes conduction, IEnumerable<ToneAudiometryViewModel> viewModels)
        {
            // A null collection yields nothing, so every average comes out null.
            var leftViewModel = viewModels?.FirstOrDefault(m => m.ConductionType == conduction && m.EarSide == EarSide.Left);
            if (leftViewModel != null)
            {
                yield return leftViewModel;
            }

            var rightViewModel = viewModels?.FirstOrDefault(m => m.ConductionType == conduction && m.EarSide == EarSide.Right);
            if (rightViewModel != null)
            {
                yield return rightViewModel;
            }
        }

        static int? CalculatePtaValue(EarSide earSide, IEnumerable<int> ptaFrequencies, IEnumerable<ToneAudiometryViewModel> viewModels)
        {
            // This helper yields at most one model per side, so only that model counts.
            var selectedViewModel = viewModels.FirstOrDefault(v => earSide == v.EarSide);
            if (selectedViewModel == null) return null;

            var ptaThresholds = GetPtaThresholds(ptaFrequencies, selectedViewModel);
            // Math.Ceiling rounds up: thresholds 20, 25 and 31 average 25.33 and give 26.
            return !ptaThresholds.Any() ? default(int?) : Convert.ToInt32(Math.Ceiling(ptaThresholds.Average(p => p.Intensity)));
        }

        static IEnumerable<ThresholdViewModel> GetPtaThresholds(IEnumerable<int> ptaFrequencies, ToneAudiometryViewModel toneAudiometryViewModel)
        {
            // Thresholds with Unknown status and thresholds at any other frequency are left out of
            // the average.
            return toneAudiometryViewModel.Thresholds.Where(t => ptaFrequencies.Contains(t.Frequency) && t.Status != ToneAudiometryStatus.Unknown);
        }
    }
}
