// Stand-in for the ADI clinic database host's registration SDK: one measurement module of a
// registered application, by its Guid and the short name the host shows.
namespace OtoAccess.Echo.Private.Registration
{
    using System;

    public class ModuleRegistration
    {
        public Guid Guid { get; set; }

        public string ModuleName { get; set; }
    }
}
