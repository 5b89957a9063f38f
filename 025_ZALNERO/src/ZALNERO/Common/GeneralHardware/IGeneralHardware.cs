/*
 * Connection-level view of one instrument. DetectedHardware lists serial numbers, Connect takes
 * one and returns a bool, and Serial, ConnectionType, ProductName and ProductId then describe the
 * device. Measurements are created and interfaces fetched by generic type, RunningMeasurement
 * exposes an IMeasurement, and ConnectionLost reports a dropped link.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALNERO.Common.GeneralHardware
{
	public interface IGeneralHardware
	{
		IList<Int64> DetectedHardware { get; }

		Int64 Serial { get; }

		bool Connected { get; }

		bool Connect(Int64 serialnumber);

		void Disconnect();

		ConnectionType ConnectionType { get; }

		string ProductName { get; }

        /// <summary>
        /// Used for selecting spec files in IDeviceSpecs.GetSpecifications
        /// </summary>
        Int32 ProductId { get; }

        /// <summary>
        /// Not really a remote function. It will request the same function from the connection proxy.
        /// Do not await this function. It is invalid since this function actually runs in the DLL also
        /// and will not use the DLL if used with await.
        /// </summary>
        T CreateMeasurement<T>();

        IMeasurement RunningMeasurement { get; }

        T GetInterface<T>();

        bool GetFeatureSupported(string name);

        event ConnectionLostDelegate ConnectionLost;

    }
}
