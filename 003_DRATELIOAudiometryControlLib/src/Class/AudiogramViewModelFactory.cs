/*
 * Turns a measurement view model into the audiogram view models that display it: a tone collection
 * gets a dual view, tone test data a single view, logatome and Freiburger test data one speech
 * chart each, and anything else an empty sequence. Tone charts come as a standard-range model
 * plus, when high frequencies are shown, a second high-range model. Either tone chart is the
 * active variant when the device exposes IAudiometerController. Each chart gets its axes from
 * AxisFactory right after construction and is then bound to its left and right data through its
 * setup call.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.Class
{
    public static class AudiogramViewModelFactory
    {
        /// <summary>
        /// Cases are tried from top to bottom. A TestDataViewModel whose measurement type is not
        /// Tone, ToneptaLoad, Logatome or Freiburger falls through to the empty result, as does any
        /// other view model type.
        /// </summary>
        public static IEnumerable<AudiogramViewModelBase> CreateViewModels(BaseViewModel viewModel)
        {
            switch (viewModel)
            {
                case ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel:
                {
                    // This check runs as soon as CreateViewModels is called, even though the tone
                    // sequences are built lazily. A device whose GetInterface returns null for
                    // IAudiometerController gets the plain, non-active charts.
                    var supportsActiveAudiometry =
                        toneAudiometryCollectionViewModel.DeviceViewModel.GetInterface<IAudiometerController>() != null;
                    return CreateDualViewModels(toneAudiometryCollectionViewModel, supportsActiveAudiometry);
                }
                case TestDataViewModel testDataViewModel when
                    testDataViewModel.MeasurementType == MeasurementTypeEnum.Tone ||
                    testDataViewModel.MeasurementType == MeasurementTypeEnum.ToneptaLoad:
                {
                    var supportsActiveAudiometry =
                        testDataViewModel.DeviceViewModel.GetInterface<IAudiometerController>() != null;
                    return CreateSingleViewModels(testDataViewModel, supportsActiveAudiometry);
                }
                case TestDataViewModel testDataViewModel when
                    testDataViewModel.MeasurementType == MeasurementTypeEnum.Logatome:
                    return CreateSingleSpeechViewModel((SpeechAudiometryCollectionViewModel) testDataViewModel.LhsViewModel,
                        (SpeechAudiometryCollectionViewModel) testDataViewModel.RhsViewModel).ToEnumerable();
                case TestDataViewModel testDataViewModel when
                    testDataViewModel.MeasurementType == MeasurementTypeEnum.Freiburger:
                    return CreateSingleFreiburgerViewModel((SpeechAudiometryCollectionViewModel) testDataViewModel.LhsViewModel,
                        (SpeechAudiometryCollectionViewModel) testDataViewModel.RhsViewModel).ToEnumerable();
            }
            return Enumerable.Empty<AudiogramViewModelBase>();
        }

        /// <summary>
        /// This is an iterator, so no chart is built until the result is enumerated, and
        /// enumerating it again builds new charts. For example, with ShowHighFrequencies true it
        /// yields two models: the standard range first, then the high range.
        /// </summary>
        private static IEnumerable<AudiogramViewModelBase> CreateDualViewModels(
            ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel,
            bool supportsActiveAudiometry)
        {
            var audiogramViewModel = CreateAudiogramViewModel(supportsActiveAudiometry,
                toneAudiometryCollectionViewModel.ShowHighFrequencies);
            audiogramViewModel.SetupDualView(toneAudiometryCollectionViewModel);

            yield return audiogramViewModel;

            if (toneAudiometryCollectionViewModel.ShowHighFrequencies)
            {
                var highFrequencyAudiogramViewModel = CreateHighFrequencyAudiogramViewModel(supportsActiveAudiometry);
                highFrequencyAudiogramViewModel.SetupDualView(toneAudiometryCollectionViewModel);

                yield return highFrequencyAudiogramViewModel;
            }
        }

        private static IEnumerable<AudiogramViewModelBase> CreateSingleViewModels(TestDataViewModel testDataViewModel,
            bool supportsActiveAudiometry)
        {
            var audiogramViewModel = CreateAudiogramViewModel(supportsActiveAudiometry,
                testDataViewModel.ShowHighFrequencies);
            // Same cast rule as the speech cases: a side of the wrong type throws, and a null side
            // is passed on as null.
            audiogramViewModel.SetupSingleView((ToneAudiometryCollectionViewModel) testDataViewModel.LhsViewModel,
                (ToneAudiometryCollectionViewModel) testDataViewModel.RhsViewModel);

            yield return audiogramViewModel;

            if (testDataViewModel.ShowHighFrequencies)
            {
                var highFrequencyAudiogramViewModel =
                    CreateHighFrequencyAudiogramViewModel(supportsActiveAudiometry);
                highFrequencyAudiogramViewModel.SetupSingleView(
                    (ToneAudiometryCollectionViewModel) testDataViewModel.LhsViewModel,
                    (ToneAudiometryCollectionViewModel) testDataViewModel.RhsViewModel);

                yield return highFrequencyAudiogramViewModel;
            }
        }

        private static AudiogramViewModelBase CreateSingleSpeechViewModel(
            SpeechAudiometryCollectionViewModel lhsViewModel, SpeechAudiometryCollectionViewModel rhsViewModel)
        {
            // The level unit comes from the left side's speech model when that is present,
            // otherwise from the right side's. If neither yields a model, the axes fall back to
            // HL.
            var speechAudiometryViewModel =
                lhsViewModel?.AnySpeechAudiometryViewModel ?? rhsViewModel.AnySpeechAudiometryViewModel;
            var speechAudiogramViewModel = CreateSpeechAudiogramViewModel(
                speechAudiometryViewModel?.LevelUnit ?? Common.TestData.Enums.LevelUnit.HL);
            speechAudiogramViewModel.SetupSingleView(lhsViewModel, rhsViewModel);

            return speechAudiogramViewModel;
        }

        private static AudiogramViewModelBase CreateSingleFreiburgerViewModel(
            SpeechAudiometryCollectionViewModel lhsViewModel, SpeechAudiometryCollectionViewModel rhsViewModel)
        {
            var freiburgerAudiogramViewModel = CreateFreiburgerAudiogramViewModel();
            freiburgerAudiogramViewModel.SetupSingleView(lhsViewModel, rhsViewModel);

            return freiburgerAudiogramViewModel;
        }

        private static AudiogramViewModel CreateAudiogramViewModel(bool supportsActiveAudiometry,
            bool supportsHighFrequencies)
        {
            var audiogramViewModel = supportsActiveAudiometry
                ? new ActiveAudiogramViewModel(Enums.FrequencyRange.Standard)
                : new AudiogramViewModel(Enums.FrequencyRange.Standard);

            // The standard chart hands the view's high-frequency flag to CreateDiagramAxes,
            // whereas the high-range chart always passes true and then false. So the two charts
            // get different axis sets from the same factory method.
            audiogramViewModel.Axes.AddRange(
                AxisFactory.CreateDiagramAxes(audiogramViewModel, supportsHighFrequencies, true));

            return audiogramViewModel;
        }

        private static AudiogramViewModel CreateHighFrequencyAudiogramViewModel(bool supportsActiveAudiometry)
        {
            var audiogramViewModel = supportsActiveAudiometry
                ? new ActiveAudiogramViewModel(Enums.FrequencyRange.High)
                : new AudiogramViewModel(Enums.FrequencyRange.High);

            audiogramViewModel.Axes.AddRange(AxisFactory.CreateDiagramAxes(audiogramViewModel, true, false));

            return audiogramViewModel;
        }

        private static SpeechAudiogramViewModel CreateSpeechAudiogramViewModel(Common.TestData.Enums.LevelUnit levelUnit)
        {
            var speechAudiogramViewModel = new SpeechAudiogramViewModel();
            speechAudiogramViewModel.Axes.AddRange(AxisFactory.CreateSpeechDiagramAxes(levelUnit));

            return speechAudiogramViewModel;
        }

        private static SpeechAudiogramViewModel CreateFreiburgerAudiogramViewModel()
        {
            var freiburgerAudiogramViewModel = new SpeechAudiogramViewModel();
            freiburgerAudiogramViewModel.Axes.AddRange(AxisFactory.CreateFreiburgerDiagramAxes());

            // Axes must be added before this call because the annotation font size is read from
            // the first axis. It falls back to DefaultFontSize only when no axis exists.
            var annotations = FreiburgerAudiogramAnnotationFactory.GetAll(
                freiburgerAudiogramViewModel.Axes.FirstOrDefault()?.FontSize ??
                freiburgerAudiogramViewModel.DefaultFontSize);
            freiburgerAudiogramViewModel.Annotations.AddRange(annotations);

            return freiburgerAudiogramViewModel;
        }
    }
}
