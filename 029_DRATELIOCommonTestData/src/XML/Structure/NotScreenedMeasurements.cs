/*
 * Stands for a test that was not carried out, keeping only a reason, a comment and a date. It
 * meets the measurements interface with no data: HasData is always false, EarSide is Undefined,
 * the interchange flag is null, and Merge and UpdateFrom throw InvalidOperationException.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.XML.Structure
{
    public class NotScreenedMeasurements : INotScreenedMeasurements
    {
        public System.DateTimeOffset CreateDate { get; set; }

        public EarSide EarSide => EarSide.Undefined;

        public bool? ShowsEarSidesInterchanged => null;

        public ReasonNotScreened Reason { get; set; }

        public string Comment { get; set; }

        public bool HasData<T>() where T : IMeasurements
        {
            return false;
        }

        public bool HasData<T>(EarSide earSide) where T : IMeasurements
        {
            return false;
        }

        public void Merge(IMeasurements measurements)
        {
            throw new System.InvalidOperationException();
        }

        public void UpdateFrom(IDeviceConfiguration deviceConfiguration)
        {
            throw new System.InvalidOperationException();
        }
    }
}
