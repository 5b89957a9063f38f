/*
 * Builds the Unity container for one device. Base overrides supply the shared standards document
 * and a false autoUpdateDate to constructors. The private and public type maps are registered,
 * then the communication helper and product id are added as instances. A trace logger is created
 * on that same helper. The single types are created last, once every registration above is in
 * place.
 */
using System.Collections.Generic;
using System.Linq;
using Unity.Resolution;
using System.Xml;
using Seldavex.Common.DependencyInjectionTools;
using Seldavex.Common.DependencyInjectionTools.Extentions;
using Seldavex.Common.HardwareTools.Handlers;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.StandardCommunication.Tools;
using System.Runtime.CompilerServices;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;


namespace Seldavex.Hardware.TeslaHardware
{
    internal sealed class ComponentFactory : HardwareFactory
    {
        #region Private fields

        /// <summary>
        /// Loaded once per process and shared by every factory instance. GetOverrides and the
        /// AudiometerStandard registration both hand out this same document.
        /// </summary>
        private static readonly System.Xml.XmlDocument AudiometerStandardDocument = 
            AudiometerStandard.LoadAudiometerStandard();

        #endregion


        public ComponentFactory(CommunicationHelper communicationHelper, ProductIdHandler productIdHandler)
            : base(GetOverrides().ToArray())
        {
            RegisterPrivateTypes(new PrivateTypeMaps());
            RegisterPublicTypes(new PublicTypeMaps());
            
            // CalibrationConditions is passed as a method group, so it is resolved only when
            // AudiometerStandard is built, not at registration.
            UnityContainer.RegisterSingleTypeAndConstructorDelayed<AudiometerStandard>(
                () => AudiometerStandardDocument,
                Resolve<CalibrationConditions>);

            RegisterInstance(communicationHelper);
            RegisterInstance(productIdHandler);
            RegisterNull<ILocalSettings>();

            // The trace logger is tied to the same helper that was just registered, and its output
            // is switched by the CommunicationLogging feature toggle.
            LoggerManager.CreateTraceLogger(Properties.Resources.CDC__PID_D001, communicationHelper, Event.SoundRoomMonitor)
                .EnableLogging = FeatureToggle.FeatureEnabled("CommunicationLogging");

            CreateSingleTypes();
        }

        private static IEnumerable<ResolverOverride> GetOverrides()
        {
            yield return new ParameterOverride("standardsDoc", AudiometerStandardDocument);
            yield return new ParameterOverride("autoUpdateDate", false);
        }
    }
}
