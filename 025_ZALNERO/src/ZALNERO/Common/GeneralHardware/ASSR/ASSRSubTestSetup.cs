/*
 * Describes one ASSR subtest as the device reports it. The contracts only pass it between calls
 * and events, so it carries no members of its own here.
 */
namespace ZALNERO.Common.GeneralHardware.ASSR
{
    public class ASSRSubTestSetup
    {
    }
}
