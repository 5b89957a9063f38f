using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Interface
{
    public interface INotScreenedMeasurements : IMeasurements
    {
        /// <summary>
        /// Reason for no screening.
        /// </summary>
        ReasonNotScreened Reason { get; set; }

        /// <summary>
        /// Additional user comment.
        /// </summary>
        string Comment { get; set; }
    }
}
