/*
 * Creates the printing service that print previews use.
 */
namespace DRATELIO.Common.WpfPrinting
{
    public static class PrintingServiceFactory
    {
        public static IPrintingService Create() => new PrintingService();
    }
}
