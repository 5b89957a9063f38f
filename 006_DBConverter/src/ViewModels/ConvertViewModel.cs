/*
 * Runs the conversion of the chosen patients on a worker task, tracks an overall percentage, and
 * afterwards builds the summary list and the per-session list that the result view shows.
 * SaveCheckedPatientsInDatabase gives each patient an equal share of 100 and passes
 * IncrementProgressCircle down so the patient can advance the shared percentage in small steps.
 * After each patient it sets the total to that patient's full share. When the loop ends,
 * PrepareConversionResult fills both result lists and UpdateUserInterface marks the run finished
 * and invokes the callback handed to the constructor. StartCancel signals the token source created
 * by the save call, and the loop checks it before each patient.
 */
using DRATELIO.Common.Logging.Enums;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DBConverter.Class;
using DBConverter.Interfaces;

namespace DBConverter.ViewModels
{
    public class ConvertViewModel : BaseViewModel, ISelectable
    {
        /// <summary>
        /// Invoked once, after the results are prepared; it may be null because it is only called
        /// through ?.Invoke.
        /// </summary>
        private readonly Action m_conversionFinishedAction;
        private double m_overallPercentage;
        private Visibility m_progressBarVisibility;
        private string m_messageText;
        /// <summary>
        /// Created anew by each SaveCheckedPatientsInDatabase call, and null before a run and after
        /// StartCancel.
        /// </summary>
        private CancellationTokenSource m_cancelTokenSource;
        private bool m_detailedResult;
        private string m_typeOfResult;
        private bool m_isConversionFinished;

        /// <summary>
        /// Both result lists are only appended to and never cleared; the message in
        /// UpdateUserInterface asks for a restart before another conversion.
        /// </summary>
        private List<string> m_shortStatisticOfConversion = new List<string>();

        private List<IVirtualizingItem<string>> m_detailedStatisticOfConversion =
            new List<IVirtualizingItem<string>>();

        public ConvertViewModel(Action conversionFinishedAction)
        {
            m_conversionFinishedAction = conversionFinishedAction;
        }

        /// <summary>
        /// Casting one branch gives the conditional a common type; a List&lt;string&gt; converts to
        /// IEnumerable&lt;object&gt; through covariance.
        /// </summary>
        public IEnumerable<object> ConversionResult
            => IsDetailedResult ? (IEnumerable<object>) m_detailedStatisticOfConversion : m_shortStatisticOfConversion;

        public double OverallPercentage
        {
            get => m_overallPercentage;
            set
            {
                m_overallPercentage = value;
                OnPropertyChanged();
            }
        }

        public Visibility ProgressBarVisibility
        {
            get => m_progressBarVisibility;
            set
            {
                m_progressBarVisibility = value;
                OnPropertyChanged();
            }
        }

        public string TypeOfResult
        {
            get => m_typeOfResult;
            set
            {
                m_typeOfResult = value;
                OnPropertyChanged();
            }
        }

