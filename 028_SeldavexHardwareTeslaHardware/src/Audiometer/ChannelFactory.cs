/*
 * Builds Channel instances through the container, supplying a per-call channel index and a fresh
 * UpdateToneSwitchModeHandler for each one.
 */
using Seldavex.Common.DependencyInjectionTools.Extentions;
using Seldavex.Common.HardwareTools.Handlers;
using Seldavex.Hardware.TeslaHardware.Tooling;
using Unity;

namespace Seldavex.Hardware.TeslaHardware.Audiometer
{
    internal class ChannelFactory
    {
        private readonly IUnityContainer unityContainer;

        public ChannelFactory(IUnityContainer unityContainer)
        {
            this.unityContainer = unityContainer;
        }

        public Channel Create(int index)
        {
            // Both registrations sit in using blocks, so they are disposed once Resolve returns,
            // after the channel's constructor has received them.
            using (unityContainer.RegisterTemporary(new IndexHandler(index)))
            {
                using (unityContainer.RegisterTemporary<UpdateToneSwitchModeHandler>())
                {
                    return unityContainer.Resolve<Channel>();
                }
            }
        }
    }
}
