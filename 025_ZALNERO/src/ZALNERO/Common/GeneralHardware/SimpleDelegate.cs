/*
 * A parameterless void delegate type with no other members.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public delegate void SimpleDelegate();
}
