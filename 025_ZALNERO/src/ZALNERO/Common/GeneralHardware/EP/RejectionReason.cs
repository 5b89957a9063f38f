/*
 * Lists rejection causes as separate bits above Accepted = 0, so several causes fit in one value,
 * for example 4 | 8 = 12.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum RejectionReason : int
    {
        Accepted = 0,
        RejectedADCNegative = 1,
        RejectedFilter = 2,
        RejectedMinimumLevel = 4,
        RejectedMaximumLevel = 8,
        RejectedADCPositive = 16,
        RejectedLeftTBRPositiveLevel = 32,
        RejectedLeftTBRNegativeLevel = 64,
        RejectedRightTBRPositiveLevel = 128,
        RejectedRightTBRNegativeLevel = 256,
    }
}
