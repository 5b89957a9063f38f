/*
 * Per-PC settings kept as an XML Root under a settable directory; Reload raises SettingsReloaded,
 * and Save and Export write the element out.
 */
using System;
using System.Xml;

namespace ZALNERO.Common.GeneralHardware
{
	/// <summary>
	/// Handles properties that will be saved per PC for the controller of the module.
	/// </summary>
	public interface ILocalSettings
	{
		String LocalSettingsDirectory { get; set; }

		XmlElement Root { get; }

		void Reload();
        void Save();
        void Export(XmlElement rootElement);

		event ReloadedDelegate SettingsReloaded;
	}
}
