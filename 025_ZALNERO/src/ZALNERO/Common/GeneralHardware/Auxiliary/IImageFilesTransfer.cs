/*
 * Sends a print logo and a symbol set to the device as streams, and each transfer has its own Can
 * flag that callers can check first.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System.IO;

    public interface IImageFilesTransfer
    {
        bool CanTransferPrintLogo { get; }

        void TransferPrintLogo(Stream imageStream);

        bool CanTransferSymbols { get; }

        void TransferSymbols(Stream symbolStream);
    }
}
