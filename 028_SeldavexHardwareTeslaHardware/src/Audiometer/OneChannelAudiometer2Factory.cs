/*
 * Builds a one-channel audiometer. It registers a channel handler holding the single channel mask
 * 0x01, an ActiveState and a FrequencyHandler in the container, and keeps them only for the
 * duration of one resolve.
 */
using Seldavex.Common.DependencyInjectionTools;
using Seldavex.Common.DependencyInjectionTools.Extentions;
using Seldavex.Common.HardwareTools.Models;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.GeneralHardware.Audiometer;
using Unity;

namespace Seldavex.Hardware.TeslaHardware.Audiometer
{
    internal class OneChannelAudiometer2Factory : IFactory<IAudiometer2>
    {
        private readonly IUnityContainer unityContainer;

        public OneChannelAudiometer2Factory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        public IAudiometer2 Resolve()
        {
            using (unityContainer.RegisterTemporary(new AllChannelsHandler(new ushort[] { 0x01 })))
            using (unityContainer.RegisterTemporary<ActiveState>())
            using (unityContainer.RegisterTemporary<FrequencyHandler>())
            {
                // The resolve must happen inside the using blocks so that the audiometer's
                // dependencies see these registrations. The handles returned by RegisterTemporary
                // are disposed as soon as Resolve returns.
                return unityContainer.Resolve<OneChannelAudiometer2>();
            }
        }
    }
}
