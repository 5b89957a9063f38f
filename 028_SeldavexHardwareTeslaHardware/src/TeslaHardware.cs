/*
 * Implements the general hardware interface for one device. Connection, serial number and device
 * discovery are delegated to a CommunicationHelper, and every component lookup goes to a
 * ComponentFactory built around that helper. The helper's connection-lost event is re-raised from
 * this object. The running measurement is read from the container's measurement logic.
 */
using System.Collections.Generic;

using Seldavex.Common.DependencyInjectionTools;
using Seldavex.Common.HardwareTools.Handlers;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware;
using SELDAVEX.Common.CDCCommunication;


namespace Seldavex.Hardware.TeslaHardware
{
    internal class TeslaHardware : IGeneralHardware
    {
        private readonly ProductIdHandler productIdHandler;
        private readonly ComponentFactory componentFactory;
        private readonly CommunicationHelper communicationHelper;
        private readonly IMeasurementLogic measurementLogic;

        /// <summary>
        /// Starts with an empty handler, so raising it never needs a null check.
        /// </summary>
        public event ConnectionLostDelegate ConnectionLost = delegate { };

        public TeslaHardware(ProductIdHandler productIdHandler)
        {
            this.productIdHandler = productIdHandler;

            communicationHelper = new CommunicationHelper((ushort)0, new CdcStandardCommunication((int)productIdHandler));
            communicationHelper.ConnectionLost += () => ConnectionLost();


            // The factory is created after the helper because it registers that helper instance in
            // the container.
            componentFactory = new ComponentFactory(communicationHelper, productIdHandler);
            measurementLogic = componentFactory.PrivateResolve<IMeasurementLogic>();
        }

        public IList<long> DetectedHardware => communicationHelper.Communication.FindDevices();

        public long Serial => communicationHelper.Communication.Serial;

        public bool Connected => communicationHelper.IsConnected;

        public bool Connect(long serialNumber) => communicationHelper.Connect(serialNumber);

        public void Disconnect() => communicationHelper.Disconnect();

        public ConnectionType ConnectionType => communicationHelper.IsConnected ? ConnectionType.Usb : ConnectionType.None;

        public string ProductName => productIdHandler.GetName();

        public int ProductId => (int)productIdHandler;

        /// <summary>
        /// CreateMeasurement and GetInterface both resolve from the public type maps. Whether a new
        /// or a shared instance comes back depends on how the type was mapped.
        /// </summary>
        public T CreateMeasurement<T>() => componentFactory.PublicResolve<T>();

        public IMeasurement RunningMeasurement => measurementLogic.ActiveMeasurement;

        public T GetInterface<T>() => componentFactory.PublicResolve<T>();

        /// <summary>
        /// No named feature is ever reported as supported.
        /// </summary>
        public bool GetFeatureSupported(string name) => false;
    }
}
