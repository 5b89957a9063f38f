/*
 * Transducer change callback taking left and right types, a message, the allowed choices and the
 * ear side.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public delegate void OnTransducerChangeEventDelegate(TransducerType trLeft, TransducerType trRight, ABRISMessageType errType, List<TransducerType> trChoices, int earside);
}
