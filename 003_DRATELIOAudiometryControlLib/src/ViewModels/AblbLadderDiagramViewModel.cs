/*
 * Builds one ABLB ladder chart: each intensity pair becomes its own line from StartX to EndX in
 * the binaural colour, with a scatter marker at each end. Which ear symbol goes on each side and
 * which intensity goes at each end both depend on the device's interchanged-sides setting. The
 * axes come from a factory that receives the Y-axis flag.
 */
using DRATELIO.TranslationLib;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.SybeNo.Class;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Axes;
using OxyPlot.Series;

namespace DRATELIO.AudiometryControlLib.ViewModels;

public class AblbLadderDiagramViewModel : LadderDiagramViewModelBase
{
    public AblbLadderDiagramViewModel(AblbAudiometryViewModel ablbAudiometryViewModel, bool showYAxis)
    {
        bool showEarSidesInterchanged = ((DeviceSettingsViewModel)ablbAudiometryViewModel.DeviceViewModel
            .SettingsViewModel).ShowEarSidesInterchanged;
        AudiogramSymbolSetEnum symbolSet = ablbAudiometryViewModel.DeviceViewModel.SettingsViewModel.SymbolSet;

        LocalizedFrequency = ablbAudiometryViewModel.LocalizedFrequency;

        // scatterSeries1 holds the points at StartX and scatterSeries2 the points at EndX; their
        // ear symbols swap when sides are interchanged.
        ScatterSeries scatterSeries1 = CreateEmptyScatterSeries(showEarSidesInterchanged ? EarSide.Left : EarSide.Right,
            symbolSet);
        ScatterSeries scatterSeries2 = CreateEmptyScatterSeries(showEarSidesInterchanged ? EarSide.Right : EarSide.Left,
            symbolSet);

        foreach (var intensityPair in ablbAudiometryViewModel.IntensityPairs)
        {
            // Item1 is plotted at StartX and Item2 at EndX; for example, without interchange,
            // right 40 and left 55 give (40, 55).
            var intensityTuple = showEarSidesInterchanged
                ? (intensityPair.LeftEarIntensity, intensityPair.RightEarIntensity)
                : (intensityPair.RightEarIntensity, intensityPair.LeftEarIntensity);

            AddLineSeries(intensityTuple, EarSideBrushes.Binaural.Color);

            scatterSeries1.Points.Add(new ScatterPoint(StartX, intensityTuple.Item1));
            scatterSeries2.Points.Add(new ScatterPoint(EndX, intensityTuple.Item2));
        }

        // The scatter series are added after all the lines, so OxyPlot draws the markers on top of
        // them.
        Series.Add(scatterSeries1);
        Series.Add(scatterSeries2);

        Axes.AddRange(AxisFactory.CreateAblbDiagramAxes(showYAxis));
    }

    public string LocalizedFrequency { get; }
}
