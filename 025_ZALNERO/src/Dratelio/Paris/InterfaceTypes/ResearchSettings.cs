/*
 * Holds the research settings as two independent boolean flags, both read and written by XML
 * serialization: one allows connections through the external interface and the other caches the
 * session. The class declares no constructor, so a new instance starts with both flags false and
 * takes no regional defaults, unlike the basic and service settings.
 */
using System;

namespace Dratelio.Paris.InterfaceTypes
{
	/// <summary>
	/// Container containing the different ranges and values for the settings in Settings/Research Settings
	/// </summary>
	public class ResearchSettings : IResearchSettings
	{
		[Obsolete] static readonly object ColorTheme01_v2; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme02_v2; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme03_v2; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme04_v2; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme05_v2; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme01; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme02; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme03; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme04; // legacy, do not re-use enum values
		[Obsolete] static readonly object ColorTheme05; // legacy, do not re-use enum values

		// XML read/writable
		public bool AllowExternalConnections { get; set; }    // allow connections to external interface
		public bool CacheSession { get; set; }
	}
}
