/*
 * Reports the left and right transducer types after they are set.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public delegate void OnTransducerChangeSetDelegate(TransducerType trLeft, TransducerType trRight);
}
