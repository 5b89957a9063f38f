/*
 * Connects the application to the Noah module API as a module and turns Noah notifications into
 * the PatientChanged and PrepareDisconnection events for consumers. The constructor connects at
 * once, and every notification then passes through EventPublisher_Notify, which chooses between
 * reconnecting and disconnecting. The m_acceptToChangePatient flag links the calls:
 * CanSwitchPatient sets it from the consumers' answer, a later patient-changed notification reads
 * it, and raising PatientChanged clears it again. The remaining properties wrap the live ModuleApi
 * in new adapter objects on each read, so they need a connection made since the last disconnect.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Himsa.Noah.Modules;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
using DRATELIO.SybeNo.Class;
using NotifyDelegate = DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces.NotifyDelegate;
using Action = Himsa.Noah.Modules.Action;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    /// <summary>
    /// This class connects the IMC with Noah4
    /// </summary>
    public class Noah4ModuleInterface : INoahXModuleInterface, ICallbackHandler, INoahProperties
    {
        #region Members

        /// <summary>
        /// Created on connect and set to null on disconnect, so members that dereference it work
        /// only while a connection made since the last disconnect exists.
        /// </summary>
        protected ModuleAPI ModuleApi;
        private int ModuleId { get; }
        /// <summary>
        /// True only between a CanSwitchPatient call whose consumers agreed and the next
        /// PatientChanged event; it decides whether a Noah patient change reconnects or
        /// disconnects.
        /// </summary>
        private bool m_acceptToChangePatient;

        #endregion

        #region ctor

        public Noah4ModuleInterface(IModuleServerControl moduleServerControl, int moduleId)
        {
            // ModuleId must be set before connecting, because Connect sends it to Noah.
            ModuleId = moduleId;
            m_acceptToChangePatient = false;
            ConnectAndRegisterEventSink();
        }

        #endregion

        #region EventPublisher_Notify

        private void EventPublisher_Notify(object sender, EventArgs e)
        {
            try
            {
                if (e is NotifyEventArgs args)
                {
                    Trace.WriteLine("---> EventPublisher_Notify = " + args.Notification);
                    switch (args.Notification)
                    {
                        case NotificationType.RequestProgramExit:
                            NotificationTypeModuleDisconnect();
                            break;
                        case NotificationType.NOAHPatientChanged:
                            // Consent was given ahead of time by CanSwitchPatient, so the module
                            // drops the old connection, reconnects for the new patient and only
                            // then tells consumers.
                            if (m_acceptToChangePatient)
                            {
                                DisconnectFromNoah();
                                ConnectAndRegisterEventSink();
                                NotificationTypePatientChanged();
                            }
                            else
                            {
                                // Without prior consent the patient change ends the connection,
                                // after consumers have been warned through PrepareDisconnection.
                                NotificationTypeModuleDisconnect();
                            }
                            break;
                        case NotificationType.NOAHSessionChanged:
                        case NotificationType.NOAHPatientNOAHSessionChanged:
                            NotificationTypePatientChanged();
                            break;
                        default:
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed here, so they never propagate back into the Noah
                // event publisher.
                MessageLogger.Log(LogLevel.Error, typeof(Noah4ModuleInterface),
                    "EventPublisher_Notify -> An exception occurs somewhere in this method.", ex);
            }
        }

        private void NotificationTypePatientChanged()
        {
            PatientChanged?.Invoke();
            // Cleared after notifying, so every later patient change needs fresh consent from
            // CanSwitchPatient.
            m_acceptToChangePatient = false;
        }

        private void NotificationTypeModuleDisconnect()
        {
            // Consumers are warned while ModuleApi is still connected, so they can still read from
            // it in their handlers.
            PrepareDisconnection?.Invoke();
            DisconnectFromNoah();
        }

        /// <summary>
        ///     Ask possible consumers if and where they want to switch to another patient.
        /// </summary>
        /// <returns>Returns false, if somebody does not accept to close the patient</returns>
        public bool CanSwitchPatient()
        {
            // Reset first, so a refusal, no subscriber or an exception thrown by a handler leaves
            // no consent left over from an earlier call.
            m_acceptToChangePatient = false;
            if (AcceptToChangePatient != null)
            {
                // Every subscriber is asked in turn, and a single refusal withholds consent.
                bool accept = true;
                foreach (RequestDelegate handler in AcceptToChangePatient.GetInvocationList())
                {
                    if (!handler())
                    {
                        accept = false;
                        break;
                    }
                }
                m_acceptToChangePatient = accept;
            }
            return m_acceptToChangePatient;
        }

        /// <summary>
        ///     Ask possible consumers if they accepts to disconnect.
        /// </summary>
        /// <returns>Returns false, if somebody does not accept to disconnect</returns>
        public bool AcceptToDisconnect()
        {
            // No subscriber counts as consent to disconnect; otherwise a single refusal withholds it.
            return AcceptToDosconnect == null || AcceptToDosconnect.GetInvocationList().Cast<RequestDelegate>().All(handler => handler());
        }

        #endregion

        #region Connect And Disconnect 

        private bool ConnectAndRegisterEventSink()
        {
            // An existing instance is reused; after DisconnectFromNoah has nulled it, a new one is
            // created here.
            if (ModuleApi == null) ModuleApi = new ModuleAPI();

            try
            {
                ModuleApi.Connect(ModuleId, this);
                // The handler is attached only after Connect succeeds, so a failed connect leaves
                // no subscription behind.
                ModuleApi.EventPublisher.Notify += EventPublisher_Notify;
                Connected = true;
            }
            catch
            {
                // Any connect failure is swallowed; it shows only through Connected and the return
                // value.
                Connected = false;
            }

            return Connected;
        }

        private void DisconnectFromNoah()
        {
            Connected = false;
            // Unsubscribing before Disconnect keeps this handler from running against a module
            // that is being torn down.
            ModuleApi.EventPublisher.Notify -= EventPublisher_Notify;
            ModuleApi.Disconnect();
            ModuleApi.Dispose();
            // Nulling it makes the next ConnectAndRegisterEventSink create a new ModuleAPI instead
            // of reusing the disposed one.
            ModuleApi = null;
        }
        #endregion

        #region INoahXModuleServer (Properties)

        public INoahProperties Properties => this;

        /// <summary>
        /// Builds a new holder on every read and calls GetLaunchInfo once for each copied field.
        /// </summary>
        public INoahLaunchInfo LaunchInfo =>
            new NoahLaunchInfo
            {
                IMCClient = ModuleApi.GetLaunchInfo().IMCClient,
                ModuleId = ModuleApi.GetLaunchInfo().ModuleId
            };

        public INoahXAction CreateAction()
        {
            // Every action created here carries the same fixed data type values and the same
            // placeholder description.
            DataType dataType = new DataType {Code = 1, Format = 0, FormatExt = 0 };
            Action action = new Action { DataType = dataType, Description = "..."};
            return new Noah4Action(action);
        }

        public INoahXDataType CreateDataType()
        {
            return new Noah4DataType(new DataType());
        }

        public INoahXDataType CreateDataType(short code, short format, int formatExt)
        {
            return new Noah4DataType(new DataType {Code = code, Format = format, FormatExt = formatExt});
        }

        public bool ShowPatientBrowser()
        {
            int[] tmpCounters = null;
            bool result;

            // When Noah reports that a patient was set, consumers get PatientChanged directly, and
            // the consent flag is cleared as with any patient change.
            if (result = ModuleApi.SetPatientByInfo(tmpCounters, out _))
            {
                NotificationTypePatientChanged();
            }

            return result;
        }

        public void NoahProperties()
        {
        }

        public INoahXClient CurrentClient
        {
            // Each read wraps the live ModuleApi in a new object, so nothing is cached between
            // reads.
            get { return new Noah4Client(ModuleApi); }
        }

        public INoahXSession CurrentSession
        {
            get { return new Noah4Session(ModuleApi.CurrentSession); }
        }

        public INoahXUser CurrentUser
        {
            get { return new Noah4User(ModuleApi.CurrentUser); }
        }

        public INoahXAction CurrentStartupAction
        {
            get
            {
                // When disconnected, a wrapper around null is returned without touching ModuleApi,
                // which may be null then.
                if (Connected)
                {
                    LaunchInfo launchinfo = ModuleApi.GetLaunchInfo();
                    return new Noah4Action(launchinfo.Action);
                }

                return new Noah4Action(null);
            }
        }

        public bool Connected { get; private set; }

        public event INoahXModuleInterface_ActionListChangedEventHandler ActionListChanged;
        public event INoahXModuleInterface_SafeToCloseEventHandler SafeToClose;
        public event RequestDelegate AcceptToChangePatient;
        public event RequestDelegate AcceptToDosconnect;
        public event NotifyDelegate PrepareDisconnection;
        public event NotifyDelegate PatientChanged;

        /// <summary>
        /// Both limits are read from the static Noah properties, not through this instance's
        /// connection.
        /// </summary>
        public int? PublicDataMaxSize => ModuleAPI.GetNoahProperties().MaxBigBlobSize;

        public int? PrivateDataMaxSize => ModuleAPI.GetNoahProperties().MaxSmallBlobSize;

        #endregion

        #region LaunchInfo - class

        public class NoahLaunchInfo : INoahLaunchInfo
        {
            #region INoahXLaunchinfo
            public object IMCClient { get; set; }
            public int? ModuleId { get; set; }
            #endregion
        }
        #endregion
    }
}
