/*
 * Lifecycle shared by all measurement types: an id, Start and Stop, a Running flag, and
 * EndMeasurement carrying an error code.
 */
using System;
using ZALNERO.Common.GeneralHardware.Attributes;

namespace ZALNERO.Common.GeneralHardware
{
	public interface IMeasurement
	{
		int MeasurementId { get; }

        Type GetInterfaceType {get;}

		bool GetFeatureSupported( String name );

		bool Running { get; }

		void Start();

        [RemoteIgnoreInvalidObject]
        void Stop();

        event EndMeasurementDelegate EndMeasurement;
	}
}
