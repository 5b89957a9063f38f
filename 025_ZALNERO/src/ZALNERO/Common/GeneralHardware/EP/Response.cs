/*
 * The recorded EP response curve of an IResponse. The contracts only pass it on, so it carries no
 * members of its own here.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public class Response
    {
    }
}
