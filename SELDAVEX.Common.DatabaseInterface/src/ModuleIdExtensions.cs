/*
 * Converts between a ModuleId and the module Guid that sessions carry (ISession.ModuleId). The
 * Guid holds the module number in its first four bytes and zeros in the rest, so each module has
 * one Guid and Guid.Empty is the Null module. A Guid of another form is no module of this list.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;
    using System.Linq;

    public static class ModuleIdExtensions
    {
        public static Guid ToGuid(this ModuleId moduleId) => new Guid((int)moduleId, 0, 0, new byte[8]);

        public static ModuleId ToModuleIdEnum(this Guid moduleGuid)
        {
            var bytes = moduleGuid.ToByteArray();
            return bytes.Skip(4).All(b => b == 0) ? (ModuleId)BitConverter.ToInt32(bytes, 0) : ModuleId.UnknownModule;
        }
    }
}
