/*
 * Drives the conversion screen. SaveCheckedPatientsInDatabase saves each patient in turn on a
 * worker task, and each patient reports partial progress back through IncrementProgressCircle.
 * Afterwards PrepareConversionResult fills the short and detailed result lists once.
 * ConversionResult exposes one of those two lists depending on IsDetailedResult, and the copy
 * command joins whichever list is shown. StartCancel signals the token source created by the save
 * run, so the loop stops before the next patient. When the run ends, UpdateUserInterface marks the
 * view as finished and invokes the callback passed to the constructor.
 */
namespace DBConverterOAE.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Class;
    using Interfaces;
    using DRATELIO.GuiViewModels.Interface;
    using DRATELIO.LoggingLib;
    using DRATELIO.ViewModelsLib;
    using DRATELIO.ViewModelsLib.Commands;

    /// <summary>
    ///     Represents the wpf ui and main logic of the convert functionality.
    /// </summary>
    internal class ConvertViewModel : BaseViewModel, ISelectable
    {
        /// <summary>
        ///     The action will be triggered, when the conversion step is finished.
        /// </summary>
        private readonly Action m_conversionFinishedAction;

        /// <summary>
        ///     Used to hold the current status of the conversion step.
        /// </summary>
        private double m_overallPercentage;

        /// <summary>
        ///     Saves the visibility of the progress bar.
        /// </summary>
        private Visibility m_progressBarVisibility;

        /// <summary>
        ///     Saves the message for the user.
        /// </summary>
        private string m_messageText;

        /// <summary>
        ///     Used to cancel Conversion process.
        /// </summary>
        private CancellationTokenSource m_cancelTokenSource;

        /// <summary>
        ///     Identifies the detailed result of the conversion.
        /// </summary>
        private bool m_isDetailedResult;

        /// <summary>
        ///     See: <see cref="TypeOfResult" />.
        /// </summary>
        private string m_typeOfResult;

        /// <summary>
        ///     Identifies whether the conversion process is finished.
        /// </summary>
        private bool m_isConversionFinished;

        /// <summary>
        ///     The conversion result with a brief overview key performance indicators.
        /// </summary>
        private readonly List<string> m_shortStatisticOfConversion = new List<string>();

        /// <summary>
        ///     The conversion result in detail.
        /// </summary>
        private readonly List<IVirtualizingItem<string>> m_detailedStatisticOfConversion =
            new List<IVirtualizingItem<string>>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="ConvertViewModel" /> class.
        /// </summary>
        /// <param name="conversionFinishedAction">Action that is executed, if convert process is finished.</param>
        public ConvertViewModel(Action conversionFinishedAction)
        {
            // May be null; UpdateUserInterface invokes it with a null-conditional call, so leaving
            // it out only skips the notification.
            m_conversionFinishedAction = conversionFinishedAction;
        }

        #region Public properties

        /// <summary>
        ///     Gets the conversion result - it could be a short statistic or all identified differences.
        /// </summary>
        public IEnumerable<object> ConversionResult
        {
            get
            {
                // Both lists stay empty until PrepareConversionResult runs, so before the
                // conversion ends this yields an empty sequence whichever view is selected.
                IEnumerable<object> result = m_shortStatisticOfConversion;
                if (IsDetailedResult)
                {
                    result = m_detailedStatisticOfConversion;
                }

                return result;
            }
        }

        /// <summary>
        ///     Shows the overall progress of the conversion.
        /// </summary>
        public double OverallPercentage
        {
            get
            {
                return m_overallPercentage;
            }

            set
            {
                m_overallPercentage = value;
                // Raised on every set, including from inside the worker task in
                // SaveCheckedPatientsInDatabase and from each small increment, so the bound
                // progress bar follows every step.
                OnPropertyChanged(nameof(OverallPercentage));
            }
        }

        /// <summary>
        ///     Gets or sets the visibility of the progress bar.
        /// </summary>
        public Visibility ProgressBarVisibility
        {
            get
            {
                return m_progressBarVisibility;
            }

            set
            {
                m_progressBarVisibility = value;
                OnPropertyChanged(nameof(ProgressBarVisibility));
            }
        }

        /// <summary>
        ///     Gets or sets the type of result.
        /// </summary>
        public string TypeOfResult
        {
            get
            {
                return m_typeOfResult;
            }

            set
            {
                m_typeOfResult = value;
                OnPropertyChanged(nameof(TypeOfResult));
            }
        }

        /// <summary>
        ///     Gets the message for the user.
        /// </summary>
        public string Message4User
        {
            get
            {
                return m_messageText;
            }

            private set
            {
                m_messageText = value;
                OnPropertyChanged(nameof(Message4User));
            }
        }

        /// <summary>
        ///     Command for showing overview result.
        /// </summary>
        public ICommand ShowOverviewResultCommand
        {
            get
            {
                // A new command object is built on every get; its action only flips
                // IsDetailedResult, whose setter also refreshes ConversionResult.
                return new SimpleCommand(() =>
                {
                    IsDetailedResult = false;
                }, "Show Overview");
            }
        }

        /// <summary>
        ///     Command for showing detailed result.
        /// </summary>
        public ICommand ShowDetailedResultCommand
        {
            get
            {
                return new SimpleCommand(() =>
                {
                    IsDetailedResult = true;
                }, "Show Details");
            }
        }

        /// <summary>
        ///     Gets or sets wether detailed result is shown or not.
        /// </summary>
        public bool IsDetailedResult
        {
            get
            {
                return m_isDetailedResult;
            }

            set
            {
                m_isDetailedResult = value;
                OnPropertyChanged(nameof(IsDetailedResult));
                // ConversionResult is computed from this flag, so it must be announced too or the
                // bound list would keep showing the previous set.
                OnPropertyChanged(nameof(ConversionResult));
            }
        }

        /// <summary>
        ///     Command for copying the currently shown result to clipboard.
        /// </summary>
        public ICommand CopyToClipboard
        {
            get
            {
                return new SimpleCommand(() =>
                {
                    // Items are joined through their ToString, one per line; for a short view with
                    // rows "A" and "B" the clipboard gets "A\nB".
                    Clipboard.SetText(string.Join("\n", ConversionResult));
                }, "Copy to clipboard");
            }
        }

        /// <summary>
        ///     Gets the window header.
        /// </summary>
        public string WindowHeader
        {
            get
            {
                return "Convert";
            }
        }

        /// <summary>
        ///     Gets a value indicating whether the conversion process is finished.
        /// </summary>
        public bool IsConversionFinished
        {
            get
            {
                return m_isConversionFinished;
            }

            private set
            {
                m_isConversionFinished = value;
                OnPropertyChanged(nameof(IsConversionFinished));
            }
        }

        #endregion

        /// <summary>
        ///     Action called by an item (Patient or Session) after it has been stored to increment the overall percentage of the
        ///     progress bar.
        /// </summary>
        /// <param name="increment">
        ///     Percentage increment, what is calculated by the item is the value added to the overall percentage.
        /// </param>
        public void IncrementProgressCircle(double increment)
        {
            // Adds to the current value without clamping; SaveCheckedPatientsInDatabase overwrites
            // the running total after each patient, so rounding in these small steps does not
            // accumulate.
            OverallPercentage += increment;
        }

        /// <summary>
        ///     Saves all checked patients to the database and separatly to the export file.
        ///     Will be done asynchronously when called.
        /// </summary>
        /// <param name="patientViewModels">Collection of patient viewmodels.</param>
        /// <param name="numberOfCorruptPatients">The number of patients that could be queried but are corrupt.</param>
        internal async void SaveCheckedPatientsInDatabase(IList<PatientBaseViewModel> patientViewModels,
            int numberOfCorruptPatients)
        {
            // Reset so a new run starts from an empty bar.
            OverallPercentage = 0;

            // Each patient owns an equal share, e.g. 4 patients give 25 each; with an empty list
            // the double division yields infinity, but the loop never runs and the bar is then set
            // to 100.
            double singlePercentage = 100d / patientViewModels.Count;

            // A fresh source per run; StartCancel cancels and disposes it, while the local token
            // copy is what the loop and the final check read.
            m_cancelTokenSource = new CancellationTokenSource();
            CancellationToken ct = m_cancelTokenSource.Token;
            await Task.Run(async () =>
            {
                foreach (PatientBaseViewModel patient in patientViewModels)
                {
                    // Checked only between patients; a patient already being saved carries on, and
                    // only its own checks in the preview and report phase see the same token.
                    if (ct.IsCancellationRequested)
                    {
                        break;
                    }

                    // Snapshot taken before the patient reports its partial increments.
                    double overall = OverallPercentage;
                    // The patient splits singlePercentage into three steps and reports them
                    // through IncrementProgressCircle; an unchecked patient returns false without
                    // reporting anything.
                    await patient.SavePatientAsync(IncrementProgressCircle, singlePercentage, ct);

                    // Frees the patient's session objects and model right after saving, so memory
                    // does not grow with the number of patients.
                    patient.Release();

                    // Replaces whatever the increments summed to with exactly one share on top of
                    // the snapshot, e.g. 25 + 25 = 50 after the second of four patients, so
                    // unchecked patients and rounding still keep the bar in step.
                    OverallPercentage = singlePercentage + overall;
                }
            }, ct);

            // A cancelled run keeps the partial value, so the bar shows how far it got.
            if (!ct.IsCancellationRequested)
            {
                OverallPercentage = 100;
            }

            // Runs for cancelled runs too, so the detailed result also lists patients that were
            // never reached.
            PrepareConversionResult(patientViewModels, numberOfCorruptPatients);

            UpdateUserInterface();
        }

        /// <summary>
        ///     Prepares overall conversion result statistics.
        /// </summary>
        /// <param name="patientViewModels">Collection of patients.</param>
        /// <param name="numberOfCorruptPatients">The number of patients that could be queried but are corrupt.</param>
        protected void PrepareConversionResult(IList<PatientBaseViewModel> patientViewModels,
            int numberOfCorruptPatients)
        {
            // The short statistic is computed by ConversionStatisticViewModel from the same
            // patient list and corrupt count, then copied into the field list so ConversionResult
            // keeps returning the same list instance.
            ConversionStatisticViewModel conversionStatisticViewModel =
                new ConversionStatisticViewModel(patientViewModels, numberOfCorruptPatients);
            m_shortStatisticOfConversion.AddRange(conversionStatisticViewModel.ShortStatisticOfConversion.ToList());
            // The overview is also written to the log at Info level, one line per statistic entry.
            MessageLogger.Log(LevelEnum.Info, GetType(),
                "Result overview:\n" + string.Join("\n", m_shortStatisticOfConversion));

            foreach (PatientBaseViewModel p in patientViewModels)
            {
                // Each patient contributes a header row followed by its session rows, e.g. a
                // patient with two converted sessions gives three rows.
                m_detailedStatisticOfConversion.Add(new PatientResult(p, true));

                if (p.SessionsResultStatistic.Any())
                {
                    m_detailedStatisticOfConversion.AddRange(p.SessionsResultStatistic);
                }
                else
                {
                    // A patient without session statistics still gets one empty SessionStatistic
                    // row, so every header is followed by at least one entry.
                    m_detailedStatisticOfConversion.Add(new SessionStatistic());
                }
            }
        }

        /// <summary>
        ///     Updates several properties to update the ui.
        /// </summary>
        private void UpdateUserInterface()
        {
            IsConversionFinished = true;
            // The result lists were filled in place without change notifications, so the binding
            // is told to read ConversionResult again here.
            OnPropertyChanged(nameof(ConversionResult));
            Message4User = "Please restart the DBConverter if you want to perform an additional conversion process.";

            // Invoked last, after the result and the finished flag are visible.
            m_conversionFinishedAction?.Invoke();
        }

        #region ISelectable implementation

        /// <summary>
        ///     Cancel the conversion process.
        /// </summary>
        public void StartCancel()
        {
            // The message is set first so the user sees feedback while the running patient
            // finishes.
            Message4User = "Please wait. Canceling conversion will be done.";
            // Null-conditional calls make a cancel before any run, or a repeated cancel, do
            // nothing beyond the message; setting the field to null afterwards keeps the disposed
            // source from being cancelled or disposed again.
            m_cancelTokenSource?.Cancel();
            m_cancelTokenSource?.Dispose();
            m_cancelTokenSource = null;
        }

        /// <summary>
        ///     Executed by the Gui if selecting this class as main viewmodel.
        /// </summary>
        public void Select()
        {
            // nothing to do here
        }

        #endregion ISelectable implementation
    }
}
