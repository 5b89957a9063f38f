/*
 * Delivers paired left and right sample blocks with a rejection reason for each side.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public delegate void RawDataDelegate(double[] leftData, double[] rightData, double timeDivisione, RejectionReason rejectionReasonLeft, RejectionReason rejectionReasonRight);
}
