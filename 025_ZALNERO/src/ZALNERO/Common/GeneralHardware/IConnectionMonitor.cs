/*
 * Two parameterless events let a test see when a communicator gains or loses its connection. This
 * lets the test count controller instances across repeated connect and disconnect cycles.
 */
using System;
using System.Linq;

namespace ZALNERO.Common.GeneralHardware
{
	/// <summary>
	/// This interface is only used for testing purpose of module. It should only be used
	/// when debugging controller memory leaks of communicators
	/// to make connection tests not lots af connection instances of controller will be alive from a single connect and disconnect.
	/// </summary>
	public interface IConnectionMonitor
	{
		// These events are triggered when the proxy is closing communication proxy,
		// or when there is loss of connection.
		event Action HasConnection;
		event Action LostConnection;
	}
}
