/*
 * Backs the form for the perforated eardrum tube function test, around an ETF2 model.
 * GenerateCurve takes the start pressure and test duration and gets a random pressure curve from
 * ETF2CurveGenerator. It then copies the curve's points and the detected opening and closing
 * values into the model. Reset installs a fresh model with start pressure 400 and duration 30 and
 * disables the form; LoadModel adopts a loaded model and enables the form.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class EtfPerforatedFormViewModel : FormViewModel
    {
        private const int m_numberOfPoints = 450;

        internal ETF2 Model { get; private set; } = new ETF2();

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
            set => Model.ShowEarSidesInterchanged = value;
        }

        public double StartPressure
        {
            get => Model.StartPressure;
            set
            {
                Model.StartPressure = value;
                OnPropertyChanged(nameof(StartPressure));
            }
        }

        public double TestDuration
        {
            get => Model.TestDuration;
            set
            {
                Model.TestDuration = value;
                OnPropertyChanged(nameof(TestDuration));
            }
        }

        /// <summary>
        /// The pressure curve from the start pressure over the test duration, with the openings and closings found on it.
        /// </summary>
        public void GenerateCurve()
        {
            // TestDuration is truncated for the generator, so 30.7 becomes 30.
            var points = ETF2CurveGenerator.RandomETF2Curve(StartPressure, (int)TestDuration, m_numberOfPoints, out OpenClose openClose);
            Model.XAxisData = new double[points.Length];
            Model.YAxisData = new double[points.Length];
            for (int i = 0; i < points.Length; i++)
            {
                Model.XAxisData[i] = points[i].X;
                Model.YAxisData[i] = points[i].Y;
            }

            // The open and close lists come from the out value of the same call, so they belong to
            // the stored curve.
            Model.OpenList = openClose.GetOpenValues;
            Model.CloseList = openClose.GetCloseValues;
        }

        public void LoadModel(ETF2 model)
        {
            // A null model leaves everything unchanged.
            if (model == null)
            {
                return;
            }

            Model = model;
            OnPropertyChanged(nameof(StartPressure));
            OnPropertyChanged(nameof(TestDuration));
            FormIsEnabled = true;
        }

        public void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            // EarSide and ShowEarSidesInterchanged carry over from the outgoing model. The
            // defaults below go through the properties, so their change notifications fire.
            Model = new ETF2 { EarSide = EarSide, ShowEarSidesInterchanged = ShowEarSidesInterchanged };
            StartPressure = 400;
            TestDuration = 30;
            FormIsEnabled = false;
        }
    }
}
