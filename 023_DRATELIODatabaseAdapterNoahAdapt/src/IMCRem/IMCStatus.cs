/*
 * Relays status changes through a static delegate. SetNewStatus passes an error type and a message
 * to whatever handler is currently assigned to StatusChanged, and does nothing when none is
 * assigned.
 */
using System;
using Himsa.IMC2.DataDefinitions;

namespace DRATELIO.Database.Adapter.NoahAdapter.IMCRem
{
    public static class IMCStatus
    {
        public static Action<IMCErrorType, string> StatusChanged;

        public static bool SuppressMessageBoxes { get; set; }

        public static void SetNewStatus(IMCErrorType errorType, string message)
        {
            StatusChanged?.Invoke(errorType, message);
        }

    }
}
