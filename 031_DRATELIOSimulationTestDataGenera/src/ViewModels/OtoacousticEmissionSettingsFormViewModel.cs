/*
 * A settings form for simulated otoacoustic emission test data: the user picks a protocol, graph
 * type, result status and two flags, and the form assembles them into a CustomOaeSettings.
 * Changing the protocol, graph type or either flag rebuilds the list of editable numeric values
 * for the current protocol. Edits inside those value view models are relayed as a change of
 * CustomValueViewModels, so bindings can re-read them. The auto-stop and reversed flags only count
 * while Result is Used, and Result raises change notifications for both flags when it changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.Simulation.TestDataGenerator.Class.Oae;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class OtoacousticEmissionSettingsFormViewModel : FormViewModel
    {
        #region Fields

        private OaeProtocol m_protocol;

        private InstrumentGraphType m_graphType;

        private MeasurementStatus m_result;

        private bool m_isReversed;

        private bool m_isAutoStop = true;

        #endregion


        public OtoacousticEmissionSettingsFormViewModel()
        {
            // The collection must exist before Protocol is assigned below, because the Protocol
            // setter rebuilds it and would otherwise dereference null.
            CustomValueViewModels = new ObservableCollection<CustomValueViewModel<double>>();
            Protocols = CreateProtocols();
            // The first protocol from CreateProtocols, TEOAE_NonLinear without the modified flag,
            // becomes the default, so the initial custom value list is empty.
            Protocol = Protocols.First();
            GraphType = InstrumentGraphType.XY;
            Result = MeasurementStatus.Successful;
        }

        public ICollection<CustomValueViewModel<double>> CustomValueViewModels { get; }

        public IEnumerable<OaeProtocol> Protocols { get; }

        #region Overrides of FormViewModel

        public override EarSide EarSide { get; set; }

        #endregion

        public string TitleProtocolType => "Protocol Type";

        public string TitleGraphType => "Graph Type";

        public string TitleResult => "Result";

        public string TitleAutoStop => "AutoStop Measurement";

        public string TitleReversed => "Reversed Measurement";

        #region CustomSettings

        /// <summary>
        /// Built anew on every read from the current selections and the live value list. IsAutoStop
        /// and IsReversed are read through their getters, so both arrive as false unless Result is
        /// Used.
        /// </summary>
        public CustomOaeSettings CustomSettings => new CustomOaeSettings(Protocol, GraphType, Result, IsAutoStop, IsReversed, CustomValueViewModels);

        #endregion

        public OaeProtocol Protocol
        {
            get => m_protocol;
            // Rebuilds the value list for the new protocol and then notifies both the list and the
            // selection.
            set
            {
                m_protocol = value;
                UpdateCustomValueViewModels();
                OnPropertyChanged(nameof(CustomValueViewModels));
                OnPropertyChanged(nameof(Protocol));
            }
        }

        public bool IsAutoStop
        {
            // The stored flag is kept even while hidden. Setting it to true under Result
            // Successful still reads false, and it reappears once Result becomes Used.
            get => Result == MeasurementStatus.Used && m_isAutoStop;
            set
            {
                m_isAutoStop = value;
                UpdateCustomValueViewModels();
                OnPropertyChanged(nameof(IsAutoStop));
            }
        }
        public bool IsReversed
        {
            get => Result == MeasurementStatus.Used && m_isReversed;
            set
            {
                m_isReversed = value;
                UpdateCustomValueViewModels();
                OnPropertyChanged(nameof(IsReversed));
            }
        }


        public InstrumentGraphType GraphType
        {
            get => m_graphType;
            set
            {
                m_graphType = value;
                UpdateCustomValueViewModels();
                OnPropertyChanged(nameof(GraphType));
            }
        }

        public MeasurementStatus Result
        {
            get => m_result;
            set
            {
                // IsNotUsed, IsAutoStop and IsReversed are all computed from Result, so each needs
                // its own notification here.
                m_result = value;
                OnPropertyChanged(nameof(Result));
                OnPropertyChanged(nameof(IsNotUsed));
                OnPropertyChanged(nameof(IsAutoStop));
                OnPropertyChanged(nameof(IsReversed));
            }
        }
        /// <summary>
        /// True only while Result is Used, the same condition under which the two flags report
        /// their stored values.
        /// </summary>
        public bool IsNotUsed => Result == MeasurementStatus.Used;

        #region Overrides of FormViewModel

        public override bool? ShowEarSidesInterchanged { get; set; }

        #endregion

        /// <summary>
        /// Only XY and Whisper are offered, even though the enum may hold other values.
        /// </summary>
        public IEnumerable<InstrumentGraphType> GraphTypes
        {
            get
            {
                yield return InstrumentGraphType.XY;
                yield return InstrumentGraphType.Whisper;
            }
        }

        public IEnumerable<MeasurementStatus> MeasurementStatusList
        {
            get
            {
                yield return MeasurementStatus.NotDone;
                yield return MeasurementStatus.Successful;
                yield return MeasurementStatus.Unsuccessful;
                yield return MeasurementStatus.UnsuccessfulEarExudate;
                yield return MeasurementStatus.Used;
                yield return MeasurementStatus.UsedNoMeasurementAvailable;
                yield return MeasurementStatus.Canceled;
            }
        }

        /// <summary>
        /// Replaces the contents of the bound collection in place rather than assigning a new one,
        /// since CustomValueViewModels has no setter.
        /// </summary>
        private void UpdateCustomValueViewModels()
        {
            // Handlers are detached before clearing, so discarded view models no longer raise
            // CustomValueViewModels changes.
            CustomValueViewModels.ForEach(vm => vm.PropertyChanged -= CustomOaeValuesPropertyChanged);
            CustomValueViewModels.Clear();

            // Only a protocol built with the modified flag gets custom values. Any other protocol
            // leaves the list empty.
            var customValueViewModels = m_protocol.IsModified
                ? CustomOaeValuesFactory.CreateCustomOaeValues(m_protocol)
                : Enumerable.Empty<CustomValueViewModel<double>>();

            customValueViewModels.ForEach(vm =>
            {
                CustomValueViewModels.Add(vm);
                vm.PropertyChanged += CustomOaeValuesPropertyChanged;
            });
        }

        /// <summary>
        /// Any property change inside a single value is reported as a change of the whole
        /// collection.
        /// </summary>
        private void CustomOaeValuesPropertyChanged(object sender, PropertyChangedEventArgs e) => OnPropertyChanged(nameof(CustomValueViewModels));

        /// <summary>
        /// A lazy iterator: every enumeration creates fresh OaeProtocol objects in this order. The
        /// second argument, true, yields a modified variant that receives custom values.
        /// </summary>
        private IEnumerable<OaeProtocol> CreateProtocols()
        {
            yield return new OaeProtocol(OaeProtocolType.TEOAE_NonLinear);
            yield return new OaeProtocol(OaeProtocolType.TEOAE_Transient);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_DpGram);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_DpGram, true);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_DpGramSweep);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_DpGramSweep, true);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_ITCSDistortion);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_ITCSDistortion, true);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_GrowdiDAE);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_GrowdiDAE, true);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_ITCSGrowth);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_AbsMonitoring);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_ITCSmonitoring);
            yield return new OaeProtocol(OaeProtocolType.DPOAE_ITCSmonitoring, true);
            yield return new OaeProtocol(OaeProtocolType.SOAE);
            yield return new OaeProtocol(OaeProtocolType.SOAE, true);
        }

        #region Reset

        public void Reset(DeviceTypeViewModel device)
        {
            // No special Properties to reset
        }

        #endregion
    }
}
