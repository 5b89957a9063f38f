/*
 * Starts an operation by int id and raises OperationDone with an int and MessageSent with a
 * string.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IVenusRemoteControl
    {
        void StartOperation(int id);
        
        event Action<string> MessageSent;

        event Action<int> OperationDone;
    }
}