        public string Message4User
        {
            get => m_messageText;
            private set
            {
                m_messageText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new command object is built on every read of the property, here and for the other
        /// commands.
        /// </summary>
        public ICommand ShowOverviewResultCommand
            => new SimpleCommand(() => IsDetailedResult = false,
                "Show Overview");

        public ICommand ShowDetailedResultCommand
            => new SimpleCommand(() => IsDetailedResult = true,
                "Show Details");


        public bool IsDetailedResult
        {
            get => m_detailedResult;
            set
            {
                m_detailedResult = value;
                OnPropertyChanged();
                // ConversionResult depends on this flag, so the bound list must re-read it to
                // switch collections.
                OnPropertyChanged(nameof(ConversionResult));
            }
        }


        /// <summary>
        /// Copies only the list currently displayed, joining each item's string form with newlines.
        /// </summary>
        public ICommand CopyToClipboard => new SimpleCommand(() => Clipboard.SetText(string.Join("\n", ConversionResult)),
                "Copy to clipboard");

        public string WindowHeader => "Convert";

        public bool IsConversionFinished
        {
            get => m_isConversionFinished;
            private set
            {
                m_isConversionFinished = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Called by each patient during its save with fractions of its share, so the bar moves
        /// while a single patient is processed.
        /// </summary>
        public void IncrementProgressCircle(double increment)
        {
            OverallPercentage += increment;
        }

        /// <summary>
        /// The caller cannot await this method; completion is seen through IsConversionFinished and
        /// the finished callback.
        /// </summary>
        public async void SaveCheckedPatientsInDatabase(IList<DRATELIOPatientViewModel> patientViewModels,
            int numberOfCorruptPatients)
        {
            OverallPercentage = 0;
            // Example: 4 patients give 25 each. With an empty list the double division yields
            // infinity, the loop does nothing, and the total is then set to 100.
            double singlePercentage = 100.0 / patientViewModels.Count;
            m_cancelTokenSource = new CancellationTokenSource();
            var ct = m_cancelTokenSource.Token;

            try
            {
                await Task.Run(async () =>
                {
                    foreach (DRATELIOPatientViewModel patient in patientViewModels)
                    {
                        if (ct.IsCancellationRequested) break;
                        // The snapshot lets the line after the save set the total to exactly snapshot
                        // + share. For example, 25 + 25 = 50 whether the patient's own steps added up
                        // to the full 25, stopped early on cancel, or added nothing because the
                        // patient was not selected.
                        var overall = OverallPercentage;
                        await patient.SavePatientAsync(IncrementProgressCircle, singlePercentage, ct);
                        // Each patient is released right after its save, before the next one starts.
                        patient.Release();
                        OverallPercentage = singlePercentage + overall;

                    }
                }, ct);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                MessageLogger.Log(LogLevel.Info, GetType(), "Conversion stopped:\n" + e);
            }

            // After a cancel the bar keeps its partial value.
            if (!ct.IsCancellationRequested)
            {
                OverallPercentage = 100;
            }

            // Results are built even after a cancel and cover every patient in the list, including
            // the ones that were not processed.
            PrepareConversionResult(patientViewModels, numberOfCorruptPatients);
            UpdateUserInterface();
        }

        /// <summary>
        /// The detailed list gets, for each patient, a PatientResult header followed by that
        /// patient's session statistics. A patient with no statistics gets a single
        /// SessionStatistic built with no arguments in their place.
        /// </summary>
        protected void PrepareConversionResult(IList<DRATELIOPatientViewModel> patientViewModels,
            int numberOfCorruptPatients)
        {
            var conversionStatistic =
                new ConversionStatisticViewModel(patientViewModels, numberOfCorruptPatients);
            m_shortStatisticOfConversion.AddRange(conversionStatistic.ShortStatisticOfConversion.ToList());

            MessageLogger.Log(LogLevel.Info, GetType(),
                "Result overview:\n" + string.Join("\n", m_shortStatisticOfConversion));

            foreach (DRATELIOPatientViewModel p in patientViewModels)
            {
                m_detailedStatisticOfConversion.Add(new PatientResult(p, true));

                if (p.SessionsResultStatistic.Any())
                {
                    m_detailedStatisticOfConversion.AddRange(p.SessionsResultStatistic);
                    continue;
                }

                m_detailedStatisticOfConversion.Add(new SessionStatistic());
            }
        }

        /// <summary>
        /// The flag is set first and the result list is refreshed before the callback runs, so the
        /// caller sees the finished state.
        /// </summary>
        private void UpdateUserInterface()
        {
            IsConversionFinished = true;
            OnPropertyChanged(nameof(ConversionResult));
            Message4User = "Please restart the DBConverter if you want to perform an additional conversion process.";
            m_conversionFinishedAction?.Invoke();
        }

        /// <summary>
        /// After the first call the token source is null, so a repeated call only sets the message
        /// again.
        /// </summary>
        public void StartCancel()
        {
            Message4User = "Please wait. Canceling conversion will be done.";
            m_cancelTokenSource?.Cancel();
            m_cancelTokenSource?.Dispose();
            m_cancelTokenSource = null;
        }

        /// <summary>
        /// Left empty; MainWindowViewModel calls it whenever this view becomes the selected one.
        /// </summary>
        public void Select()
        {
        }
    }
}
