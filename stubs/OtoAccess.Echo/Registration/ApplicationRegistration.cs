// Stand-in for the ADI clinic database host's registration SDK: the record of an application that
// the host lists as a module. The adapter serializes it with XmlSerializer into the host's
// Applications folder; the host reads such files to show the module.
namespace OtoAccess.Echo.Private.Registration
{
    using System;

    public class ApplicationRegistration
    {
        public Guid Guid { get; set; }

        public string ApplicationName { get; set; }

        public string Manufacturer { get; set; }

        public ModuleRegistration[] Modules { get; set; }

        public byte[] PngImage { get; set; }

        public string ExecutablePath { get; set; }

        public string Argument { get; set; }
    }
}
