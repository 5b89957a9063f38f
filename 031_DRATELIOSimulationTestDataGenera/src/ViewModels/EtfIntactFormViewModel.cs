/*
 * Backs the form for the intact eardrum tube function test, around an ETF1 model that the view
 * edits through pass-through properties. GenerateCurve fills the model with three random
 * tympanograms that share one compliance, each centred on its own pressure. LoadModel adopts a
 * model taken from test data and enables the form; Reset replaces the model with defaults and
 * disables the form. Both methods then raise notifications for CurvesColorMode and PumpSpeed,
 * because those values now come from the swapped model instead of through their setters.
 */
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class EtfIntactFormViewModel : FormViewModel
    {
        /// <summary>
        /// Each curve has 450 points and spans its centre pressure plus and minus 300.
        /// </summary>
        private const int m_numberOfPoints = 450;
        private const double m_pressureRange = 300;

        private CurvesColorEnum m_curvesColorMode;

        internal ETF1 Model { get; private set; } = new ETF1();

        public override EarSide EarSide
        {
            get => Model.EarSide;
            set
            {
                Model.EarSide = value;
                OnPropertyChanged(nameof(EarSide));
            }
        }

        public override bool? ShowEarSidesInterchanged
        {
            get => Model.ShowEarSidesInterchanged;
            // Passes straight through to the model without a change notification.
            set => Model.ShowEarSidesInterchanged = value;
        }

        public IEnumerable<CurvesColorEnum> CurvesColorModes => new[] { CurvesColorEnum.Swallow, CurvesColorEnum.Valsalva };

        /// <summary>
        /// Which manoeuvre the second curve shows: with Valsalva the Valsalva curve comes before the swallow curve.
        /// </summary>
        public CurvesColorEnum CurvesColorMode
        {
            get => m_curvesColorMode;
            set
            {
                // Returning early on an unchanged value avoids a redundant notification.
                if (m_curvesColorMode == value)
                {
                    return;
                }

                m_curvesColorMode = value;
                // The model stores only a flag: Valsalva maps to true and Swallow to false.
                Model.ValsalvaFirst = CurvesColorEnum.Valsalva == value;
                OnPropertyChanged(nameof(CurvesColorMode));
            }
        }

        public IEnumerable<TympPumpSpeed> PumpSpeeds => new[] { TympPumpSpeed.Default, TympPumpSpeed.VerySlow, TympPumpSpeed.Slow, TympPumpSpeed.Medium, TympPumpSpeed.High };

        public TympPumpSpeed PumpSpeed
        {
            get => (TympPumpSpeed)Model.PumpSpeed;
            set
            {
                // The model keeps the speed as an int, so the enum is cast in both directions; an
                // unchanged value returns without notifying.
                if (Model.PumpSpeed == (int)value)
                {
                    return;
                }

                Model.PumpSpeed = (int)value;
                OnPropertyChanged(nameof(PumpSpeed));
            }
        }

        /// <summary>
        /// Three tympanograms: at rest, then after each manoeuvre with the middle-ear pressure moved.
        /// </summary>
        public void GenerateCurve()
        {
            var restPressure = Randomizer.GetRandomNumber(-50, 50);
            // The rest pressure is drawn from -50 to 50. The second curve is shifted down by a
            // draw from -150 to -20, and the third is shifted up by a draw from 20 to 100. For
            // example, rest 10 with shifts -70 and 80 gives 10, -60 and 90.
            var pressures = new double[] { restPressure, restPressure + Randomizer.GetRandomNumber(-150, -20), restPressure + Randomizer.GetRandomNumber(20, 100) };
            var compliance = Randomizer.GetRandomDouble(0.3, 1.5);
            Model.Curves = new Etf1Data[pressures.Length];
            for (int curve = 0; curve < pressures.Length; curve++)
            {
                // Start is pressure + 300 and stop is pressure - 300, so the sweep runs from high
                // to low pressure. TympCurveGenerator puts the peak midway, which is exactly this
                // curve's own pressure.
                var points = TympCurveGenerator.Curve(pressures[curve] + m_pressureRange, pressures[curve] - m_pressureRange, compliance, m_numberOfPoints);
                // Each curve gets fresh axis arrays sized to the point count, and the point
                // coordinates are then copied into them.
                var data = new Etf1Data { Pressure = pressures[curve], NumberOfPoints = m_numberOfPoints, XAxisData = new double[m_numberOfPoints], YAxisData = new double[m_numberOfPoints] };
                for (int i = 0; i < points.Length; i++)
                {
                    data.XAxisData[i] = points[i].X;
                    data.YAxisData[i] = points[i].Y;
                }

                Model.Curves[curve] = data;
            }
        }

        public void LoadModel(ETF1 model, bool supportsMultipleColors)
        {
            // A null model leaves the current model and the form state unchanged.
            if (model == null)
            {
                return;
            }

            Model = model;
            // Writing the field instead of the property avoids writing ValsalvaFirst back into the
            // model it was just read from.
            m_curvesColorMode = model.ValsalvaFirst ? CurvesColorEnum.Valsalva : CurvesColorEnum.Swallow;
            OnPropertyChanged(nameof(CurvesColorMode));
            OnPropertyChanged(nameof(PumpSpeed));
            FormIsEnabled = true;
        }

        public void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            // EarSide and ShowEarSidesInterchanged are read from the outgoing model before it is
            // replaced, so they survive a reset. Frequency 226 and channel volume 1.5 are fixed
            // defaults.
            Model = new ETF1 { EarSide = EarSide, Frequency = 226, ChannelVolume = 1.5, ShowEarSidesInterchanged = ShowEarSidesInterchanged };
            m_curvesColorMode = CurvesColorEnum.Swallow;
            OnPropertyChanged(nameof(CurvesColorMode));
            OnPropertyChanged(nameof(PumpSpeed));
            FormIsEnabled = false;
        }
    }
}
