/*
 * Builds the print preview for the patient's current session. The content is a general info block,
 * then one view model per measurement chosen by its filter type, then an optional misc info block;
 * header and footer come from the patient and the report settings. The constructor requires a
 * selected session and sets the PDF fallback file name, then adds the document and fills and
 * refreshes it. TestDataViewModels and CreateTestDataViewModel are virtual, so derived previews
 * can change which measurements appear and how each is rendered.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Rendering;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Printing
{
    /// <summary>
    /// Is a wrapper for the view in the main control.
    /// </summary>
    public class SessionPreviewViewModel : PrintPreviewViewModel
    {
        /// <summary>
        /// These are protected so that derived previews can read the same patient and settings.
        /// </summary>
        protected readonly PatientViewModel m_patientViewModel;
        protected readonly ReportSettings m_reportSettings;

        public SessionPreviewViewModel(PatientViewModel patientViewModel, ReportSettings reportSettings, IPrintTemplateProvider printTemplateProvider, DisplayOptions displayOptions)
        {
            // Checked up front because TestDataViewModels, MiscInfoViewModel and the SISI case all
            // read CurrentSessionViewModel later, when the content is enumerated. Without this
            // check the failure would happen deep inside content creation instead.
            if (patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel == null)
            {
                throw new NullReferenceException("a session must be selected for printing");
            }

            m_patientViewModel = patientViewModel;
            m_reportSettings = reportSettings;
            PrintTemplateProvider = printTemplateProvider;
            DisplayOptions = displayOptions;
            // The PDF printer, the preview's fallback, writes the file the PDF export would write.
            PrintingService.PdfPrinter.Filename = SettingsManager.Get<ExportSettings>().ToFilePath(FileExtensions.Pdf, patientViewModel);

            // These calls run only after every field read by CreateContent, CreateHeader and Title
            // has been assigned.
            AddDocument();
            UpdateContent();
            Update();
        }

        public DisplayOptions DisplayOptions { get; }

        public override string Title
        {
            get
            {
                // Without a patient name the title is just the localized preview title; otherwise
                // it reads "<name> - <preview title>".
                if (string.IsNullOrEmpty(m_patientViewModel.Name))
                {
                    return LanguageReader.Instance.GetString(StringIDEnum.IDS_PREVIEW_TITLE);
                }

                return m_patientViewModel.Name + " - " + LanguageReader.Instance.GetString(StringIDEnum.IDS_PREVIEW_TITLE);
            }
        }

        protected override IPrintTemplateProvider PrintTemplateProvider { get; }

        /// <summary>
        /// This is a lazy iterator, so each enumeration builds new view models in a fixed order.
        /// The general info comes first, then the measurements in session order, then misc info
        /// only when ShowAnyMiscInfo is set.
        /// </summary>
        private IEnumerable<object> ViewModels
        {
            get
            {
                yield return new GeneralInfoViewModel(m_patientViewModel, m_reportSettings);

                foreach (var testDataViewModel in TestDataViewModels)
                {
                    yield return testDataViewModel;
                }

                if (m_reportSettings.ShowAnyMiscInfo)
                {
                    yield return new MiscInfoViewModel(m_patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel, m_reportSettings);
                }
            }
        }

        protected virtual IEnumerable TestDataViewModels
        {
            get
            {
                // Select is deferred, so CreateTestDataViewModel runs for each measurement only
                // while ViewModels is enumerated. An unsupported filter type therefore throws at
                // that point.
                return m_patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>().Select(CreateTestDataViewModel);
            }
        }

        protected virtual BaseViewModel CreateTestDataViewModel(MeasurementViewModel measurementViewModel)
        {
            // The filter type alone decides which view model renders the measurement.
            var measurementFilterType = measurementViewModel.Model.GetMeasurementFilterType();

            switch (measurementFilterType)
            {
                // These measurement types are shown as a plain TestDataViewModel using the
                // preview's DisplayOptions.
                case MeasurementFilterTypeEnum.Hearingloss:
                case MeasurementFilterTypeEnum.Noah:
                case MeasurementFilterTypeEnum.Tymp:
                case MeasurementFilterTypeEnum.Tympanometry226Hz:
                case MeasurementFilterTypeEnum.Tympanometry678Hz:
                case MeasurementFilterTypeEnum.Tympanometry800Hz:
                case MeasurementFilterTypeEnum.Tympanometry1000Hz:
                case MeasurementFilterTypeEnum.ETFIntact:
                case MeasurementFilterTypeEnum.ETFPerforated:
                case MeasurementFilterTypeEnum.OAEScreening:
                case MeasurementFilterTypeEnum.OAEDiagnostics:
                case MeasurementFilterTypeEnum.TransientOAE:
                case MeasurementFilterTypeEnum.DP4s:
                case MeasurementFilterTypeEnum.DP2s:
                case MeasurementFilterTypeEnum.TE64s:
                case MeasurementFilterTypeEnum.TE32s:
                case MeasurementFilterTypeEnum.NHS17s:
                case MeasurementFilterTypeEnum.NHS17sModified:
                case MeasurementFilterTypeEnum.NHS35s:
                case MeasurementFilterTypeEnum.NHS35sModified:
                case MeasurementFilterTypeEnum.NHS35d:
                case MeasurementFilterTypeEnum.NHS35dModified:
                case MeasurementFilterTypeEnum.NHS35u:
                case MeasurementFilterTypeEnum.NHS35uModified:
                case MeasurementFilterTypeEnum.HighLevel:
                case MeasurementFilterTypeEnum.HighLevelModified:
                case MeasurementFilterTypeEnum.MediumLevel:
                case MeasurementFilterTypeEnum.MediumLevelModified:
                {
                    return new TestDataViewModel(measurementViewModel.Model, DisplayOptions);
                }
                    
                // When the reflexes were emptied, these combined types print as a single view with
                // the fixed PrintTympReflex options instead of the preview's DisplayOptions.
                // Otherwise they print as a stacked tymp and reflex view.
                case MeasurementFilterTypeEnum.DualTymp:
                case MeasurementFilterTypeEnum.Reflex:
                case MeasurementFilterTypeEnum.TympReflex226Hz:
                case MeasurementFilterTypeEnum.TympReflex1000Hz:
                {
                    var dualTestData = measurementViewModel.Model;
                    if (dualTestData.HasEmptiedReflexes())
                    {
                        return new TestDataViewModel(dualTestData, MeasurementViewModels.Class.DisplayOptions.PrintTympReflex);
                    }

                    return new DualTympReflexStackViewModel(dualTestData);
                }

                // DualReflex always uses the stacked reflex view, with no emptied-reflex check.
                case MeasurementFilterTypeEnum.DualReflex:
                {
                    return new ReflexStackViewModel(measurementViewModel.Model);
                }

                // All reflex decay variants share one stacked decay view.
                case MeasurementFilterTypeEnum.DualTympReflexDecay:
                case MeasurementFilterTypeEnum.DualReflexDecay:
                case MeasurementFilterTypeEnum.ReflexDecay:
                case MeasurementFilterTypeEnum.ReflexDecayIPSI:
                case MeasurementFilterTypeEnum.ReflexDecayCONTRA:
                {
                    return new ReflexDecayStackViewModel(measurementViewModel.Model);
                }

                // Audiogram-like types get their legend turned on, but only when the view model
                // supports one.
                case MeasurementFilterTypeEnum.AudiogramNoMask:
                case MeasurementFilterTypeEnum.ABR:
                case MeasurementFilterTypeEnum.PLAB:
                case MeasurementFilterTypeEnum.BoneConduction:
                case MeasurementFilterTypeEnum.ChildAudiogram:
                case MeasurementFilterTypeEnum.StandardAudiogram:
                case MeasurementFilterTypeEnum.ToneAudiometryManual:
                case MeasurementFilterTypeEnum.ToneAudiometryAutomatic:
                case MeasurementFilterTypeEnum.Speech:
                case MeasurementFilterTypeEnum.FreiburgerAudiometry:
                case MeasurementFilterTypeEnum.HighFrequency:
                {
                    var testDataViewModel = new TestDataViewModel(measurementViewModel.Model, DisplayOptions);
                    if (testDataViewModel.SupportsAudiogramLegend)
                    {
                        testDataViewModel.ShowHideAudiogramLegend(true);
                    }

                    return testDataViewModel;
                }

                // DualSISI gets its own view model, without DisplayOptions.
                case MeasurementFilterTypeEnum.DualSISI:
                {
                    return new DualSisiViewModel(measurementViewModel.Model);
                }

                // A single SISI measurement is paired with the current session's DualSisi
                // supporting data, and its legend is shown without a support check.
                case MeasurementFilterTypeEnum.SISI:
                {
                    var testDataViewModel = new SupplementedTestDataViewModel(
                        measurementViewModel.Model,
                        m_patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.GetSupportingTestData(MeasurementTypeEnum.DualSisi),
                        DisplayOptions);
                    testDataViewModel.ShowHideAudiogramLegend(true);
                    return testDataViewModel;
                }

                // These types fall back to a plain TestDataViewModel without a legend. This
                // includes Unknown, and DualTympReflex, which is handled differently from DualTymp
                // above.
                case MeasurementFilterTypeEnum.CrosscheckABR:
                case MeasurementFilterTypeEnum.ChildSpeech:
                case MeasurementFilterTypeEnum.CDT:
                case MeasurementFilterTypeEnum.CrosscheckNoah:
                case MeasurementFilterTypeEnum.EPT:
                case MeasurementFilterTypeEnum.DPOAEThresholds:
                case MeasurementFilterTypeEnum.Unknown:
                case MeasurementFilterTypeEnum.MLS11:
                case MeasurementFilterTypeEnum.DPOAEInputOutput:
                case MeasurementFilterTypeEnum.TymPanel:
                case MeasurementFilterTypeEnum.DualTympReflex:
                case MeasurementFilterTypeEnum.Tinnitus:
                case MeasurementFilterTypeEnum.Stenger:
                case MeasurementFilterTypeEnum.ABLB:
                case MeasurementFilterTypeEnum.MlbAudiometry:
                case MeasurementFilterTypeEnum.ToneDecayAudiometry:
                case MeasurementFilterTypeEnum.Langenbeck:
                case MeasurementFilterTypeEnum.SpeechInNoise:
                case MeasurementFilterTypeEnum.QuickSinAudiometry:
                    return new TestDataViewModel(measurementViewModel.Model, DisplayOptions);
                
                // None is rejected with InvalidEnumArgumentException, and any value not listed
                // gets ArgumentOutOfRangeException. Both are raised while ViewModels is
                // enumerated.
                case MeasurementFilterTypeEnum.None:
                    throw new InvalidEnumArgumentException("measurementFilterType");
                default:
                    throw new ArgumentOutOfRangeException("measurementFilterType", measurementFilterType, null);
            }
        }

        protected override System.Windows.Documents.FlowDocument CreateContent()
        {
            // Passes the lazy ViewModels sequence to the CreateContent extension, which builds the
            // flow document from it.
            return this.CreateContent(ViewModels);
        }

        protected override Common.WpfPrinting.IDocumentMetaData CreateHeader()
        {
            // The header reads the same patient and report settings as the general info block.
            return new HeaderViewModel(m_patientViewModel, m_reportSettings);
        }

        protected override Common.WpfPrinting.IDocumentMetaData CreateFooter()
        {
            return new FooterViewModel();
        }
    }
}
